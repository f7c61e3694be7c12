namespace BRITEVEX.PublicModels.V1_0.Api
{
    public enum ShelfMonitorAlertLevel
    {
        /// <summary>
        /// The members after NotSet number on from it, giving Dealer 1, Advisor 2, Holdings 3
        /// and SmfaAlert 4.
        /// </summary>
        NotSet=0,
        Dealer,
        Advisor,
        Holdings,
        SmfaAlert
    }
}
