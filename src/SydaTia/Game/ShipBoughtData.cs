/*
 * Records the ships the player has in each world. It keeps the highest ship id unlocked in each
 * world, plus two lists keyed by world index and ship index: gold purchases, and all ships gained
 * by purchase or merge. The current world comes from GameDataMgr.S's
 * AreaUnlockData.m_NewGameIndex, which counts from 1, so the unlock array is read at that index
 * minus one. Buying goes through NewShipBought and merging through OnShipMerged, and Init pads an
 * unlock array saved with fewer worlds.
 */
using Ixberex;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 玩家已经购买的船只数据
    /// </summary>
    public class ShipBoughtData : DataDirtyHandler
    {
        /// <summary>
        /// Slot i holds the unlocked ship id of world i + 1. A -1 in a slot reads as that world's
        /// first ship.
        /// </summary>
        public int[] m_ShipUnlockedIndexInWorld = new int[AreaUnlockData.WORLD_COUNT];

        public List<ShipBoughtDataItem> m_ShipBoughtByGoldItems = new List<ShipBoughtDataItem>();

        public List<ShipBoughtDataItem> m_TotalShipBoughtItems = new List<ShipBoughtDataItem>();

        public ShipBoughtData()
        {

        }

        public void SetDefaultValue()
        {
            for (int i = 0; i < AreaUnlockData.WORLD_COUNT; i++)
            {
                m_ShipUnlockedIndexInWorld[i] = TDShipTable.GetFirstShipIdInWorld(i + 1);
            }
            SetDataDirty();
        }

        /// <summary>
        /// An array shorter than WORLD_COUNT keeps its saved slots and gives each new world its
        /// first ship. With 3 saved slots and a WORLD_COUNT of 4, slot 3 takes the first ship of
        /// world 4. A longer or equal array is left as is, and this step does not mark the data
        /// dirty.
        /// </summary>
        public void Init()
        {
            int length = m_ShipUnlockedIndexInWorld.Length;

            if (length < AreaUnlockData.WORLD_COUNT)
            {
                int[] newUnlockedIndexArray = new int[AreaUnlockData.WORLD_COUNT];

                for (int i = 0; i < AreaUnlockData.WORLD_COUNT; i++)
                {
                    if (i < length) //老数据增加X4时
                    {
                        newUnlockedIndexArray[i] = m_ShipUnlockedIndexInWorld[i];
                    }
                    else
                    {
                        newUnlockedIndexArray[i] = TDShipTable.GetFirstShipIdInWorld(i + 1);
                    }
                }
                m_ShipUnlockedIndexInWorld = newUnlockedIndexArray;
            }
        }

        /// <summary>
        /// The -1 fallback is returned but not written back into the array.
        /// </summary>
        public int GetUnlockedShipIdInWorld()
        {
            int shipId = m_ShipUnlockedIndexInWorld[GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex - 1];

            if (shipId == -1)
            {
                shipId = TDShipTable.GetFirstShipIdInWorld(GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex);
            }

            return shipId;
        }

        /// <summary>
        /// The index counts from 1, like m_NewGameIndex, and the value is logged before it is
        /// returned.
        /// </summary>
        public int GetUnlockedShipIdInWorldByIndex(int index)
        {
            Ixberex.Log.w(m_ShipUnlockedIndexInWorld[index - 1]);
            return m_ShipUnlockedIndexInWorld[index - 1];
        }

        /// <summary>
        /// Sums across all worlds, merged ships included.
        /// </summary>
        public int GetTotalShipCount()
        {
            int count = 0;
            foreach (ShipBoughtDataItem dataItem in m_TotalShipBoughtItems)
            {
                count += dataItem.shipBoughtCount;
            }

            return count;
        }

        /// <summary>
        /// Linear search that returns null when no gold purchase matches the world and ship.
        /// </summary>
        public ShipBoughtDataItem GetShipBoughtByGoldData(int newGameIndex, int shipIndex)
        {
            foreach (ShipBoughtDataItem dataItem in m_ShipBoughtByGoldItems)
            {
                if (dataItem.newGameIndex == newGameIndex && dataItem.shipIndex == shipIndex)
                {
                    return dataItem;
                }
            }

            return null;
        }

        public ShipBoughtDataItem GetTotalShipBoughtData(int newGameIndex, int shipIndex)
        {
            foreach (ShipBoughtDataItem dataItem in m_TotalShipBoughtItems)
            {
                if (dataItem.newGameIndex == newGameIndex && dataItem.shipIndex == shipIndex)
                {
                    return dataItem;
                }
            }

            return null;
        }

        private void NewShipMerged(int newGameIndex, int shipIndex)
        {
            AddShipToTotalBoughtList(newGameIndex, shipIndex, 1);
        }

        /// <summary>
        /// Every purchase counts toward the total list. Only a gold purchase also adds to the gold
        /// list, creating its entry at zero and then adding the count.
        /// </summary>
        public void NewShipBought(int newGameIndex, int shipIndex, int boughtCount, bool isBoughtByGold)
        {
            AddShipToTotalBoughtList(newGameIndex, shipIndex, boughtCount);

            if (isBoughtByGold)
            {
                ShipBoughtDataItem dataItem = GetShipBoughtByGoldData(newGameIndex, shipIndex);
                if (dataItem == null)
                {
                    dataItem = new ShipBoughtDataItem(newGameIndex, shipIndex);
                    dataItem.AddBoughtCount(boughtCount);
                    m_ShipBoughtByGoldItems.Add(dataItem);
                }
                else
                {
                    dataItem.AddBoughtCount(boughtCount);
                }
            }

            SetDataDirty();
        }

        private void AddShipToTotalBoughtList(int newGameIndex, int shipIndex, int boughtCount)
        {
            ShipBoughtDataItem dataItem = GetTotalShipBoughtData(newGameIndex, shipIndex);
            if (dataItem == null)
            {
                dataItem = new ShipBoughtDataItem(newGameIndex, shipIndex);
                dataItem.AddBoughtCount(boughtCount);
                m_TotalShipBoughtItems.Add(dataItem);
            }
            else
            {
                dataItem.AddBoughtCount(boughtCount);
            }
        }

        /// <summary>
        /// Adds one ship to the total list, not the gold list, and raises the world's unlocked id
        /// only for a higher id. With 5 unlocked, merging into 6 stores 6, passes ShipUnlocked:6 to
        /// DataAnalysisMgr and sends OnShipUnlockIndexChanged with 6, while merging into 4 changes
        /// nothing. The comparison uses the -1 fallback of GetUnlockedShipIdInWorld.
        /// </summary>
        public void OnShipMerged(int mergedShipIndex)
        {
            int index = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
            NewShipMerged(index, mergedShipIndex);
            if (mergedShipIndex > GetUnlockedShipIdInWorld())
            {
                m_ShipUnlockedIndexInWorld[GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex - 1] = mergedShipIndex;
                TMonoSingleton<DataAnalysisMgr>.S.CustomEventLifeCircleSingle("ShipUnlocked:" + mergedShipIndex);
                TSingleton<EventSystem>.S.Send(EventID.OnShipUnlockIndexChanged, mergedShipIndex);
            }
            SetDataDirty();
        }

        public class ShipBoughtDataItem
        {
            /// <summary>
            /// 第几个场景的船
            /// </summary>
            public EInt newGameIndex;

            /// <summary>
            /// 第几号船
            /// </summary>
            public EInt shipIndex;

            /// <summary>
            /// 总共买了几只
            /// </summary>
            public EInt shipBoughtCount;

            public ShipBoughtDataItem()
            {

            }

            public ShipBoughtDataItem(int newGameIndex, int shipIndex)
            {
                this.newGameIndex = newGameIndex;
                this.shipIndex = shipIndex;
                shipBoughtCount = 0;
            }

            /// <summary>
            /// Negative deltas stop at zero.
            /// </summary>
            public void AddBoughtCount(int deltaCount)
            {
                shipBoughtCount += deltaCount;
                if (shipBoughtCount < 0)
                {
                    shipBoughtCount = 0;
                }
            }
        }
    }
}
