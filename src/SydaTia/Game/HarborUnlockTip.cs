/*
 * Marks the next harbour that can be unlocked, keeps its id, and announces through the event
 * system that a tip now exists.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 下一个可解锁码头上方的提示
    /// </summary>
    public class HarborUnlockTip : MonoBehaviour
    {
        private int m_HarborId;

        public int HarborId
        {
            get { return m_HarborId; }
        }

        public void Init(int harborId)
        {
            m_HarborId = harborId;
        }

        private void Start()
        {
            // If Init is called in the same frame as instantiation, HarborId is already set when
            // listeners hear this event.
            TSingleton<EventSystem>.S.Send(EventID.OnHarborUnlockTipInstantiated);
        }
    }
}
