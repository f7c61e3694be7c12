/*
 * Shapes a holdings ingestion request: for one customer and configuration, a list of advisors
 * keyed by email, each with holdings identified by FundServ code, CUSIP or ticker, and every entry
 * paired with a decimal market value.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class FundServCodeWithMarketValue
    {
        public string FundServCode { get; set; }
        public decimal MarketValue { get; set; }
    }
    public class CUSIPWithMarketValue
    {
        public string CUSIP { get; set; }
        public decimal MarketValue { get; set; }
    }
    public class TickerWithMarketValue
    {
        public string Ticker { get; set; }
        public decimal MarketValue { get; set; }
    }

    /// <summary>
    /// The three lists are separate, so one advisor can carry holdings of any mix of identifier
    /// kinds.
    /// </summary>
    public class AdvisorHolding
    {
        public string AdvisorEmail { get; set; }
        public List<FundServCodeWithMarketValue> FundServCodes { get; set; }
        public List<CUSIPWithMarketValue> CUSIPs { get; set; }
        public List<TickerWithMarketValue> Tickers { get; set; }
    }

    public class SmfaAdvisorHoldingIngestionRequest
    {
        public string CustomerCode { get; set; }
        public string ConfigurationCode { get; set; }
        /// <summary>
        /// Email is 1 in this enum, so an unset value of 0 names no member.
        /// </summary>
        public IngestionNotificationMethod NotificationMethod { get; set; }
        public List<AdvisorHolding> AdvisorHoldings { get; set; }
    }
}
