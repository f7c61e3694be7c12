namespace BRITEVEX.PublicModels.V1_0.Api;

/// <summary>
///     Used to request an email send of a collated change set for the client.
/// </summary>
public class EmailSendCreateRequest
{
    /// <summary>
    ///     Represents the client the scanned changes are tied to.
    /// </summary>
    public int ClientId { get; set; }

    /// <summary>
    /// The collated change set to send by email.
    /// </summary>
    public int CollatedChangeSetId { get; set; }

    /// <summary>
    /// Identifies the email send configuration to use for this send.
    /// </summary>
    public int EmailSendConfigId { get; set; }

    /// <summary>
    ///     Whether to send to the live production list or not.
    /// </summary>
    public bool SendToLive { get; set; }

    /// <summary>
    ///     Whether to send to the test email list or not.
    /// </summary>
    public bool SendToTest { get; set; }
}
