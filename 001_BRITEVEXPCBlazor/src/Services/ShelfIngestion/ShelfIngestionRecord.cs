/*
 * Plain holder for four settable string identifiers, with no validation or behavior of its own.
 */
namespace BRITEVEX.PC.Blazor.Services.ShelfIngestion
{
    public class ShelfIngestionRecord
    {
        public string FundServCode { get; set; }
        public string CUSIP { get; set; }
        public string Ticker { get; set; }
        public string MorningstarId { get; set; }
    }
}
