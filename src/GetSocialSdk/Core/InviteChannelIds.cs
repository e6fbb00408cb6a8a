namespace GetSocialSdk.Core
{
    /// <summary>
    /// Externally supported invitation engine channel identifiers.
    /// <para>
    /// @cocs:googledoc:meta:title Invite Channel IDS
    /// @cocs:googledoc:meta:sidebar sidebarDocumentation
    /// @cocs:googledoc:meta:description Officially supported invite channels
    /// </para>
    /// </summary> \ioscontent <ui:tree> 
    /// <ui:treenode title="GetSocial class" link="GetSocial-Class" /> 
    /// <ui:treenode title="Initialization" link="Initialization" /> 
    /// <ui:treenode title="User" link="User-Class" /> 
    /// <ui:treenode title="Localized Content" link="Localized-Content" /> 
    /// <ui:treenode title="Content Placeholders" link="Content-Placeholders" /> 
    /// <ui:treenode title="Invite Engine" link="Invite-Engine" defaultBranch="true"> 
    /// <ui:treenode title="Channel IDs" link="Channel-IDs" defaultBranch="true" /> 
    /// <ui:treenode title="Plugins" link="Plugins" /> 
    /// </ui:treenode> 
    /// <ui:treenode title="App Invite URL" link="App-Invite-URL" /> 
    /// <ui:treenode title="Sharing via URLs" link="Sharing-via-URLs" /> 
    /// </ui:tree>
    /// <a title="Open tree for current page" href="help-tree:current-page">Browse the whole GetSocial documentation tree</a> \endioscontent 
    public static class InviteChannelIds
    {
        /// <summary>
        /// Email invite channel.
        /// </summary>
        public const string Email = "email";

        /// <summary>
        /// Facebook invite channel.
        /// </summary>
        public const string Facebook = "facebook";

        /// <summary>
        /// Hangouts invite channel.
        /// </summary>
        public const string Hangouts = "hangouts";

        /// <summary>
        /// Instagram (direct message) invite channel.
        /// </summary>
        public const string InstagramDirect = "instagram";

        /// <summary>
        /// KakaoTalk invite channel.
        /// </summary>
        public const string Kakao = "kakao";

        /// <summary>
        /// Kik invite channel.
        /// </summary>
        public const string Kik = "kik";

        /// <summary>
        /// LINE invite channel.
        /// </summary>
        public const string Line = "line";

        /// <summary>
        /// Facebook Messenger invite channel.
        /// </summary>
        public const string FacebookMessenger = "facebookmessenger";

        /// <summary>
        /// Native share dialog.
        /// </summary>
        public const string NativeShare = "nativeshare";

        /// <summary>
        /// Snapchat invite channel.
        /// </summary>
        public const string Snapchat = "snapchat";

        /// <summary>
        /// SMS invite channel.
        /// </summary>
        public const string Sms = "sms";

        /// <summary>
        /// Twitter invite channel.
        /// </summary>
        public const string Twitter = "twitter";

        /// <summary>
        /// Telegram invite channel.
        /// </summary>
        public const string Telegram = "telegram";

        /// <summary>
        /// Viber invite channel.
        /// </summary>
        public const string Viber = "viber";

        /// <summary>
        /// VK invite channel.
        /// </summary>
        public const string VK = "vk";

        /// <summary>
        /// WhatsApp invite channel.
        /// </summary>
        public const string WhatsApp = "whatsapp";
    }
}
