namespace GetSocialSdk.Core
{
    /// <summary>
    /// Types of items that can be mentioned.
    /// </summary>
    public static class MentionTypes
    {
        /// <summary>
        /// Identifier for target representing an user.
        /// </summary>
        public const string User = "user";

        /// <summary>
        /// Identifier for target representing an app.
        /// </summary>
        public const string App = "app";
    }
}
