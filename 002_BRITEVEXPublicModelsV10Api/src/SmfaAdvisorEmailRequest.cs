/*
 * A request naming a customer code, a configuration code and a StartDate to EndDate range.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class SmfaAdvisorEmailRequest
    {
        public string CustomerCode { get; set; }
        public string ConfigurationCode { get; set; }
        /// <summary>
        /// Both dates default to DateTime.MinValue if left unset.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
