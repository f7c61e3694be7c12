/*
 * Turns an uploaded CSV of security identifiers into a shelf ingestion request and posts it to the
 * web API. IngestDataFileAsync drives the flow. ExtractFromFileAsync reads rows into records,
 * CreateShelfIngestionRequest groups their non-blank identifiers into four lists, and
 * UploadShelfIngestionRequestAsync sends them with the shelf name and date in the query string.
 * Progress and errors are reported through the caller's callback as (message, isError) pairs.
 * Failures inside the flow end as a callback error plus an empty response. ReadShelfStateAsync and
 * ShelfApplyUpdate read and update the shelf state on the same API.
 */
using CsvHelper;
using BRITEVEX.PublicModels.V1_0.Api;
using Microsoft.AspNetCore.Components.Forms;
using System.Globalization;
using System.Web;

namespace BRITEVEX.PC.Blazor.Services.ShelfIngestion;

public class ShelfIngestionProvider : IShelfIngestionProvider
{

    /// <summary>
    /// Dependencies arrive by constructor injection. IConfiguration is stored but not read anywhere
    /// in this class.
    /// </summary>
    public ShelfIngestionProvider(IConfiguration configuration, ILogger<ShelfIngestionProvider> logger, IApiService apiService)
    {
        this.Logger = logger;
        this.Configuration = configuration;
        this.ApiService = apiService;
    }

    private ILogger<ShelfIngestionProvider> Logger { get; }
    private IConfiguration Configuration { get; }
    protected IApiService ApiService { get; set; }

    public async Task<ShelfIngestionResponse> IngestDataFileAsync(string shelfName, DateTimeOffset? shelfDate, IBrowserFile file,
        bool applyClientShelf, Action<(string message, bool error)> callback)
    {
        // These checks, like the argument checks below, sit outside the try block. They throw
        // straight to the caller instead of being reported through the callback.
        if (this.Logger == null) throw new Exception("Logger not configured in ShelfIngestionProvider in IServiceCollection [startup.cs]");

        if (this.ApiService == null) throw new Exception("ApiService not configured for ShelfIngestionProvider in IServiceCollection [startup.cs]");

        // Only null is rejected here. A blank name gets through and later fails the whitespace
        // check in UploadShelfIngestionRequestAsync, which is then caught and reported as a
        // callback error.
        if (shelfName == null) throw new ArgumentException("Shelf requires a name.");

        // A missing date becomes the current moment, but only its yyyy-MM-dd part reaches the API.
        if (shelfDate == null) shelfDate = DateTimeOffset.Now;

        if (file == null) throw new ArgumentException("A file is required to complete ingestion");

        // Without a caller callback, progress and error messages are only written to the debug
        // log.
        if (callback == null) callback = GetDefaultCallback();

        Logger.LogInformation("ClientShelfFileRowService.Upload");

        try
        {
            // read and extract all the rows from the csv file.
            var ingestionData = await ExtractFromFileAsync(file);

            // An empty list is not null, so it passes this check and yields a request whose
            // identifier lists are empty.
            if (ingestionData == null)
            {
                const string warning = "Shelf ingestion failed. No data found in ingestion file.";
                Logger.LogWarning(warning);
                callback((warning, true));
                return new ShelfIngestionResponse();
            }

            // create and object model from those rows to send to the WebApi request.
            var request = CreateShelfIngestionRequest(shelfName, shelfDate, ingestionData, applyClientShelf, callback);

            // send the request to the WebApi (which will handle the verification and processing and persistence).
            callback(("Uploading ingested shelf records", false));

            var response = await UploadShelfIngestionRequestAsync(request, callback);

            callback(("Uploaded ingested shelf records", false));

            return response;
        }
        catch (Exception ex)
        {
            // Any exception from reading, building or uploading ends here: its stack trace is
            // logged, its message goes to the callback flagged as an error, and the empty response
            // below is returned.
            HandleException(ex, callback);
        }

        return new ShelfIngestionResponse(); // return empty response on exception.
    }

    private Action<(string message, bool error)> GetDefaultCallback()
    {
        return input =>
        {
            Logger.LogDebug($"Unhandled callback caught input: {input}");
        };
    }

