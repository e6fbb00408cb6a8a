// Stand-in for GetSocial's UI (GetSocialSdk.Ui): a view asked to show is recorded and printed,
// nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace GetSocialSdk.Ui
{
    public static class GetSocialUi
    {
        /// <summary>Stand-in only: the name of every view that was shown, in order.</summary>
        public static readonly List<string> shownViews = new List<string>();

        public static InvitesViewBuilder CreateInvitesView()
        {
            return new InvitesViewBuilder();
        }
    }

    public class InvitesViewBuilder
    {
        public void Show()
        {
            GetSocialUi.shownViews.Add("InvitesView");
            Debug.Log("GetSocialUi: InvitesView shown");
        }
    }
}
