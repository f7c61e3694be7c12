/*
 * Wraps one client security group to be updated.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class UpdateRequestPeerCompareClientSecurityGroup
    {
        public PeerCompareClientSecurityGroup PeerCompareClientSecurityGroup { get; set; }
    }
}
