namespace GetSocialSdk.Ui
{
    /// <summary>
    /// Static constants which may be used for mention shortcuts.
    /// </summary>
    public static class MentionShortcuts
    {
        /// <summary>
        /// Mention shortcut for mentioning current app on a website.
        /// </summary>
        public const string App = "app";
    }
}
