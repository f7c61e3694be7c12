/*
 * Renders the root page for users who meet the AuthenticatedUser policy. It sets the browser title
 * from Loc, then, inside an ErrorBoundary, shows FacadeComponent with product code "cp", a
 * localized title heading and a localized welcome text. The failure display comes from ErrContent
 * on IndexBase.
 */
using System;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using BRITEVEX.PC.Blazor.Components;

namespace BRITEVEX.PC.Blazor.Pages
{
    [Route("/")]
    [Authorize(Policy = "AuthenticatedUser")]
    public class Index : IndexBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // PageTitle sets the document title from its child content, here the localized
            // Index.PageTitle entry. It sits outside the error boundary below.
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Web.PageTitle>(0);
            __builder.AddAttribute(1, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
                __builder2.AddContent(2, Loc["Index.PageTitle"]);
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(3, "\n\n");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Web.ErrorBoundary>(4);
            __builder.AddComponentParameter(5, "ErrorContent", (Microsoft.AspNetCore.Components.RenderFragment<Exception>)ErrContent);
            __builder.AddAttribute(6, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
                __builder2.OpenComponent<FacadeComponent>(7);
                __builder2.AddComponentParameter(8, "ProductCode", "cp");
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(9, "\n        ");
                __builder2.OpenElement(10, "h2");
                __builder2.AddAttribute(11, "class", "mt-4 mb-3 text-uppercase text-primary");
                __builder2.AddContent(12, Loc["CP_Title"]);
                __builder2.CloseElement();
                __builder2.AddMarkupContent(13, "\n        ");
                // The welcome text follows the heading directly and has no wrapping element of its
                // own.
                __builder2.AddContent(14, Loc["CP_Welcome"]);
            }
            ));
            // The rendered boundary is stored in the inherited _errBoundary field, the same
            // arrangement used on the configuration admin page.
            __builder.AddComponentReferenceCapture(15, (__value) => {
                _errBoundary = (Microsoft.AspNetCore.Components.Web.ErrorBoundary)__value;
            }
            );
            __builder.CloseComponent();
        }
    }
}
