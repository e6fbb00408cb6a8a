using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 记录刚获得的加速（船速、码头收益），关闭时播放对应的加速展示
    /// </summary>
    public class Boost : MonoBehaviour
    {
        public bool m_IsShipBoost;
        public bool m_IsHarborBoost;

        /// <summary>
        /// Shows the boosts won (ship 0, harbor 1, both 2), then forgets them.
        /// </summary>
        public void OnClose()
        {
            if (m_IsShipBoost || m_IsHarborBoost)
            {
                BoostType type = m_IsShipBoost && m_IsHarborBoost ? BoostType.BothBoost : m_IsShipBoost ? BoostType.ShipBoost : BoostType.HarborBoost;
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.ShowBoosterPanel, (int)type);
            }
            m_IsShipBoost = false;
            m_IsHarborBoost = false;
        }
    }
}
