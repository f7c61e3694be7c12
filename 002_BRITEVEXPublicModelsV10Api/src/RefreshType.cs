/*
 * NotSet is 0, the default, ahead of RefreshAll at 1 and AppendCurrentChanges at 2.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public enum RefreshType
    {
        NotSet = 0,
        RefreshAll = 1,
        AppendCurrentChanges = 2
    }
}
