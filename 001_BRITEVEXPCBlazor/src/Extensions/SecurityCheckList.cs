/*
 * Builds a checklist of security types for one selected type and writes the checked choices back
 * into a peer-compare client security group. When the selected type is the primary type of an
 * existing group, the constructor adds that group's members as checked rows. Otherwise it adds the
 * other search values from the same set that belong to no group, as unchecked rows.
 * UpdatePeerCompareSecurityGroup reads the IsChecked flags afterwards. It either applies the
 * differences to an existing group or fills a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Extensions;

/// <summary>
/// One checklist row: the security type id, its display name and whether it is selected.
/// </summary>
public class SecurityCheckItem
{
    public string Name = string.Empty;
    public int SecurityTypeId;
    public bool IsChecked;
}

public class SecurityCheckList : List<SecurityCheckItem>
{
    public SecurityCheckList(
        SearchValues selectedSecurityType,
        ICollection<PeerCompareClientSecurityGroup> allSecurityGroups,
        IEnumerable<SearchValues> searchValues
    )
    {
        Clear();

        var selectedSecurityGroupSecurityTypes = new List<int>();
        if (allSecurityGroups != null && allSecurityGroups.Count > 0)
        {
            // Every type id used by any group, as primary or member; these are left out of the
            // unchecked candidates below.
            selectedSecurityGroupSecurityTypes = allSecurityGroups
                .Select(csg => csg.PrimarySecurityTypeId)
                .Concat(allSecurityGroups.SelectMany(csg => csg.PeerCompareClientSecurityGroupMembers).Select(csgm => csgm.SecurityTypeId))
                .ToList();
        }

        // Null when there are no groups or none has the selected type as primary;
        // selectedSecurityType itself must not be null.
        var secGrp = allSecurityGroups?.FirstOrDefault(acsg => acsg.PrimarySecurityTypeId == selectedSecurityType.Id);
        foreach (var srcVal in searchValues)
        {
            if (secGrp != null && srcVal.Id == secGrp.PrimarySecurityTypeId)
            {
                // The group type's SearchText holds names joined by GroupTextSeparator, and index
                // 0 is skipped, so member i gets name i+1. For example, "Equity | Large | Small"
                // gives the first member "Large" and the second "Small". The text needs more names
                // than there are members, or indexing throws.
                var names = selectedSecurityType.SearchText.Split(secGrp.GroupTextSeparator);
                var nameIndex = 1;
                secGrp.PeerCompareClientSecurityGroupMembers.ForEach(csgm =>
                {
                    Add(new SecurityCheckItem
                    {
                        SecurityTypeId = csgm.SecurityTypeId,
                        Name = names[nameIndex].Trim(),
                        IsChecked = true
                    });
                    nameIndex++;
                });
            }
            else if (srcVal.SearchValuesSetId == selectedSecurityType.SearchValuesSetId && srcVal.Id != selectedSecurityType.Id &&
                     !selectedSecurityGroupSecurityTypes.Contains(srcVal.Id))
            {
                // Rows from the same search-values set, other than the selected type and types
                // already grouped, start unchecked.
                Add(new SecurityCheckItem
                {
                    SecurityTypeId = srcVal.Id,
                    Name = srcVal.SearchText,
                    IsChecked = false
                });
            }
        }
    }

    /// <summary>
    /// update the Peer Compare security group selection with the selections from the list.
    ///
    /// Note that items in a PeerCompareSecurityGroup can NEVER BE UNSELECTED, only removed.
    /// </summary>
    /// <param name="clientSecurityGroup">Client Security Group get updated</param>
    /// <returns>true if the Peer Compare security group was change</returns>
    public bool UpdatePeerCompareSecurityGroup(SearchValues selectedSecurityType, PeerCompareClientSecurityGroup clientSecurityGroup)
    {
        var hasChanged = false;

        // A group that already has an Id is updated by difference; one without an Id is filled
        // from scratch in the else branch.
        if (clientSecurityGroup.Id != Guid.Empty)
        {
            // get checked items
            var checkedSecurityMembers = this.Where(sc => sc.IsChecked).Select(sc => sc.SecurityTypeId).ToList();

            // get current security member, does not include grouping security type
            var selectedSeurityMembers = clientSecurityGroup.PeerCompareClientSecurityGroupMembers.Select(csgm => csgm.SecurityTypeId).ToList();

            // Symmetric difference, checked-not-member first and then member-not-checked. Example:
            // checked {2,3} and members {1,2} give 3, which is added, then 1, whose member is
            // removed; 2 is left alone.
            foreach (var t in checkedSecurityMembers.Except(selectedSeurityMembers).Concat(selectedSeurityMembers.Except(checkedSecurityMembers)))
            {
                if (checkedSecurityMembers.Contains(t))
                {
                    clientSecurityGroup.PeerCompareClientSecurityGroupMembers.Add(new PeerCompareClientSecurityGroupMember { SecurityTypeId = t });
                    hasChanged = true;
                }
                else if (selectedSeurityMembers.Contains(t))
                {
                    // Unchecking removes the member entirely, matching the rule that group items
                    // are removed rather than kept unselected.
                    clientSecurityGroup.PeerCompareClientSecurityGroupMembers.Remove(clientSecurityGroup.PeerCompareClientSecurityGroupMembers.First(csgm => csgm.SecurityTypeId == t));
                    hasChanged = true;
                }
            }
        }
        else
        {
            // A new group gets the selected type as primary and every checked row as a member; it
            // reports a change even when nothing is checked.
            clientSecurityGroup.PrimarySecurityTypeId = selectedSecurityType.Id;
            clientSecurityGroup.LastQodRefresh = false;
            clientSecurityGroup.PeerCompareClientSecurityGroupMembers = this.Where(sc => sc.IsChecked)
                .Select(sc => new PeerCompareClientSecurityGroupMember { SecurityTypeId = sc.SecurityTypeId }).ToList();

            hasChanged = true;
        }

        return hasChanged;
    }
}
