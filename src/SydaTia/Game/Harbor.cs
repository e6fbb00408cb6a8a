using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 码头：挂在主航点上，解锁后船只到达时产生收益，并按秒积攒可领取的金币
    /// </summary>
    public class Harbor : MonoBehaviour
    {
        private int m_HarborId;
        private float m_CollectTime;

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
            m_CollectTime = Time.time;
        }

        /// <summary>
        /// The gold the harbor made (its gold a second) since it was built or last collected;
        /// counting starts again.
        /// </summary>
        public long Collect()
        {
            long gold = (long)(Time.time - m_CollectTime) * TDHarborTable.GetHarborGoldReward(m_HarborId);
            m_CollectTime = Time.time;
            return gold;
        }
    }
}
