using System;

namespace GetSocialSdk.Ui
{
    /// <summary>
    /// Actions, supported by built-in UI.
    /// </summary>
    public enum UiAction
    {
        /// <summary>
        /// Action which will be performed when opening comments for specified Activity. Expected type <see cref="GetSocialSdk.Core.Activity"/>. <see cref="GetSocialSdk.Ui.UiAction.PostComment"/> action will automatically open comments.
        /// </summary>
        OpenComments,

        /// <summary>
        /// Action which will be performed when posting new Activity in newsfeed. No object is specified for this action.
        /// </summary>
        PostActivity,

        /// <summary>
        /// Action which will be performed when posting new Activity comment for specified Activity. No object is specified for this action.
        /// </summary>
        PostComment,

        /// <summary>
        /// Action which will be performed when liking specified Activity. Expected type <see cref="GetSocialSdk.Core.Activity"/>.
        /// </summary>
        LikeActivity,

        /// <summary>
        /// Action which will be performed when liking specified Comment. Expected type <see cref="GetSocialSdk.Core.Comment"/>.
        /// </summary>
        LikeComment,
    }

    /// <summary>
    /// Delegate for handling UI actions before they are performed. <br/> <see cref="UiAction"/> are used to call delegate for running actions
    /// </summary>
    public delegate void UiActionListener(UiAction action, System.Action pendingAction);
}
