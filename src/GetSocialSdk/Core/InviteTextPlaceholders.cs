namespace GetSocialSdk.Core
{
    /// <summary>
    /// Text placeholders, which will be replaced with corresponding links before sending message.
    /// <para>
    /// @cocs:googledoc:meta:title Invite Text Placeholders
    /// @cocs:googledoc:meta:sidebar sidebarDocumentation
    /// @cocs:googledoc:meta:description Invite localized content placeholders that will be automatically replaced with App Invite URL upon sending that content to channel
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
    public static class InviteTextPlaceholders
    {
        /// <summary>
        /// [APP_INVITE_URL] placeholder.
        /// </summary>
        public const string PlaceholderAppInviteUrl = "[APP_INVITE_URL]";
    }
}
