/*
 * Builds the application's page shell by hand with a RenderTreeBuilder. The shell holds head
 * styles and scripts, a main element with user data attributes, a language selector, and cascading
 * values for the admin flag, the processing modal and the notification component. When parameters
 * are set, it loads the signed-in user's languages and identity details once, guarded by the
 * Debounce and IsAuthed flags. It subscribes to authentication state changes at initialization and
 * unsubscribes on disposal, passing each change to the auth redirect service. A language change
 * forces a full page reload with any culture query parameter removed.
 */
using Microsoft.AspNetCore.Components;
using BRITEVEX.PC.Blazor.Abstractions.User;
using BRITEVEX.PC.Blazor.Components;
using BRITEVEX.PC.Blazor.Services;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.WebUtilities;
using BRITEVEX.PC.Blazor.Abstractions.Interfaces;
using System.Globalization;

namespace BRITEVEX.PC.Blazor.Shared;

public class MainLayout : LayoutComponentBase, IDisposable
{
    /// <summary>
    /// This attribute is added to every element rendered here so that rules in
    /// BRITEVEX.PC.Blazor.styles.css, which are scoped to it, apply to this layout's markup.
    /// </summary>
    private const string ScopeAttribute = "b-wssgvotwfy";

    [CascadingParameter(Name = "RouteData")]
    public RouteData RouteData { get; set; }

    [Inject]
    public AppConfiguration AppConfiguration { get; set; }

    [Inject]
    public ICurrentUser CurrentUser { get; set; }

    [Inject]
    public NavigationManager NavigationManager { get; set; }

    [Inject]
    ICustomerConfigurationService CustomerConfigurationService { get; set; }
    [Inject]
    private AuthenticationStateProvider AuthenticationStateProvider { get; set; }
    [Inject]
    private IAuthRedirect AuthRedirect { get; set; }

    [CascadingParameter]
    public ProcessingModalComponent ProcessingModal { get; set; }
    /// <summary>
    /// Filled by reference capture while the authorized content renders, so it is null until that
    /// render has happened.
    /// </summary>
    protected UserNotificationComponent UserNotification;

    /// <summary>
    /// Pipe-joined product codes of the acting user; null until the user's details have loaded.
    /// </summary>
    public string Products { get; set; }
    public bool UserIsAdmin { get; set; }
    public bool IsAuthed { get; set; }
    public string AuthAsName { get; set; }
    public string ActAsName { get; set; }
    public bool IsActingAs { get; set; }
    protected string Version { get; set; }
    /// <summary>
    /// Added as the v query value on the shared asset URLs, while Version is added to the locally
    /// served ones.
    /// </summary>
    protected string UniqueValue { get; set; }
    public List<string> AllowedLanguages { get; set; }
    private List<string> ConfiguredLanguages;
    private List<string> CustomerConfigurationLanguages;
    /// <summary>
    /// Set while OnParametersSetAsync is awaiting, so a parameter set that arrives during loading
    /// returns at once instead of loading a second time.
    /// </summary>
    private bool Debounce;

    /// <summary>
    /// Called by the language selector. Example: .../page?culture=de&amp;id=5 reloads as
    /// .../page?id=5, rebuilt from GetLeftPart(Path), so any fragment is dropped too; a URI without
    /// culture reloads unchanged. forceLoad true makes the browser fetch the page again instead of
    /// routing within the app.
    /// </summary>
    protected void LanguageHasChanged()
    {
        var uri = NavigationManager.ToAbsoluteUri(NavigationManager.Uri);
        var newUri = uri.AbsoluteUri;

        var queryStrings = QueryHelpers.ParseQuery(uri.Query);
        // Remove returns true only when the key existed, so the URI is rebuilt only in that case.
        if (queryStrings.Remove("culture"))
        {
            newUri = QueryHelpers.AddQueryString(uri.GetLeftPart(UriPartial.Path), queryStrings);
        }
        NavigationManager.NavigateTo(newUri, true);
    }

    protected override void OnInitialized()
    {
        // Paired with the unsubscribe in Dispose; without it the provider would keep a reference
        // to this layout and keep calling it after disposal.
        AuthenticationStateProvider.AuthenticationStateChanged += OnAuthenticationStateChanged;
    }

    public void Dispose()
    {
        AuthenticationStateProvider.AuthenticationStateChanged -= OnAuthenticationStateChanged;
    }
    /// <summary>
    /// Details load only while IsAuthed is false and the current-user service reports
    /// authentication. After a load IsAuthed stays true, so later parameter sets skip the work. If
    /// either await throws, Debounce stays set.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        if (Debounce) return;
        Debounce = true;
        var loadUserDetails = !IsAuthed;
        if (loadUserDetails)
        {
            loadUserDetails = await CurrentUser.IsAuthedAsync();
        }

        if (loadUserDetails)
        {
            await GetAuthenticatedUserDetails();
        }
        
