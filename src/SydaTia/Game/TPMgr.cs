/*
 * Grants TP for time online: Init starts a repeating real-time timer with a 60-second interval,
 * and each tick sends OnAddTPCount with the talent data's per-minute online value.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// TP管理类
    /// </summary>
    public class TPMgr : TSingleton<TPMgr>
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            StartAddOnlineTP();
        }


        /// <summary>
        /// 在线加TP
        /// </summary>
        private void StartAddOnlineTP()
        {
            Timer.S.Post2Really(OnTimeReach, 60f, -1);
        }

        private void OnTimeReach(int count)
        {
            // The cast truncates, e.g. 2.9 becomes 2 and 0.8 becomes 0, so fractional values below
            // 1 send no event.
            int addTPCount = (int)GameDataMgr.S.GetTalentData().GetOnlineTPValuePerMinute();
            if (addTPCount > 0)
            {
                EventSystem.S.Send(EventID.OnAddTPCount, addTPCount);
            }
        }
    }
}
