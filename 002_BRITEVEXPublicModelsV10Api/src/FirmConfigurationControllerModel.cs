/*
 * Defines an upsert request that ties a customer code to a configuration code with a customer
 * name, jurisdiction and language, and a response that reports the outcome as a status string.
 */
namespace BRITEVEX.PublicModels.V1_0.Api;

public class CustomerConfigurationCodesUpsertRequest
{
    public string CustomerCode { get; set; }
    public string ConfigurationCode { get; set; }
    public string CustomerName { get; set; }
    public Jurisdiction Jurisdiction { get; set; }
    public string Language { get; set; }
}

public class CustomerConfigurationCodesUpsertResponse
{
    #region Constructors

    public CustomerConfigurationCodesUpsertResponse()
    {
    }

    /// <summary>
    /// Status is free text; the empty constructor leaves it null.
    /// </summary>
    public CustomerConfigurationCodesUpsertResponse(string status)
    {
        Status = status;
    }

    #endregion

    #region Public Properties

    public string Status { get; set; }

    #endregion
}
