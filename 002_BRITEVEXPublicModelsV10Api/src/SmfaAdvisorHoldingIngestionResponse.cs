/*
 * Reports how many advisors and holdings were ingested, which advisors were rejected, and for each
 * identifier kind the rejected codes, each as a StringCount pair of text and count.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class StringCount
    {
        public string String { get; set; }
        /// <summary>
        /// Count is a ulong, so it can never be negative.
        /// </summary>
        public ulong Count { get; set; }
    }

    public class HoldingsIngestionResults
    {
        public int CountAdvisors { get; set; }
        public int CountHoldings { get; set; }
        public string[] RejectedAdvisors { get; set; }
        public StringCount[] RejectedFundServCodes { get; set; }
        public StringCount[] RejectedCUSIPs { get; set; }
        public StringCount[] RejectedTickers { get; set; }
    }
    public class SmfaAdvisorHoldingIngestionResponse
    {
        public HoldingsIngestionResults HoldingsIngestionResults { get; set; }
    }
}
