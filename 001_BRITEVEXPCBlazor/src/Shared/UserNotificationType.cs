/*
 * Names notification kinds, with InfoSticky as a separate value from Info. Success is zero, so it
 * is the default.
 */
namespace BRITEVEX.PC.Blazor.Shared;

public enum UserNotificationType
{
    Success,
    Warning,
    Error,
    Info,
    InfoSticky
}
