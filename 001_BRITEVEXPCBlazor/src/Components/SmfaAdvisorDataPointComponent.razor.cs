/*
 * Binds the query-string keys qp0, qp1 and ID to private nullable string properties, which Blazor
 * sets from the URL and leaves null when a key is absent.
 */
using Blazored.Typeahead;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;
using BRITEVEX.PC.Blazor.Pages;
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Components;

public partial class SmfaAdvisorDataPointComponent
{
    [SupplyParameterFromQuery(Name = "qp0")]
    private string? SmfaOddQueryString0 { get; set; } = null;

    [SupplyParameterFromQuery(Name = "qp1")]
    private string? SmfaOddQueryString1 { get; set; } = null;

    /// <summary>
    /// No initializer here, but the default is still null.
    /// </summary>
    [SupplyParameterFromQuery(Name = "ID")]
    private string? SmfaAdvisorIDHash { get; set; }
}
