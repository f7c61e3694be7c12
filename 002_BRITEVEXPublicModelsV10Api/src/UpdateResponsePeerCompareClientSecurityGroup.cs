/*
 * Wraps the client security group returned from an update.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class UpdateResponsePeerCompareClientSecurityGroup
    {
        public PeerCompareClientSecurityGroup PeerCompareClientSecurityGroup { get; set; }
    }
}
