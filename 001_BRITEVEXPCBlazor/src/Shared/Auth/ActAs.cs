namespace BRITEVEX.Shared.Auth
{
    /// <summary>
    /// Claim names of the identity being acted as (the same "act_as" prefix CurrentUser reads).
    /// </summary>
    public static class ActAs
    {
        public const string Subject = "act_as_sub";
        public const string Email = "act_as_email";
        public const string CustomerCode = "act_as_customer_code";
        public const string CustomerCodes = "act_as_customer_codes";
    }
}