        Debounce = false;
    }

    /// <summary>
    /// The event delegate returns void, so this handler is async void and nothing awaits the
    /// redirect.
    /// </summary>
    private async void OnAuthenticationStateChanged(Task<AuthenticationState> task)
    {
        await AuthRedirect.Redirect();
    }

    /// <summary>
    /// IsAuthed is set first, so the flag is already on while the awaits below run. Configured
    /// codes are cut to their first two letters, and any shorter than two are skipped:
    /// ["en-GB","fr","x"] gives AllowedLanguages ["en","fr"]. With none configured, the current
    /// culture fills both lists: en-US gives ConfiguredLanguages ["en-US"] and AllowedLanguages
    /// ["en"].
    /// </summary>
    private async Task GetAuthenticatedUserDetails() 
    {
        IsAuthed = true;

        await GetCustomerConfigurationLanguages();
        if(CustomerConfigurationLanguages?.Count > 0)
        {
            ConfiguredLanguages = new List<string>(CustomerConfigurationLanguages);
            AllowedLanguages = ConfiguredLanguages
                .Where(l => l.Length > 1)
                .Select(l => l.Substring(0, 2))
                .ToList();
        }
        else
        {
            ConfiguredLanguages = new List<string>(1) { CultureInfo.CurrentCulture.IetfLanguageTag };
            AllowedLanguages = new List<string>(1) { CultureInfo.CurrentCulture.TwoLetterISOLanguageName };
        }

        IIdentityUser user = await CurrentUser.ActingAs();
        IIdentityUser authedUser = await CurrentUser.AuthenticatedAs();
        Products = string.Join('|', user.AllowedProductCodes);
        UserIsAdmin = user.IsAdministrator;
        AuthAsName = authedUser.DisplayName;
        ActAsName = user.DisplayName;
        // Acting as someone else is detected by the acting user and the authenticated user having
        // different subject ids.
        IsActingAs = authedUser.SubjectId != user.SubjectId;
    }

    private async Task GetCustomerConfigurationLanguages()
    {
        // Count is read on the result, so the service has to return a non-null list.
        var customerConfigLanguages = await CustomerConfigurationService.GetConfigurationLanguages();
        CustomerConfigurationLanguages = customerConfigLanguages.Count > 0 
            ? customerConfigLanguages : new List<string>();
    }

    /// <summary>
    /// Sequence numbers are fixed literals because the diffing relies on them staying the same
    /// across renders, and each opened element or component is closed in reverse order. Inside the
    /// article, unauthorized users get Body alone, and authorized users get it wrapped in the
    /// header and cascading values.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<HeadContent>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildHeadContent);
        builder.CloseComponent();

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "page");
        builder.AddAttribute(4, ScopeAttribute);

        builder.OpenElement(5, "main");
        // Wrapping in pipes puts every code, the first and last included, between two pipes: "A|B"
        // becomes "|A|B|". Before details load the value is "||".
        builder.AddAttribute(6, "data-products", "|" + Products + "|");
        builder.AddAttribute(7, "data-current-app-product", "cp");
        // data-is-admin is written as the text True or False. data-auth and data-is-acting-as pass
        // bools, which the renderer writes as a bare attribute when true and omits when false.
        builder.AddAttribute(8, "data-is-admin", UserIsAdmin.ToString());
        builder.AddAttribute(9, "data-auth", IsAuthed);
        builder.AddAttribute(10, "data-is-acting-as", IsActingAs);
        builder.AddAttribute(11, "data-lang", CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
        builder.AddAttribute(12, ScopeAttribute);

        builder.OpenElement(13, "article");
        builder.AddAttribute(14, "class", "content px-2");
        builder.AddAttribute(15, ScopeAttribute);

        builder.OpenComponent<AuthorizeView>(16);
        // The authorized fragment ignores the authentication state and renders the main wrapper;
        // the unauthorized one renders only the page Body.
        builder.AddAttribute(17, "Authorized", (RenderFragment<AuthenticationState>)(context => BuildAuthorizedContent));
        builder.AddAttribute(18, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => content => content.AddContent(0, Body)));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The two display names go into CSS custom properties. AddContent escapes them as text, while
    /// the quotes and braces around them are added as raw markup.
    /// </summary>
    private void BuildHeadContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "style");
        builder.AddAttribute(1, ScopeAttribute);
        builder.AddMarkupContent(2, "\n        :root {\n            --auth-as-name: \"");
        builder.AddContent(3, AuthAsName);
        builder.AddMarkupContent(4, "\";\n            --act-as-name: \"");
        builder.AddContent(5, ActAsName);
        builder.AddMarkupContent(6, "\";\n        }\n    ");
        builder.CloseElement();

        // Each asset gets a block of sequence numbers ten apart because the helpers use up to five
        // consecutive numbers from their start. If AppConfiguration is null, mcbUrl is null and
        // the URLs become root-relative, such as "/base/style.css?v=...".
        var mcbUrl = AppConfiguration?.MCBUrl;
        AddStylesheet(builder, 10, mcbUrl + "/lib/bootstrap/dist/css/bootstrap.min.css?v=" + UniqueValue);
        AddStylesheet(builder, 20, mcbUrl + "/lib/bootstrap/dist/font/bootstrap-icons.min.css?v=" + UniqueValue);
        AddStylesheet(builder, 30, mcbUrl + "/base/style.css?v=" + UniqueValue);
        AddStylesheet(builder, 40, mcbUrl + "/bundles/cp/style.css?v=" + UniqueValue);
        AddScript(builder, 50, mcbUrl + "/lib/bootstrap/dist/js/bootstrap.bundle.min.js?v=" + UniqueValue);
        AddScript(builder, 60, mcbUrl + "/base/script.js?v=" + UniqueValue);
        AddScript(builder, 70, mcbUrl + "/bundles/cp/script.js?v=" + UniqueValue);
        AddStylesheet(builder, 80, "https://cdn.datatables.net/1.10.22/css/jquery.dataTables.min.css");
        AddStylesheet(builder, 90, "_content/Blazored.Typeahead/blazored-typeahead.css?v=" + Version);
        AddStylesheet(builder, 100, "_content/BlazorDateRangePicker/daterangepicker.min.css?v=" + Version);
        AddStylesheet(builder, 110, "css/app.css?v=" + Version);
        AddStylesheet(builder, 120, "BRITEVEX.PC.Blazor.styles.css?v=" + UniqueValue);
    }

    private static void AddStylesheet(RenderTreeBuilder builder, int sequence, string href)
    {
        builder.OpenElement(sequence, "link");
        builder.AddAttribute(sequence + 1, "rel", "stylesheet");
        builder.AddAttribute(sequence + 2, "href", href);
        builder.AddAttribute(sequence + 3, ScopeAttribute);
        builder.CloseElement();
    }

    private static void AddScript(RenderTreeBuilder builder, int sequence, string src)
    {
        builder.OpenElement(sequence, "script");
        builder.AddAttribute(sequence + 1, "suppress-error", "BL9992");
        builder.AddAttribute(sequence + 2, "src", src);
        // Added without a value, so defer appears as a boolean attribute.
        builder.AddAttribute(sequence + 3, "defer");
        builder.AddAttribute(sequence + 4, ScopeAttribute);
        builder.CloseElement();
    }

    private void BuildAuthorizedContent(RenderTreeBuilder builder)
    {
        // Not fixed: the admin flag is false until the user's details have loaded, and descendants
        // are updated when it changes.
        builder.OpenComponent<CascadingValue<bool>>(0);
        builder.AddComponentParameter(1, "Value", UserIsAdmin);
        builder.AddComponentParameter(2, "IsFixed", false);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)BuildMainWrapper);
        builder.CloseComponent();
    }

    /// <summary>
    /// The header holds the language selector, whose change callback is LanguageHasChanged. The
    /// content area holds the modal and notification components, then Body inside two nested
    /// cascades, so pages below can receive both.
    /// </summary>
    private void BuildMainWrapper(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "main-wrapper");
        builder.AddAttribute(2, ScopeAttribute);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "main-header");
        builder.AddAttribute(5, ScopeAttribute);
        builder.OpenComponent<LanguageSelectorComponent>(6);
        builder.AddComponentParameter(7, "AllowedLanguages", AllowedLanguages);
        builder.AddComponentParameter(8, "NotifyLanguageChanged", EventCallback.Factory.Create(this, LanguageHasChanged));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "main-content");
        builder.AddAttribute(11, ScopeAttribute);

        builder.OpenComponent<ProcessingModalComponent>(12);
        builder.AddComponentReferenceCapture(13, component => ProcessingModal = (ProcessingModalComponent)component);
        builder.CloseComponent();

        builder.OpenComponent<UserNotificationComponent>(14);
        builder.AddComponentReferenceCapture(15, component => UserNotification = (UserNotificationComponent)component);
        builder.CloseComponent();

        builder.OpenComponent<CascadingValue<ProcessingModalComponent>>(16);
        // The modal and the notification are captured only after this first render, so neither
        // cascade is fixed: the next render hands the captured components on.
        builder.AddComponentParameter(17, "Value", ProcessingModal);
        builder.AddComponentParameter(18, "IsFixed", false);
        builder.AddComponentParameter(19, "ChildContent", (RenderFragment)(inner =>
        {
            inner.OpenComponent<CascadingValue<UserNotificationComponent>>(0);
            inner.AddComponentParameter(1, "Value", UserNotification);
            inner.AddComponentParameter(2, "IsFixed", false);
            inner.AddComponentParameter(3, "ChildContent", (RenderFragment)(content => content.AddContent(0, Body)));
            inner.CloseComponent();
        }));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
    }
}
