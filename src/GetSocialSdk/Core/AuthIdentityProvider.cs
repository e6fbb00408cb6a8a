namespace GetSocialSdk.Core
{
    /// <summary>
    /// Externally supported authentication identity providers.
    /// </summary>
    public static class AuthIdentityProvider
    {
        /// <summary>
        /// Facebook authentication provider.
        /// </summary>
        public const string Facebook = "facebook";

        /// <summary>
        /// Google+ authentication provider.
        /// </summary>
        public const string GooglePlus = "googleplus";

        /// <summary>
        /// Google Play authentication provider.
        /// </summary>
        public const string GooglePlay = "googleplay";
    }
}
