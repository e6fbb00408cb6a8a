/*
 * Shows an ad for a placement through a small builder. The caller sets the result callback,
 * placement and force flag. Show then looks up the placement's AdInterface through AdsMgr and
 * refuses when it is missing, not ready, or cooling without force; otherwise it shows the ad.
 * Every path ends in the callback with the placement id, and a shown ad is bracketed by
 * OnWatchingAD events.
 */
using System;
using SydaTia.Game;

namespace Ixberex
{
    /// <summary>
    /// 广告展示：Builder() 设好回调、广告位和是否强制展示后 Show(tag)
    /// </summary>
    public class AdDisplayer
    {
        public static AdDisplayerBuilder Builder()
        {
            return new AdDisplayerBuilder();
        }

        public class AdDisplayerBuilder
        {
            private Action<bool, bool, string> m_OnAdShowResult;
            private bool m_ForceShow;
            private string m_PlacementID;

            /// <summary>
            /// callback(是否展示, 是否发奖励, 广告位)
            /// </summary>
            public AdDisplayerBuilder SetOnAdShowResultCallback(Action<bool, bool, string> callback)
            {
                m_OnAdShowResult = callback;
                return this;
            }

            /// <summary>
            /// 强制展示时不管冷却
            /// </summary>
            public AdDisplayerBuilder SetForceShow(bool forceShow)
            {
                m_ForceShow = forceShow;
                return this;
            }

            public AdDisplayerBuilder SetPlacementID(string placementID)
            {
                m_PlacementID = placementID;
                return this;
            }

            /// <summary>
            /// 广告位的广告没就绪，或在冷却中且不强制时不展示，立即回调 (false, false)。
            /// 展示时发 OnWatchingAD true，广告结束时发 false 再回调
            /// </summary>
            public void Show(string tag)
            {
                AdInterface ad = AdsMgr.S.GetAdInterfaceByPlacement(m_PlacementID);
                // Example: a ready interstitial shown 10 seconds ago with 30 seconds of cooling is
                // skipped unless SetForceShow(true) was called. A rewarded ad has zero cooling, so
                // it never hits this branch for cooling.
                if (ad == null || !ad.isAdReady || (ad.isCooling && !m_ForceShow))
                {
                    Log.w("AdDisplayer: ad not shown for " + tag);
                    OnResult(false, false);
                    return;
                }
                Log.i("AdDisplayer: show " + ad.name + " for " + tag);
                // This is sent before the show, so listeners know an ad is on screen until the
                // matching false arrives in the show callback.
                EventSystem.S.Send(EventID.OnWatchingAD, true);
                ad.Show((shown, rewarded) =>
                {
                    EventSystem.S.Send(EventID.OnWatchingAD, false);
                    OnResult(shown, rewarded);
                });
            }

            private void OnResult(bool shown, bool rewarded)
            {
                // The callback is optional. Without it, the result is dropped.
                if (m_OnAdShowResult != null)
                {
                    m_OnAdShowResult(shown, rewarded, m_PlacementID);
                }
            }
        }
    }
}
