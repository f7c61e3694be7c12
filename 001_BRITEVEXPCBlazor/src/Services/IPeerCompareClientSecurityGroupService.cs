/*
 * Declares loading all peer compare client security groups and saving a single group, with a bool
 * result.
 */
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Services;

public interface IPeerCompareClientSecurityGroupService
{
    Task<List<PeerCompareClientSecurityGroup>> GetMany();
    Task<bool> Save(PeerCompareClientSecurityGroup peerCompareClientSecurityGroup);
}
