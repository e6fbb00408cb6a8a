namespace GetSocialSdk.Core
{
    /// <summary>
    /// Reasons for reporting content.
    /// </summary>
    public enum ReportingReason
    {
        /// <summary>
        /// Spam is 0, so it is the value of an unset reason.
        /// </summary>
        Spam,
        InappropriateContent,
    }
}
