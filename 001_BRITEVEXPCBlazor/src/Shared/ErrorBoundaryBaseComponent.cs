using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace BRITEVEX.PC.Blazor.Shared
{
    /// <summary>
    /// Base of the pages and components: gives them the localizer and the error content shown by
    /// their ErrorBoundary, which they capture into _errBoundary.
    /// </summary>
    public class ErrorBoundaryBaseComponent : ComponentBase
    {
        [Inject]
        protected IStringLocalizer<Resources> Loc { get; set; }

        protected ErrorBoundary _errBoundary;

        /// <summary>
        /// Shows the error notice in place of the content that failed.
        /// </summary>
        protected RenderFragment ErrContent(Exception exception) => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "alert alert-danger");
            builder.AddContent(2, Loc["UN_Message_Error"]);
            builder.CloseElement();
        };
    }
}
