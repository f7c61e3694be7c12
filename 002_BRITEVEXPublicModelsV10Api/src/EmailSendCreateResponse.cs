namespace BRITEVEX.PublicModels.V1_0.Api;

/// <summary>
///     Create the Email
/// </summary>
public class EmailSendCreateResponse
{
    /// <summary>
    ///     The result of the email send.
    /// </summary>
    public EmailSend EmailSend { get; set; }
}
