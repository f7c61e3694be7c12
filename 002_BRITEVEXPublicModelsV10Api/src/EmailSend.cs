using System;

namespace BRITEVEX.PublicModels.V1_0.Api;

/// <summary>
///     Used to return the results of an email send.
/// </summary>
public class EmailSend
{
    /// <summary>
    ///     The Date the email was created.
    /// </summary>
    public DateTime SendDate { get; set; }

    /// <summary>
    ///     If the live recipient list was included.
    /// </summary>
    public bool SendToLive { get; set; }

    /// <summary>
    ///     If the test recipient list was included.
    /// </summary>
    public bool SendToTest { get; set; }

    /// <summary>
    ///     Captures if there are any issues with the email.
    /// </summary>
    public string Status { get; set; }
}
