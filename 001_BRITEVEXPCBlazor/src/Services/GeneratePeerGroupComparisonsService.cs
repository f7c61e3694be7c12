using Microsoft.Extensions.Localization;
using BRITEVEX.PublicModels.V1_0.Api;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRITEVEX.PC.Blazor.Services;

/// <summary>
/// Builds one localized sentence per measure, placing the client's value among the peer low, median
/// and high.
/// </summary>
public class GeneratePeerGroupComparisonsService : IGeneratePeerGroupComparisonsService
{
    private readonly IStringLocalizer<Resources> _loc;

    public GeneratePeerGroupComparisonsService(IStringLocalizer<Resources> loc)
    {
        _loc = loc;
    }

    public List<string> GeneratePeerGroupAttributeComparisons(PeerCompareSet peerCompareSet, PeerCompareRow selectedPeerCompareRow)
    {
        var ret = new List<string>();

        // The measure index pairs each field info with the low, median, high and client arrays at
        // the same position. Those arrays must be at least as long as the measure list, or
        // indexing throws.
        foreach (var iMeasurePcfi in peerCompareSet.PeerCompareFieldInfoListMeasures.Select((PeerCompareFieldInfoMeasure pcfi, int iMeasure ) => (pcfi, iMeasure)))
        {
            var peerCompareFieldInfoMeasure = iMeasurePcfi.pcfi;
            var iMeasure = iMeasurePcfi.iMeasure;
            // Gather the mins, medians and max and round to 3 decimal places
            var min = peerCompareSet.PeerCompareLowMeasures[iMeasure];
            var med = peerCompareSet.PeerCompareMedianMeasures[iMeasure];
            var max = peerCompareSet.PeerCompareHighMeasures[iMeasure];
            if (min.HasValue) min = Math.Round(min.Value, 3);
            if (med.HasValue) med = Math.Round(med.Value, 3);
            if (max.HasValue) max = Math.Round(max.Value, 3);

            // Round the clients value to 3 decimal places as well
            var hasClientVaue = selectedPeerCompareRow.PeerCompareRowMeasures[iMeasure].Value.HasValue;
            // A missing client value is taken as 0 for the comparisons below, which are only
            // reached when there is a client value; without one the NA sentence is used.
            var val = hasClientVaue ? selectedPeerCompareRow.PeerCompareRowMeasures[iMeasure].Value.Value:0;
            // Both sides are rounded to 3 places so that near-equal values count as equal. For
            // example, 1.23449 and 1.2345 both become 1.234 and 1.235 respectively, so they
            // differ, but 0.1000001 matches 0.1.
            val = Math.Round(val, 3);

            // Generate a sentence describing where the client is relative to the measure mins, medians and maxes
            if (!hasClientVaue) ret.Add(_loc["PC_PDF_SENTENCE_NA", peerCompareFieldInfoMeasure.Label, min ?? 0, max ?? 0]);
            else if (val == min) ret.Add(_loc["PC_PDF_SENTENCE_Lowest", peerCompareFieldInfoMeasure.Label]);
            else if (val > min && val < med) ret.Add(_loc["PC_PDF_SENTENCE_Lower", peerCompareFieldInfoMeasure.Label]);
            else if (val == med) ret.Add(_loc["PC_PDF_SENTENCE_Middle", peerCompareFieldInfoMeasure.Label]);
            else if (val < max && val > med) ret.Add(_loc["PC_PDF_SENTENCE_Higher", peerCompareFieldInfoMeasure.Label]);
            else if (val == max) ret.Add(_loc["PC_PDF_SENTENCE_Highest", peerCompareFieldInfoMeasure.Label]);
            else if(max.HasValue && med.HasValue && min.HasValue) ret.Add(_loc["PC_PDF_SENTENCE_None", peerCompareFieldInfoMeasure.Label]);

        }

        return ret;
    }
}
