/*
 * Returns client security groups as a list, which stays null until set.
 */
using System.Collections.Generic;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ReadResponsePeerCompareClientSecurityGroup
    {
        public List<PeerCompareClientSecurityGroup> PeerCompareClientSecurityGroupList { get; set; }
    }
}
