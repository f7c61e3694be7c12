/*
 * Flags enum of API call options. None is zero and LongRunning is one, so values combine with
 * bitwise OR.
 */
namespace BRITEVEX.PC.Blazor.Services;

[Flags]
public enum ApiSettings
{
    None = 0,
    LongRunning = 1
}
