/*
 * Holds a visibility flag that callers set through UpdateState, which stores it and re-renders the
 * component.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace BRITEVEX.PC.Blazor.Components
{
    public partial class ProcessingModalComponent : ComponentBase
    {
        protected bool Visible { get; set; }

        [Inject]
        IStringLocalizer<Resources> Loc { get; set; }

        public void UpdateState(bool visible)
        {
            Visible = visible;
            // Without this, a call made from outside the component's own event handlers would not
            // re-render it.
            StateHasChanged();
            _ = Task.Delay(1);
        }

    }
}