    private void HandleException(Exception ex, Action<(string message, bool error)> callback)
    {
        Logger.LogWarning(ex.StackTrace);
        callback((ex.Message, true));
    }

    /// <summary>
    /// Passes the shelf ingestion request to the api.
    /// </summary>
    /// <param name="request"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException"></exception>
    private async Task<ShelfIngestionResponse> UploadShelfIngestionRequestAsync(ShelfIngestionRequest request, Action<(string message, bool error)> callback)
    {
        // Both checks throw ArgumentNullException. When called from IngestDataFileAsync, that
        // exception is caught and its message reported through the callback.
        if (request == null) throw new ArgumentNullException(nameof(request));

        if (string.IsNullOrWhiteSpace(request.ShelfName)) throw new ArgumentNullException(nameof(request), "request.Shelf is missing name.");

        if (callback == null) callback = GetDefaultCallback();

        // ParseQueryString on an empty string gives a collection whose ToString URL-encodes each
        // value, so a shelf name like "Core Funds" is sent as shelfName=Core+Funds.
        var queryStringCollection = HttpUtility.ParseQueryString(string.Empty);
        queryStringCollection["shelfName"] = request.ShelfName;
        // The date is reduced to its day, so the time and offset are not sent. A null ShelfDate
        // formats as an empty value.
        queryStringCollection["shelfDate"] = $"{request.ShelfDate:yyyy-MM-dd}";

        callback(("Uploading shelf data.", false));

        var response = await this.ApiService
            .PostAsync<ShelfIngestionResponse, ShelfIngestionRequest>($"shelf-ingestion?{queryStringCollection}", request, ApiSettings.None);

        callback(("Shelf data uploaded.", false));
        return response;
    }

    /// <summary>
    /// Reads the csv file and extracts it into a list of ingestion records.
    /// </summary>
    /// <param name="file"></param>
    /// <exception cref="ArgumentException"></exception>
    private async Task<List<ShelfIngestionRecord>> ExtractFromFileAsync(IBrowserFile file)
    {
        if (file == null) throw new ArgumentException("A file must be required to complete ingestion.");

        try
        {
            // The browser stream is capped at 2,000,000 bytes, and a larger file throws. The
            // generic catch below reports that as InvalidFileFormatException.
            await using var ms = file.OpenReadStream(2000000);
            // The whole upload is copied into memory and rewound, so the CSV reader works from a
            // MemoryStream instead of the browser stream.
            var memoryStream = new MemoryStream();
            await ms.CopyToAsync(memoryStream);
            memoryStream.Seek(0, SeekOrigin.Begin);
            using var sr = new StreamReader(memoryStream);
            using var csv = new CsvReader(sr, System.Globalization.CultureInfo.InvariantCulture);

            // The first row must be the header. Later lookups by column name depend on ReadHeader
            // having run.
            csv.Read();
            csv.ReadHeader();

            // FundServCode is not required.
            var fsIndex = csv.GetFieldIndex("FundServCode", 0, true);

            // Morningstar ID not required.
            var msIndex = csv.GetFieldIndex("MorningStarID", 0, true);

            var result = new List<ShelfIngestionRecord>();

            while (csv.Read())
            {
                // required (note also these are checked in csv.Read() but not tested for empty or null).
                var record                  = new ShelfIngestionRecord();

                string? value = null;

                // A column index of -1 means the header lacks that optional column, so the record
                // field stays unset.
                if (fsIndex >= 0)
                {
                    value = csv.GetField<string>(fsIndex);
                    record.FundServCode = string.IsNullOrWhiteSpace(value) ? null : value;
                }

                if (msIndex >=0)
                {
                    value = csv.GetField<string>(msIndex);
                    record.MorningstarId = string.IsNullOrWhiteSpace(value) ? null : value;
                }

                // CUSIP and Ticker are fetched by name, so a header missing either one throws
                // MissingFieldException on the first data row. Blank or whitespace cells become
                // null, like the optional columns.
                value = csv.GetField<string>("CUSIP");
                record.CUSIP = string.IsNullOrWhiteSpace(value) ? null : value;

                value = csv.GetField<string>("Ticker");
                record.Ticker = string.IsNullOrWhiteSpace(value) ? null : value;

                result.Add(record);
            }

            return result;
        }
        catch (CsvHelper.MissingFieldException mfe)
        {
            // A missing required column is reported as a header problem; other reader errors fall
            // through to the catches below.
            var warning = mfe.Message;
            Logger.LogWarning(warning);
            throw new InvalidFileHeaderException(warning, mfe);
        }
        catch(CsvHelper.ReaderException re)
        {
            var warning = re.Message;
            Logger.LogWarning(warning);
            throw new InvalidFileFormatException("Invalid file. " + re.Message, re);
        }
        catch (Exception ex)
        {
            // Anything else, including the size-limit error, is replaced by a generic format
            // message, with the original exception kept as the inner exception.
            var warning = "Shelf ingestion failed reading file. Please check that it is a valid CSV file and conforms to the required format.";
            Logger.LogWarning(warning);
            throw new InvalidFileFormatException(warning, ex);
        }
    }

