/*
 * One security type in a client security group, linked to its group through
 * PeerCompareClientSecurityGroupId.
 */
using System;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class PeerCompareClientSecurityGroupMember
    {
        public Guid Id { get; set; }
        public Guid PeerCompareClientSecurityGroupId { get; set; }
        public int SecurityTypeId { get; set; }
    }
}
