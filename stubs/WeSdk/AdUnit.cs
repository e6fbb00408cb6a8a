// Stand-in only (our own plain surface, not the SDK's API): one ad unit of a test ad network.
// Every unit is always ready; Show prints a line and runs its callback on the next frame, with
// shown = true and rewarded = true for a rewarded unit.
using System;
using System.Collections;
using UnityEngine;

namespace WeSdk
{
    public class AdUnit
    {
        private readonly string m_UnitId;
        private readonly bool m_Rewarded;

        public AdUnit(string unitId, bool rewarded)
        {
            m_UnitId = unitId;
            m_Rewarded = rewarded;
        }

        public bool isReady
        {
            get { return true; }
        }

        /// <summary>
        /// onClosed(shown, rewarded) runs on the next frame. The ad is an object of the scene while
        /// it shows, so resetting the scene drops it with its callback.
        /// </summary>
        public void Show(Action<bool, bool> onClosed)
        {
            Debug.Log("Test ad shown: " + m_UnitId + (m_Rewarded ? " (rewarded)" : " (interstitial)"));
            GameObject ad = new GameObject("TestAd");
            ad.AddComponent<MonoBehaviour>().StartCoroutine(CloseNextFrame(ad, onClosed));
        }

        private IEnumerator CloseNextFrame(GameObject ad, Action<bool, bool> onClosed)
        {
            yield return null;
            UnityEngine.Object.Destroy(ad);
            onClosed(true, m_Rewarded);
        }
    }
}
