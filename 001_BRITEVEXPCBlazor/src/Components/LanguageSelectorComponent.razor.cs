/*
 * Renders a language switcher row inside an error boundary, plus page links on development hosts.
 * BuildRenderTree wraps BuildContent in an ErrorBoundary, with ErrContent supplying the error view
 * and the boundary instance captured into _errBoundary. BuildContent renders nothing while
 * AllowedLanguages is null. Otherwise it adds navigation links when IsTestHost matches the base
 * URI, and a clickable label for each display language other than the current UI culture.
 */
using System;
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace BRITEVEX.PC.Blazor.Components;

public class LanguageSelectorComponent : LanguageSelectorBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ErrorBoundary>(0);
        builder.AddComponentParameter(1, nameof(ErrorBoundary.ErrorContent), new RenderFragment<Exception>(ErrContent));
        builder.AddComponentParameter(2, nameof(ErrorBoundary.ChildContent), (RenderFragment)BuildContent);
        // Reassigns _errBoundary to the boundary instance whenever the reference is captured.
        builder.AddComponentReferenceCapture(3, value => _errBoundary = (ErrorBoundary)value);
        builder.CloseComponent();
    }

    private void BuildContent(RenderTreeBuilder builder)
    {
        if (AllowedLanguages == null)
        {
            return;
        }

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        builder.AddMarkupContent(2, "<div class=\"col\"></div>");

        if (IsTestHost())
        {
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-auto");
            builder.OpenElement(5, "nav");
            AddNavLink(builder, 6, "/", "Home", "bi bi-house");
            builder.AddMarkupContent(7, "\n            ");
            AddNavLink(builder, 8, "/peercompare", "PeerCompare", "bi bi-bar-chart");
            builder.AddMarkupContent(9, "\n            ");
            AddNavLink(builder, 10, "/shelfanalyzer", "ShelfAnalyzer", "bi bi-bookshelf");
            builder.AddMarkupContent(11, "\n            ");
            AddNavLink(builder, 12, "/shelfmonitor", "ShelfMonitor", "bi bi-triangle");
            builder.AddMarkupContent(13, "\n            ");
            AddNavLink(builder, 14, "/configadmin", "Config Admin", "bi bi-gear");
            builder.CloseElement();
            builder.CloseElement();
        }

        // Sequence numbers resume at 20 so they stay distinct from the conditional navigation
        // block's 3–14, keeping Blazor's diffing stable whether or not that block renders.
        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "col-auto");
        // With one display language or none there is nothing to switch to, so the column is left
        // empty.
        if (DisplayLanguages.Count > 1)
        {
            builder.OpenElement(22, "div");
            foreach (string language in DisplayLanguages)
            {
                // Skips the active language, e.g. with UI culture "en" and languages en and de,
                // only a de link is rendered.
                if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == language)
                {
                    continue;
                }

                builder.OpenElement(23, "span");
                // ToggleLanguage receives only the click arguments, not which language was
                // clicked.
                builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleLanguage));
                builder.OpenElement(25, "a");
                builder.AddAttribute(26, "class", "pe-4 text-white");
                builder.AddAttribute(27, "href", "");
                // Stops the empty href from navigating away when clicked.
                builder.AddEventPreventDefaultAttribute(28, "onclick", true);
                // Builds the resource key from the language code, e.g.
                // "LanguageSelector.Language.de".
                builder.AddContent(29, ((IStringLocalizer)Loc)["LanguageSelector.Language." + language].Value);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
    }

    private bool IsTestHost()
    {
        string? baseUri = NavigationManager?.BaseUri;
        // A missing NavigationManager or base URI counts as not a test host.
        return baseUri != null
            && (baseUri.Contains("://localhost:") || baseUri.Contains("transient.app.example"));
    }

    private static void AddNavLink(RenderTreeBuilder builder, int sequence, string href, string title, string iconClass)
    {
        // The region gives each link its own sequence scope, so the inner numbers 0–3 never clash
        // with the caller's sequence numbers.
        builder.OpenRegion(sequence);
        builder.OpenComponent<NavLink>(0);
        builder.AddComponentParameter(1, "href", href);
        builder.AddComponentParameter(2, "title", title);
        builder.AddComponentParameter(3, nameof(NavLink.ChildContent),
            (RenderFragment)(icon => icon.AddMarkupContent(0, $"<i class=\"{iconClass}\"></i>")));
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
