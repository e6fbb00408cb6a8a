using System;

namespace GetSocialSdk.Core
{
    /// <summary>
    /// Custom invite channel implementation.
    /// </summary>
    public interface InviteChannelPlugin
    {
        /// <summary>
        /// Whether the channel can be used on the current device.
        /// </summary>
        bool IsAvailableForDevice(InviteChannel inviteChannel);

        /// <summary>
        /// Presents the channel interface for the given invite package.
        /// </summary>
        void PresentChannelInterface(InviteChannel inviteChannel, InvitePackage invitePackage, Action onComplete, Action onCancel, Action<GetSocialError> onFailure);
    }
}
