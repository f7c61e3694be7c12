using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using BRITEVEX.PC.Blazor.Extensions;

namespace BRITEVEX.PC.Blazor.Components;
/// <summary>
/// Base element for the <see cref="FacadeComponent"/>.
/// </summary>
public class FacadeComponentBase : ComponentBase
{
    /// <summary>
    /// The product code for the product we want to display for.
    /// </summary>
    [Parameter]
    public string ProductCode { get; set; } = "cp";

    /// <summary>
    /// Name of the module that contains this components JavaScript functions.
    /// </summary>
    private static readonly string _ModuleName = "Components/FacadeComponent.razor.js";

    /// <inheritdoc cref="IJSRuntime"/>
    [Inject]
    protected IJSRuntime JSRuntime { get; set; } = default!;

    /// <inheritdoc />
    protected override async Task OnParametersSetAsync()
    {
        // Runs on every parameter update, not only the first, so the product set in the script
        // always tracks ProductCode.
        await JSRuntime.ModuleInvokeVoidAsync(
            _ModuleName,
            // See Components/FacadeComponent.razor.js
            "SetCurrentAppProduct",
            ProductCode);
    }
}
