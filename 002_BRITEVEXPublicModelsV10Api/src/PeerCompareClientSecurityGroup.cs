/*
 * Groups a client's security types around one primary type id. Each member names another security
 * type id and points back to its group by Guid.
 */
using System;
using System.Collections.Generic;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class PeerCompareClientSecurityGroup
    {
        public Guid Id { get; set; }
        public int ClientId { get; set; }
        public int PrimarySecurityTypeId { get; set; }
        public string GroupTextSeparator { get; set; }
        public bool LastQodRefresh { get; set; }
        public List<PeerCompareClientSecurityGroupMember> PeerCompareClientSecurityGroupMembers { get; set; }
    }
}
