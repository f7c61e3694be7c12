/*
 * Returns a list of language strings. The list constructor stores the given reference as is, and
 * the empty constructor leaves it null.
 */
using System.Collections.Generic;

namespace BRITEVEX.PublicModels.V1_0.Api;

public class ConfigurationLanguagesReadResponse
{
    #region Constructors

    public ConfigurationLanguagesReadResponse()
    {
    }

    public ConfigurationLanguagesReadResponse(List<string> languages)
    {
        Languages = languages;
    }

    #endregion

    #region Public Properties

    public List<string> Languages { get; set; }

    #endregion
}
