using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using BRITEVEX.PC.Blazor.Services;
using System.Globalization;

namespace BRITEVEX.PC.Blazor.Components;

/// <summary>
/// Used alongside the LogoAdmin control.
/// </summary>
public class LogoAdminBase : Shared.ErrorBoundaryBaseComponent
{
    #region properties and data member declarations and accessors

    /// <summary>
    /// The possible file extensions that a user could upload.
    /// </summary>
    protected static readonly Dictionary<string, string> ValidFileTypes = new()
    {
        // From: https://developer.mozilla.org/en-US/docs/Web/HTML/Element/img#What_image_formats_can_I_use
        { ".apng", "apng" },
        { ".avif", "avif" },
        { ".gif", "gif" },
        { ".jpg", "jpeg" },
        { ".jpeg", "jpeg" },
        { ".jfif", "jpeg" },
        { ".pjpeg", "jpeg" },
        { ".pjp", "jpeg" },
        { ".png", "png" },
        { ".svg", "svg+xml" },
        { ".webp", "webp" }
    };

    /// <summary>Gets or sets the logger used to write to the log.
    /// </summary>
    [Inject]
    private ILogger<LogoAdminBase> Logger { get; set; } = null!;

    /// <summary>
    /// Gets or sets the service for handling the customer configuration service.
    /// </summary>
    [Inject]
    private ICustomerConfigurationService CustomerConfigurationService { get; set; } = null!;

    /// <summary>The Processing spinner to use.</summary>
    [CascadingParameter]
    public ProcessingModalComponent? ProcessingModal { get; set; }

    /// <summary>
    /// The description returned from the server.
    /// </summary>
    public string StatusText { get; set; } = string.Empty;

    /// <summary>
    /// The current practice cultures.
    /// </summary>
    public CultureInfo[] ConfiguredCultures { get; set; } = Array.Empty<CultureInfo>();

    /// <summary>
    /// The data as a byte array string of the image file.
    /// </summary>
    public Dictionary<string, (string mimeType, string base64ImageString)> Images { get; set; } = new();

    /// <summary>
    /// The filename of the image to upload and apply as the logo.
    /// </summary>
    protected Dictionary<string, string> fileNames { get; set; } = new();

    /// <summary>
    /// Set this to true when the data is loading.
    /// </summary>
    public bool IsLoading { get; set; } = true;

    /// <summary>
    /// The control is busy doing work... don't accept input
    /// </summary>
    private bool _Processing = false;

    /// <summary>
    /// Make sure we only do something when the value changes.
    /// </summary>
    public bool Processing
    {
        get
        {
            return _Processing;
        }
        set
        {
            if (_Processing == value)
            {
                return;
            }
            _Processing = value;
            ProcessingModal?.UpdateState(value);
        }
    }
    #endregion

    #region Initialize and Events
    /// <inheritdoc/>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            Processing = true;
            var configurationLanguages = await CustomerConfigurationService.GetConfigurationLanguages();
            ConfiguredCultures = configurationLanguages.Select(e => new CultureInfo(e)).ToArray();
            // "default" stands for the logo used when no culture applies; the other keys are
            // culture names such as "fr-CA".
            fileNames["default"] = string.Empty;
            for (int i = 0; i < ConfiguredCultures.Length; i++)
            {
                fileNames[ConfiguredCultures[i].Name] = string.Empty;
            }
            Processing = false;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Handle what needs to happen when the user has selected a logo image.
    /// </summary>
    /// <param name="e"></param>
    /// <param name="culture">The culture the logo is for, or null for the default.</param>
    /// <returns></returns>
    public async Task HandleImageSelected(InputFileChangeEventArgs e, CultureInfo? culture = null)
    {
        // Up to 10 files are accepted, but only the first one is used.
        var files = e.GetMultipleFiles(10).ToArray();
        if (files.Count() == 0)
        {
            StatusText = Loc["LOGO_SENTENCE_NoFileSelected"];
            return;
        }
        var imageFile = files[0];
        // The file name is recorded before validation, so a rejected file still shows as chosen.
        fileNames[culture?.Name ?? "default"] = imageFile.Name;
        try
        {
            var extension = Path.GetExtension(imageFile.Name);

            if (ValidFileTypes.TryGetValue(extension.ToLower(), out var mimeType))
            {
                // Reads are capped at 512000 bytes; a larger file throws when read, and the catch
                // below reports it.
                await using var stream = imageFile.OpenReadStream(512000);
                byte[] buffer;
                using (var ms = new MemoryStream())
                {
                    await stream.CopyToAsync(ms);
                    buffer = ms.ToArray();
                }

                // Stored as base64 together with the image subtype from ValidFileTypes, for
                // example ".jpg" gives "jpeg"; the subtype is not sent on upload.
                Images[culture?.Name ?? "default"] = (mimeType, Convert.ToBase64String(buffer));
            }
            else
            {
                StatusText = Loc["LOGO_SENTENCE_InvalidExtension", extension, string.Join(", ", ValidFileTypes.Select(x => x.Key))];
                // An invalid file removes any earlier image for that culture, so an old image is
                // never uploaded in its place.
                Images.Remove(culture?.Name ?? "default");
            }
        }
        catch (Exception e2)
        {
            StatusText = Loc["LOGO_SENTENCE_ErrorReadingFile", e2.Message];
            Images.Remove(culture?.Name ?? "default");
        }
    }

    /// <summary>
    /// Upload the user configured logo.
    /// </summary>
    /// <returns></returns>
    public async Task UploadConfigurationLogo()
    {
        StatusText = string.Empty;
        if (Images.Count == 0)
        {
            StatusText = Loc["LOGO_SENTENCE_ErrorNoLogoSelected"];
            return;
        }

        try
        {
            Processing = true;
            StatusText = Loc["LOGO_SENTENCE_Uploading"];

            // Uploads run one by one, and the first failure stops the rest; images already sent
            // stay uploaded.
            foreach (var (cultureCode, (_, base64ImageString)) in Images)
            {
                // The "default" key maps to a null culture for the service, which answers an empty
                // string when the upload failed.
                var result = await CustomerConfigurationService.UploadConfigurationLogo(base64ImageString, cultureCode == "default" ? null : new CultureInfo(cultureCode));
                if (result == string.Empty)
                {
                    throw new InvalidOperationException(cultureCode);
                }
            }

            StatusText = Loc["LOGO_SENTENCE_UploadSuccessful"];
        }
        catch (Exception e)
        {
            StatusText = Loc["LOGO_SENTENCE_ErrorUploading", e.Message];
            Logger?.LogWarning(e,
                "LogoAdminBase.UploadConfigurationLogo error uploading image");
        }
        finally
        {
            // The finally block clears the static busy flag even when an upload fails.
            Processing = false;
        }
    }
    #endregion
}
