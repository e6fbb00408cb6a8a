namespace GetSocialSdk.Core
{
    /// <summary>
    /// Build configuration parameters.
    /// All parameters are filled by build script. DO NOT change values manually
    /// </summary>
    public static class BuildConfig
    {
        /// <summary>
        /// Unity plugin version.
        /// </summary>
        public const string UnitySdkVersion = "6.23.1";

        /// <summary>
        /// Name of the integration running this SDK.
        /// </summary>
        public const string PublishTarget = "getsocial-docs";
    }
}
