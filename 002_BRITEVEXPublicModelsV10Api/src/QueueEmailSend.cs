/*
 * Asks to queue an email send to the live list, the test list or both; the response carries no
 * data.
 */
namespace BRITEVEX.PublicModels.V1_0.Api;

public class QueueEmailSendRequest
{
    #region Public Properties
    public bool SendToLive { get; set; }
    public bool SendToTest { get; set; }

    #endregion
}

public class QueueEmailSendResponse
{
}
