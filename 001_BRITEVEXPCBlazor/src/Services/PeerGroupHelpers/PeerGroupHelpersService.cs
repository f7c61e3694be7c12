using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Services.PeerGroupHelpers;

public class PeerGroupHelpersService : IPeerGroupHelpersService
{
    public List<string> GetPeerGroupMeasureNames(PeerCompareSet peerCompareSet)
    {
        var peerGroupMeasureNames = new List<string>();

        // The index from Select is unused; only the labels are collected, in measure order.
        foreach (var pcfiInfo in peerCompareSet.PeerCompareFieldInfoListMeasures.Select((pcfi, iMeasure) => (pcfi, iMeasure)))
        {
            var pcfi = pcfiInfo.pcfi;
            peerGroupMeasureNames.Add(pcfi.Label);
        }

        return peerGroupMeasureNames;
    }

    public List<PeerGroupMatch> PeerGroupMatches(PeerCompareSet? peerCompareSet)
    {
        // Labels and match values are paired by position, so PeerCompareGroupMatchValues needs at
        // least as many entries as PeerCompareFieldInfoMatches. A null set has no matches.
        if (peerCompareSet == null)
        {
            return [];
        }
        return peerCompareSet.PeerCompareFieldInfoMatches
            .Select((pcfm, i) => new PeerGroupMatch()
            {
                MatchLabel = pcfm.Label,
                MatchValue = peerCompareSet.PeerCompareGroupMatchValues[i]
            }).ToList();
    }

    public List<string> GetCurrentSecurityMeasureValues(PeerCompareSet peerCompareSet, PeerCompareRow? selectedPeerCompareRow)
    {
        var peerGroupMeasureNames = new List<string>();

        foreach (var pcfiInfo in peerCompareSet.PeerCompareFieldInfoListMeasures.Select((pcfi, iMeasure) => (pcfi, iMeasure)))
        {
            var iMeasure = pcfiInfo.iMeasure;
            // Measures are rounded to three places, so 1.23456 shows as 1.235; ToString uses the
            // current culture. Row measures must line up by index with the measure field list. No
            // selected row gives N/A for every measure.
            var value = selectedPeerCompareRow?.PeerCompareRowMeasures[iMeasure].Value is { } measure
                ? System.Math.Round(measure, 3).ToString()
                : "N/A";
            
            peerGroupMeasureNames.Add(value);
        }

        return peerGroupMeasureNames;
    }

    /// <summary>
    /// Unlike the compared securities below, this ignores AllowPeerRatingInPeerCompare and shows
    /// zero ratings as they are.
    /// </summary>
    public string GetCurrentSecurityPeerRating(PeerCompareSet peerCompareSet, PeerCompareRow selectedPeerCompareRow)
    {
        if (selectedPeerCompareRow.PeerRatingShelf.HasValue)
        {
            return selectedPeerCompareRow.PeerRatingShelf.Value.ToString();
        }
        return "N/A";
    }

    public List<EventSecurity> GetPeerGroupComparedSecurities(PeerCompareSet peerCompareSet, PeerCompareRow selectedPeerCompareRow)
    {
        var eventSecurities = new List<EventSecurity>();
        foreach( var row in peerCompareSet.PeerCompareRows)
        {
            // The selected security is left out so only its peers are listed.
            if (selectedPeerCompareRow.Id != row.Id)
            {
                var eventSecurity = new EventSecurity();

                var measureValues = new List<string>();

                foreach (var pcfiInfo in peerCompareSet.PeerCompareFieldInfoListMeasures.Select((pcfi, iMeasure) => (pcfi, iMeasure)))
                {
                    var iMeasure = pcfiInfo.iMeasure;
                    var value = row.PeerCompareRowMeasures[iMeasure].Value.HasValue
                        ? System.Math.Round(row.PeerCompareRowMeasures[iMeasure].Value.Value, 3).ToString()
                        : "N/A";
                    measureValues.Add(value);
                }
                
                eventSecurity.MeasureValues = measureValues.ToList();

                if (peerCompareSet.AllowPeerRatingInPeerCompare)
                {
                    if (row.PeerRatingShelf.HasValue)
                    {
                        // A rating of zero or less is shown as N/A.
                        eventSecurity.PeerRating = row.PeerRatingShelf.Value > 0
                            ? row.PeerRatingShelf.Value.ToString()
                            : "N/A";
                    }
                    else
                    {
                        eventSecurity.PeerRating = "N/A";
                    }
                }
                else
                {
                    eventSecurity.PeerRating = "N/A";
                }

                // The identifier lists are indexed by the set's name and compliance positions, and
                // those entries are cast to PeerCompareRowField, so any other entry type throws. A
                // negative NameIdentifier means the set has no name column, so the name is empty.
                eventSecurity.Name = peerCompareSet.NameIdentifier < 0 ? "" : ((PeerCompareRowField)row.PeerCompareRowIdentifiers[peerCompareSet.NameIdentifier]).Value;
                eventSecurity.SecurityCode = ((PeerCompareRowField)row.PeerCompareRowIdentifiers[peerCompareSet.ComplianceIdentifier]).Value;
                eventSecurity.SecurityCompany = row.Manufacturer;
                eventSecurity.Type = peerCompareSet.SecurityTypeName;
                
                eventSecurities.Add(eventSecurity);
            }
        }
        return eventSecurities;
    }

}
