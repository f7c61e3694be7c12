using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using BRITEVEX.PC.Blazor.Extensions;

namespace BRITEVEX.PC.Blazor.Components;
/// <summary>
/// Base element for the <see cref="DownloadComponent"/>.
/// </summary>
public class DownloadComponentBase : ComponentBase
{
    /// <summary>
    /// Name of the module that contains this components JavaScript functions.
    /// </summary>
    private static readonly string _ModuleName = "Components/DownloadComponent.razor.js";

    /// <inheritdoc cref="IJSRuntime"/>
    [Inject]
    protected IJSRuntime JSRuntime { get; set; } = default!;

    /// <summary>
    /// Attempt to download a file from a provided byte array.
    /// </summary>
    /// <param name="byteArray"><see cref="byte"/> array of the data.</param>
    /// <param name="fileName">Suggested filename to save it as.</param>
    public async Task DownloadFileFromByteArray(byte[] byteArray, string fileName)
    {
        using MemoryStream stream = new(byteArray);
        using DotNetStreamReference streamReference = new(stream: stream, leaveOpen: false);
        // Passing a DotNetStreamReference lets the script read the bytes as a stream instead of
        // receiving one serialized array; it owns the MemoryStream because leaveOpen is false.
        await JSRuntime.ModuleInvokeVoidAsync(
            _ModuleName,
            // See Components/DownloadComponent.razor.js
            "DownloadFileFromStream",
            fileName,
            streamReference);
    }
}
