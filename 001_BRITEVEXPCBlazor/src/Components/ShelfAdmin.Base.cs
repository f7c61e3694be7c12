/*
 * Shows and changes the client shelf. Refresh reads the shelf state from the ingestion provider
 * and turns four of its string lists into readable phrases. It runs on first render and again
 * after each upload and each on/off switch. HandleFileSelected keeps up to ten chosen files and
 * suggests a shelf name from the first one. UploadClientShelf ingests those files one at a time
 * and passes each row's message on as a user notification.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using BRITEVEX.PC.Blazor.Extensions;
using BRITEVEX.PC.Blazor.Shared.Authorization;
using BRITEVEX.PC.Blazor.Services;
using BRITEVEX.PC.Blazor.Services.ShelfIngestion;
using BRITEVEX.PC.Blazor.Shared;
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Components;

public class ShelfAdminBase : ErrorBoundaryBaseComponent
{
    public IBrowserFile[] Files { get; set; } = [];
    private string LastFileName { get; set; } = "";
    public string InputShelfName { get; set; } = "";
    public DateTimeOffset? InputShelfDate { get; set; } = DateTime.Today;
    public ShelfIngestionResponse ShelfIngestionResponse { get; set; } = new();

    // Null until the first load, so the panel shows only its heading until then.
    public ShelfStateReadResponse CurrentShelfState { get; set; }

    [Inject] private IShelfIngestionProvider ShelfIngestionProvider { get; set; } = default!;
    [Inject] private ILogger<ShelfAdminBase> Logger { get; set; } = default!;

    public string ShelfFilteredSecurityTypes { get; set; } = string.Empty;

    public string UnfilteredSecurityTypes { get; set; } = string.Empty;

    public string NightlyRefreshProducts { get; set; } = string.Empty;

    public string WeeklyRefreshProducts { get; set; } = string.Empty;

    public bool InputApplyClientShelf { get; set; } = true;

    [CascadingParameter] public ProcessingModalComponent? ProcessingModal { get; set; }
    [CascadingParameter] public UserNotificationComponent? UserNotification { get; set; }

    /// <summary>
    /// Each instance of this component keeps its own flag.
    /// </summary>
    private bool _Processing;
    public bool Processing
    {
        get => _Processing;
        set
        {
            if (_Processing == value) { return; }
            _Processing = value;
            ProcessingModal?.UpdateState(value);
        }
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            await Refresh();
            StateHasChanged();
        }
    }

    /// <summary>
    /// The finally clears Processing even when the read fails, but the exception still goes up to
    /// the caller.
    /// </summary>
    private async Task Refresh()
    {
        Processing = true;
        try
        {
            CurrentShelfState = await ShelfIngestionProvider.ReadShelfStateAsync();

            // Filtered types are joined with the localized "and" and unfiltered ones with "or", so
            // the unfiltered phrase reads as alternatives.
            ShelfFilteredSecurityTypes = SentencePhraseFromStrings(CurrentShelfState.ShelfFilteredSecurityTypes, Loc["and"]);
            UnfilteredSecurityTypes = SentencePhraseFromStrings(CurrentShelfState.UnfilteredSecurityTypes, Loc["or"]);
            NightlyRefreshProducts = SentencePhraseFromStrings(CurrentShelfState.NightlyRefreshProducts, Loc["and"]);
            WeeklyRefreshProducts = SentencePhraseFromStrings(CurrentShelfState.WeeklyRefreshProducts, Loc["and"]);
        }
        finally
        {
            Processing = false;
        }
    }

    public void HandleFileSelected(InputFileChangeEventArgs e)
    {
        // Passing FileCount as the maximum lets GetMultipleFiles accept the whole selection, and
        // Take then keeps the first ten files.
        Files = e.GetMultipleFiles(e.FileCount).Take(10).ToArray();
        var shelfNameFromFile = Path.GetFileNameWithoutExtension(Files.FirstOrDefault()?.Name ?? "");
        // Replaces the name only if it is blank or still holds the last suggested name. Picking
        // q1.csv and then q2.csv gives "q2". A name the user typed, such as "Main", is kept.
        if (string.IsNullOrWhiteSpace(InputShelfName) || InputShelfName == LastFileName)
        {
            InputShelfName = shelfNameFromFile;
        }
        LastFileName = shelfNameFromFile;
    }

    public async Task UploadClientShelf()
    {
        UserNotification!.Notify(UserNotificationType.InfoSticky, Loc["SHELF_SENTENCE_UploadStarted"], "");
        Processing = true;

        foreach (var file in Files)
        {
            try
            {
                // Each callback tuple carries a message and an error flag: true shows a warning
                // built from the CsvError text, and false shows a plain info notice.
                // ShelfIngestionResponse ends up holding the last file's response.
                ShelfIngestionResponse = await ShelfIngestionProvider.IngestDataFileAsync(InputShelfName, InputShelfDate, file, InputApplyClientShelf, oneRowOutput =>
                {
                    if (oneRowOutput.Item2)
                    {
                        UserNotification!.Notify(UserNotificationType.Warning, Loc["SHELF_SENTENCE_CsvError", oneRowOutput.Item1], "");
                        return;
                    }
                    UserNotification!.Notify(UserNotificationType.Info, oneRowOutput.Item1, "");
                });
            }
            catch (Exception e)
            {
                // A failing file is reported, and the loop goes on to the next file.
                UserNotification!.Notify(UserNotificationType.Warning, Loc["SHELF_SENTENCE_CsvError", e.Message], "");
            }
        }
        // Clearing the files means a second upload needs a new selection.
        Files = [];
        Processing = false;
        await Refresh();
    }

    public async Task TurnOff()
    {
        Processing = true;
        await ShelfIngestionProvider.ShelfApplyUpdate(false);
        Processing = false;
        await Refresh();
    }

    public async Task TurnOn()
    {
        Processing = true;
        await ShelfIngestionProvider.ShelfApplyUpdate(true);
        Processing = false;
        await Refresh();
    }

    /// <summary>
    /// Joins with commas and puts the conjunction before the last item, with no comma ahead of it.
    /// ["A","B","C"] with "and" gives "A, B and C", two items give "A and B", and an empty list
    /// gives "".
    /// </summary>
    private string SentencePhraseFromStrings(IList<string> strings, string conjunction)
    {
        var stringsCount = strings.Count;
        return stringsCount switch
        {
            0 => string.Empty,
            1 => $"{strings[0]}",
            2 => $"{strings[0]} {conjunction} {strings[stringsCount - 1]}",
            _ => $"{string.Join(", ", strings.Take(stringsCount - 1))} {conjunction} {strings[stringsCount - 1]}"
        };
    }
}
