using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 区域解锁数据：当前世界（从 1 开始）、本世界已解锁的码头、码头带来的收益加成
    /// </summary>
    public class AreaUnlockData : DataDirtyHandler
    {
        /// <summary>
        /// The harbor that the unlock guide leads to.
        /// </summary>
        public const int GUIDE_HARBOR_ID = 1003;

        /// <summary>
        /// Each unlocked harbor adds this many percent to the ships' income.
        /// </summary>
        public const int UNLOCK_ADD_RATIO = 5;

        public const int WORLD_COUNT = 4;

        public int m_NewGameIndex = 1;
        public int m_UnlockAddRatio;
        public int m_UnlockTotalSum;
        public List<int> m_UnlockedHarborList = new List<int>();

        public int MaxWorldIndex
        {
            get { return WORLD_COUNT; }
        }

        public void SetDefaultValue()
        {
            m_NewGameIndex = 1;
            m_UnlockAddRatio = 0;
            m_UnlockTotalSum = 0;
            m_UnlockedHarborList.Clear();
            SetDataDirty();
        }

        /// <summary>
        /// Harbors unlocked in every world so far.
        /// </summary>
        public int GetUnloclTotalSum()
        {
            return m_UnlockTotalSum;
        }

        public bool IsHarborUnlocked(int harborId)
        {
            return m_UnlockedHarborList.Contains(harborId);
        }

        public bool IsHarborInGuideUnlocked()
        {
            return IsHarborUnlocked(GUIDE_HARBOR_ID);
        }

        /// <summary>
        /// A harbor already unlocked changes nothing.
        /// </summary>
        public void OnHarborUnlocked(int harborId)
        {
            if (IsHarborUnlocked(harborId))
            {
                return;
            }
            m_UnlockedHarborList.Add(harborId);
            m_UnlockAddRatio += UNLOCK_ADD_RATIO;
            m_UnlockTotalSum++;
            SetDataDirty();
        }

        /// <summary>
        /// The next world starts with no harbor and no harbor bonus; the last world stays the
        /// last.
        /// </summary>
        public void OnNewWorldUnlocked()
        {
            if (m_NewGameIndex < WORLD_COUNT)
            {
                m_NewGameIndex++;
            }
            m_UnlockedHarborList.Clear();
            m_UnlockAddRatio = 0;
            SetDataDirty();
        }
    }
}
