using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using BRITEVEX.PC.Blazor.Extensions;

namespace BRITEVEX.PC.Blazor.Components;
/// <summary>
/// Base element for the <see cref="ShelfMonitorTableComponent"/>: builds the script table of a
/// shelf monitor panel, which pages and sorts through the panel's GetDataSubset.
/// </summary>
public class ShelfMonitorTableBase : ComponentBase
{
    /// <summary>
    /// Name of the module that contains this components JavaScript functions.
    /// </summary>
    private static readonly string _ModuleName = "Components/ShelfMonitorTableComponent.razor.js";

    /// <inheritdoc cref="IJSRuntime"/>
    [Inject]
    protected IJSRuntime JSRuntime { get; set; } = default!;

    /// <summary>
    /// Creates the table described by input (dotNetHelper, tableId, rowsTotal, columnsFixedCount,
    /// orderDirection, columnNames, columns, culture).
    /// </summary>
    public async Task CreateShelfMonitorTable(object input)
    {
        await JSRuntime.ModuleInvokeVoidAsync(
            _ModuleName,
            // See Components/ShelfMonitorTableComponent.razor.js
            "CreateShelfMonitorTable",
            input);
    }
}
