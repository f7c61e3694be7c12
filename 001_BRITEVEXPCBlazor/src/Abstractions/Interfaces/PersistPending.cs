namespace BRITEVEX.PC.Blazor.Abstractions.Interfaces
{
    /// <summary>
    /// Values are bit flags and may be combined, for example WaitForActive | CalledFromTimer = 3.
    /// </summary>
    [Flags]
    //Use 'Flags' for optionally selecting pending persistence
    public enum PersistPending
    {
        None = 0,
        WaitForActive = 1,
        CalledFromTimer = 2
    };
}
