using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.JSInterop;
using BRITEVEX.PC.Blazor.Extensions;
using System.Globalization;

namespace BRITEVEX.PC.Blazor.Components;

/// <summary>
/// base class for language selector.
/// </summary>
public class LanguageSelectorBase : BRITEVEX.PC.Blazor.Shared.ErrorBoundaryBaseComponent
{
    /// <summary>
    /// The languages that are supported.
    /// </summary>
    private static readonly string[] SupportedLanguages = { "en", "fr" };

    /// <summary>
    /// The initial language to default to.
    /// </summary>
    private static readonly string DefaultLanguage = SupportedLanguages[0];

    /// <summary>The default culture tag to use if no other is known.</summary>
    private static readonly string DefaultCultureTag = "en-US";

    /// <summary>
    /// Key used to store the cached language.
    /// </summary>
    private static readonly string LocalStorageKey = "SelectedLanguage";

    /// <summary>
    /// Name of the module that contains this components JavaScript functions.
    /// </summary>
    private static readonly string _ModuleName = "Components/LanguageSelectorComponent.razor.js";

    /// <summary>
    /// Allowed languages based on login and configuration.  May not have any.
    /// </summary>
    [Parameter]
    public List<string> AllowedLanguages { get; set; } = new();

    /// <summary>
    /// Our Navigation manager.
    /// </summary>
    [Inject]
    public NavigationManager NavigationManager { get; set; } = null!;
    
    /// <summary>
    /// The JS Runtime.
    /// </summary>
    [Inject]
    public IJSRuntime JSRuntime { get; set; } = null!;

    /// <summary>
    /// Event raised after the user has toggles the lanugage.
    /// </summary>
    [Parameter]
    public EventCallback NotifyLanguageChanged { get; set; }

    /// <inheritdoc />
    protected override async Task OnParametersSetAsync()
    {
        // MainLayout passes null until the customer's languages have loaded.
        if (AllowedLanguages == null) return;

        // This is an intersection in SupportedLanguages order, so the allowed order is ignored;
        // for example allowed ["fr","de","en"] gives ["en","fr"].
        DisplayLanguages = SupportedLanguages
            .Join(inner: AllowedLanguages,
                outerKeySelector: sl => sl,
                innerKeySelector: al => al,
                resultSelector: (sl, al) => sl).ToList();

        // Falls back to the default language when nothing allowed is supported, so the list is
        // never empty and the toggle's modulo never divides by zero.
        if (DisplayLanguages.Count == 0)
        {
            DisplayLanguages = new List<string> { DefaultLanguage };
        }

        // Matches on the two-letter name only, so "fr-CA" counts as allowed "fr".
        if (DisplayLanguages.Contains(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName))
        {
            // Already set with a valid allowed value
            return;
        }

        // Set the current language to the first allowed
        await SetCurrentLanguage(DisplayLanguages[0], JSRuntime);
    }

    /// <summary>
    /// Toggle the language to the next in the list of valid values
    /// </summary>
    protected async void ToggleLanguage()
    {
        // Cycles to the next entry; if the current language is missing, IndexOf returns -1 and
        // this picks index 0. With ["en","fr"], current "fr" gives (1+1)%2=0, which is "en".
        string newLanguage = DisplayLanguages[(DisplayLanguages.IndexOf(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName) + 1) % DisplayLanguages.Count];

        // With a single display language the next entry is the current one, so nothing is stored
        // or raised.
        if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == newLanguage)
        {
            // Already set
            return;
        }

        // Save the new value
        await JSRuntime.LocalStorageSetItemAsync(LocalStorageKey, newLanguage);

        // And use it
        await SetCurrentLanguage(newLanguage, JSRuntime);