    /// <summary>
    /// Adds one identifier object of type T with a fresh Guid, unless the value is blank. The
    /// updateIdentifier delegate chooses which property of T gets the value.
    /// </summary>
    private static void AddShelfIngestionIdentifier<T>(string value, IList<T> requestIdentifiers, Action<T, string> updateIdentifier) 
        where T : SecurityIdentifierBase, new()
    {
        if (string.IsNullOrWhiteSpace(value)) return;

        var requestIdentifier = new T
        {
            SecurityIdentifierId = Guid.NewGuid()
        };
        
        updateIdentifier(requestIdentifier, value);
        requestIdentifiers.Add(requestIdentifier);
    }

    /// <summary>
    /// Convert the ingestion records into a request to pass to the api.
    /// </summary>
    /// <param name="shelfName"></param>
    /// <param name="ingestionData"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    private ShelfIngestionRequest CreateShelfIngestionRequest(string shelfName, DateTimeOffset? shelfDate, List<ShelfIngestionRecord> ingestionData,
        bool applyClientShelf, Action<(string message, bool error)> callback)
    {
        // Each request gets a new Guid and is created with Requested activation and Immediately
        // notification.
        var request = new ShelfIngestionRequest(Guid.NewGuid(), shelfName, shelfDate, applyClientShelf,
            ShelfActivationMethod.Requested,
            ShelfIngestionNotificationMethod.Immediately);

        callback(("Ingesting CSV data.", false));

        var index = 0;

        foreach (var record in ingestionData)
        {
            // A record adds at most one entry to each of the four lists, so the lists can end up
            // with different lengths. A record with all four values blank adds nothing.
            AddShelfIngestionIdentifier(record.FundServCode, request.FundServCodes.Identifiers,
                (c, v) => { c.FundServCode = v; });

            AddShelfIngestionIdentifier(record.MorningstarId, request.MorningstarIds.Identifiers,
                (c, v) =>
                    {
                        c.MorningstarId = v;
                    });

            AddShelfIngestionIdentifier(record.CUSIP, request.CUSIPs.Identifiers,
                (c, v) => { c.CUSIP = v; });
            
            AddShelfIngestionIdentifier(record.Ticker, request.TickerSymbols.Identifiers,
                (c, v) => { c.TickerId = v; });

            // callback with progress
            if (index++ % 500 == 0)
            {
                // The check uses index before the increment, and the message shows it after. For
                // 1,200 rows, messages appear at rows 1, 501 and 1001, then the final line reports
                // 1200.
                callback(($"{index} CSV rows ingested so far.",false));
            }
        }

        callback(($"{index} CSV rows ingested. Ingestion complete.",false));
        return request;
    }

    public async Task<ShelfStateReadResponse> ReadShelfStateAsync()
    {
        // GET and PUT both use the "shelf-state" path with ApiSettings.None.
        return await this.ApiService.GetAsync<ShelfStateReadResponse>("shelf-state", ApiSettings.None);
    }

    public async  Task<ShelfApplyUpdateResponse> ShelfApplyUpdate(bool applyClientShelf)
    {
        // The request carries only the flag saying whether the client shelf should be applied.
        var request = new ShelfApplyUpdateRequest()
        {
            ApplyClientShelf    = applyClientShelf
        };

        return await this.ApiService.PutAsync<ShelfApplyUpdateResponse,ShelfApplyUpdateRequest>("shelf-state", request, ApiSettings.None);
    }
}
