namespace BRITEVEX.PublicModels.V1_0.Api
{
    public enum ShelfMonitorAlertLevel
    {
        /// <summary>
        /// The members after NotSet number on from it, giving Dealer 1 and Advisor 2.
        /// </summary>
        NotSet=0,
        Dealer,
        Advisor
    }
}