        // ToggleLanguage is async void, so exceptions from this point on are not seen by the
        // caller.
        await NotifyLanguageChanged.InvokeAsync();
    }
    
    /// <summary>
    /// Set the current language based on query string, localstorage, etc.
    /// </summary>
    /// <param name="jSRuntime">The JavaScript interop runtime.
    /// </param>
    /// <param name="navigationManager">The navigation manager, can be null.
    /// </param>
    public static async Task CheckLanguage(IJSRuntime? jSRuntime, NavigationManager? navigationManager)
    {
        // A "culture" query value takes priority and is saved to local storage; only without one
        // is the stored value read back.
        string? twoLetterISOLanguageName = null;
        // The navigation manager may not be set when we are converting via the JsInterop
        if ((navigationManager is not null) &&
            QueryHelpers.ParseQuery(navigationManager.ToAbsoluteUri(navigationManager.Uri).Query)
                .TryGetValue("culture", out var values))
        {
            var culture = values.FirstOrDefault();
            if (!string.IsNullOrWhiteSpace(culture) && (culture.Length >= 2))
            {
                // Only the first two characters are kept, so "fr-CA" becomes "fr"; longer language
                // codes would be cut down and then rejected.
                twoLetterISOLanguageName = culture.Substring(0, 2);
                if (jSRuntime is not null)
                {
                    // Save the new value
                    await jSRuntime.LocalStorageSetItemAsync(LocalStorageKey, twoLetterISOLanguageName);
                }
            }
        }
        else if (jSRuntime is not null)
        {
            twoLetterISOLanguageName = await jSRuntime.LocalStorageGetItemAsync(LocalStorageKey);
        }

        await SetCurrentLanguage(twoLetterISOLanguageName, jSRuntime);
    }

    /// <summary>
    /// Set the current displayed language.
    /// </summary>
    /// <param name="twoLetterISOLanguageName">Two letter ISO Language.
    /// </param>
    /// <param name="jSRuntime">The JavaScript interop runtime.
    /// </param>
    public static async Task SetCurrentLanguage(string? twoLetterISOLanguageName, IJSRuntime? jSRuntime)
    {
        // Fallback order is the requested language, then the current UI culture, then the default
        // thread UI culture, and finally "en".
        if ((twoLetterISOLanguageName is null) ||
            !SupportedLanguages.Contains(twoLetterISOLanguageName))
        {
            // Not passed or not a language we support, so go to default
            // Look for current user culture
            twoLetterISOLanguageName = CultureInfo.CurrentUICulture?.TwoLetterISOLanguageName;
            if ((twoLetterISOLanguageName is null) ||
                !SupportedLanguages.Contains(twoLetterISOLanguageName))
            {
                // Not found in the current culture, so try the default thread culture
                twoLetterISOLanguageName = CultureInfo.DefaultThreadCurrentUICulture?.TwoLetterISOLanguageName;
                if ((twoLetterISOLanguageName is null) ||
                    !SupportedLanguages.Contains(twoLetterISOLanguageName))
                {
                    // Still nothing supported, use the default
                    twoLetterISOLanguageName = DefaultLanguage;
                }
            }
        }
        // The culture is resolved before either comparison, so browser languages are queried
        // through JS even when nothing ends up changing.
        var newCultureInfo = await GetCultureInfo(twoLetterISOLanguageName, jSRuntime);
        // The defaults affect threads created later and the current values affect this one; each
        // pair is replaced only when its language differs.
        if (twoLetterISOLanguageName != CultureInfo.DefaultThreadCurrentUICulture?.TwoLetterISOLanguageName)
        {
            CultureInfo.DefaultThreadCurrentUICulture = newCultureInfo;
            CultureInfo.DefaultThreadCurrentCulture = newCultureInfo;
        }
        if (twoLetterISOLanguageName != CultureInfo.CurrentUICulture?.TwoLetterISOLanguageName)
        {
            CultureInfo.CurrentUICulture = newCultureInfo;
            CultureInfo.CurrentCulture = newCultureInfo;
        }
    }

    /// <summary>
    /// Get the culture info matching the two letter language name.
    /// </summary>
    /// <param name="twoLetterISOLanguageName">The two letter ISO language name.
    /// </param>
    /// <param name="jSRuntime">The JavaScript interop runtime.
    /// </param>
    private static async Task<CultureInfo> GetCultureInfo(string twoLetterISOLanguageName, IJSRuntime? jSRuntime)
    {
        //  Build a list of cultures from the browser preference list, if possible,
        // else the default CultureTag.
        var preferredCultureTags = new[] { DefaultCultureTag };

        if (jSRuntime is not null)
        {
            // The browser's preferred tags let a region such as fr-CA be chosen when the language
            // matches; without JS the list is just en-US.
            var result = await jSRuntime.ModuleInvokeAsync<string[]>(
                _ModuleName,
                // See Components/LanguageSelectorComponent.razor.js
                "GetBrowserLanguages");
            if (result is not null)
            {
                preferredCultureTags = result;
            }
        }

        // A browser tag that .NET cannot parse makes the CultureInfo constructor throw, which
        // aborts the language change.
        var preferredCultures = preferredCultureTags.Select(t => new CultureInfo(t)).ToArray();

        // Get the options culture for the text they provided
        var newCultureInfo = preferredCultures.Where(pc => pc.TwoLetterISOLanguageName == twoLetterISOLanguageName).FirstOrDefault()
            ?? new CultureInfo(twoLetterISOLanguageName);

        return newCultureInfo;
    }

    /// <summary>
    /// The allowed display languages.
    /// </summary>
    public List<string> DisplayLanguages { get; set; } = new ();
}
