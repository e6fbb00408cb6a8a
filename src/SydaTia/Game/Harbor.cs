using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 码头：挂在主航点上，解锁后船只到达时产生收益
    /// </summary>
    public class Harbor : MonoBehaviour
    {
        private int m_HarborId;

        public int HarborId
        {
            get { return m_HarborId; }
        }

        /// <summary>
        /// A harbor that costs nothing is open from the start.
        /// </summary>
        public bool IsUnlocked
        {
            get { return TDHarborTable.GetHarborUnlockCost(m_HarborId) == 0 || GameDataMgr.S.GetAreaUnlockedData().IsHarborUnlocked(m_HarborId); }
        }

        public void Init(int harborId)
        {
            m_HarborId = harborId;
        }
    }
}
