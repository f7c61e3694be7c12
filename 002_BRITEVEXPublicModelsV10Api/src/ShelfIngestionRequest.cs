using System;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    /// <summary>
    /// One shelf upload batch, with its security identifiers split into a separate bucket for each
    /// identifier type.
    /// </summary>
    public class ShelfIngestionRequest
    {
        /// <summary>
        /// Identifies the shelf ingestion (batch process).
        /// </summary>
        public Guid IngestionId { get; set; }
        /// <summary>
        /// Shelf Name
        /// </summary>
        public string ShelfName { get; set; }
        /// <summary>
        /// Date/time of the shelf.
        /// </summary>
        public DateTimeOffset? ShelfDate { get; set; }
        /// <summary>
        /// Indicates if the Apply Client Shelf flag should be turned on or off at the time the shelf activation.
        /// </summary>
        public bool ApplyClientShelf { get; set; }
        /// <summary>
        /// Indication of when the shelf was uploaded
        /// </summary>
        public DateTime UploadDate { get; set; }
        /// <summary>
        /// Denotes how the shelf should be activated.
        /// </summary>
        public ShelfActivationMethod Activation { get; set; }
        /// <summary>
        /// Indicates to which method success and failure notifications should be sent.
        /// </summary>
        public ShelfIngestionNotificationMethod ResultsNotificationMethod { get; set; }

        /// <summary>
        /// Collection of security identifiers - partitioned by identifier type
        /// </summary>
        public ShelfIdentifierDetail<CUSIPIdentifier> CUSIPs { get; set; }
        /// <summary>
        /// Ticker, FundServ and Morningstar buckets follow the same shape as CUSIPs.
        /// </summary>
        public ShelfIdentifierDetail<TickerIdentifier> TickerSymbols { get; set; }
        public ShelfIdentifierDetail<FundServCodeIdentifier> FundServCodes { get; set; }
        public ShelfIdentifierDetail<MorningstarIdentifier> MorningstarIds { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ShelfIngestionRequest()
        {
            // Every bucket is created here, so a freshly built request never holds a null bucket.
            FundServCodes = new ShelfIdentifierDetail<FundServCodeIdentifier>();
            MorningstarIds = new ShelfIdentifierDetail<MorningstarIdentifier>();
            CUSIPs = new ShelfIdentifierDetail<CUSIPIdentifier>();
            TickerSymbols = new ShelfIdentifierDetail<TickerIdentifier>();
        }

        /// <summary>
        /// Chains to this() first, so the identifier buckets already exist before the scalar values
        /// are assigned. UploadDate is left unset.
        /// </summary>
        public ShelfIngestionRequest(Guid ingestionId, string shelfName, DateTimeOffset? shelfDate, bool applyClientShelf,
            ShelfActivationMethod activationMethod, ShelfIngestionNotificationMethod notificationMethod) : this()
        {
            IngestionId = ingestionId;
            ShelfName = shelfName;
            ShelfDate = shelfDate;
            ApplyClientShelf = applyClientShelf;
            Activation = activationMethod;
            ResultsNotificationMethod = notificationMethod;
        }
    }
}
