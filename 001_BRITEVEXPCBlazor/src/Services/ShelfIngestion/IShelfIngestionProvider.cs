using Microsoft.AspNetCore.Components.Forms;
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Services.ShelfIngestion;

public interface IShelfIngestionProvider
{
    /// <summary>
    /// Progress is reported through the callback as a message and error pair, which may be called
    /// more than once before the task completes.
    /// </summary>
    Task<ShelfIngestionResponse> IngestDataFileAsync(string shelfName, DateTimeOffset? shelfDate, IBrowserFile file, bool applyClientShelf, Action<(string message, bool error)> callback);
    Task<ShelfStateReadResponse> ReadShelfStateAsync();
    /// <summary>
    /// applyClientShelf decides whether the client shelf is applied in the update.
    /// </summary>
    Task<ShelfApplyUpdateResponse> ShelfApplyUpdate(bool applyClientShelf);
}
