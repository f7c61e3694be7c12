namespace BRITEVEX.Shared.Auth
{
    /// <summary>
    /// Claim names of the signed-in identity (the same "auth_as" prefix CurrentUser reads).
    /// </summary>
    public static class AuthAs
    {
        public const string Subject = "auth_as_sub";
        public const string GivenName = "auth_as_given_name";
        public const string FamilyName = "auth_as_family_name";
        public const string CustomerCode = "auth_as_customer_code";
    }
}
