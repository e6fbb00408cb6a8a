/*
 * Holds the player's progress and counters: level and experience, gold, diamonds, treasure boxes,
 * play time, boost countdowns, timed item effects, octopus kill counts per world and the mystery
 * shop's queue of ship packs. Changes go through methods or properties that clamp at zero where
 * that applies and call SetDataDirty. The long counters live in private fields with public string
 * copies; Init parses the strings back once, and each change rewrites the matching string. The
 * three timed items each run their own Timer.S countdown, while GameDataHandler.CountDownBoost
 * lowers the boost counters from outside.
 */
using Ixberex;
using UnityEngine;
using System.Collections.Generic;

namespace SydaTia.Game
{
    /// <summary>
    /// 玩家信息
    /// </summary>
    public class PlayerInfoData : DataDirtyHandler
    {
        /// <summary>
        /// Raw stored level. Read it through Level, which caps it at the table's max level.
        /// </summary>
        public EInt m_Level = 0;
        public EInt m_CurExp = 0;
        public int m_TreasureBoxCollectedCount = 0;
        public string m_GoldCountStr = string.Empty;
        /// <summary>
        /// Private long behind m_GoldCountStr. Init loads it from the string, and each change must
        /// rewrite the string too.
        /// </summary>
        private long m_GoldCount = 0;

        #region 加速器等道具
        /// <summary>
        /// -1 means no countdown timer is running for that item. A setter starts a timer only from
        /// -1, and the timer sets the id back to -1 when it ends.
        /// </summary>
        private int m_TreasureTimerId = -1;
        private int m_BuyShipDiscountTimerId = -1;
        private int m_ShipIncomeTimerId = -1;
        #endregion

        private bool m_HasInited = false;
        public string m_GoldTotalCountStr = string.Empty;
        private long m_GoldTotalCount = 0;

        public string m_TotalPlayTimeStr = string.Empty;
        private long m_TotalPlayTime = 0;

        public EInt m_DiamondCount = 0;

        private int m_BoostSeconds = 0;
        private int m_HarborBoostSeconds = 0;
        private int m_TreasureToolValue;
        private int m_BuyShipDicountValue;
        private int m_ShipIncomeValue;
        private int m_ReachHarborRateTime;
       
        public List<MonsterKilledData> m_MonsterKilledDataList = new List<MonsterKilledData>();

        public bool m_IsFirstTimePlay = true;

        #region 神秘商店

        public string m_LastMysteryShopShowTicks = string.Empty;
        private long m_LastShopShowTicks;
        public List<ShipPack> m_ShipPackList = new List<ShipPack>();

        #endregion

        public PlayerInfoData()
        {
        }

        /// <summary>
        /// Resets only the starting values. Level is set through the property so it is capped.
        /// Total gold, play time, kill records and item timers are left as they are.
        /// </summary>
        public void SetDefaultValue()
        {
            Level = 1;
            m_CurExp = 0;
            m_TreasureBoxCollectedCount = 0;
            m_GoldCount = TDGlobalConfigTable.GetInitGold();
            m_GoldCountStr = m_GoldCount.ToString();
            m_DiamondCount = TDGlobalConfigTable.GetInitDiamond();
            m_IsFirstTimePlay = true;
            m_BoostSeconds = 0;
            m_HarborBoostSeconds = 0;
            SetDataDirty();
        }

        /// <summary>
        /// Deferred through Timer.S with 0.5f and 1. The callback sets treasure boxes to 0 and gold
        /// back to the configured start amount, leaving total gold earned untouched. The
        /// OnAddGoldCount event with 0L goes out before the string is rewritten. GameDataMgr's
        /// handler for it calls AddGoldCount(0), which rewrites m_GoldCountStr as well.
        /// </summary>
        public void OnNewWorldLoad()
        {
            Timer.S.Post2Really(a =>
            {
                m_TreasureBoxCollectedCount = 0;
                m_GoldCount = TDGlobalConfigTable.GetInitGold();
                TSingleton<EventSystem>.S.Send(EventID.OnAddGoldCount, 0L);

                m_GoldCountStr = m_GoldCount.ToString();
                SetDataDirty();
            }, 0.5f, 1);

        }

        /// <summary>
        /// Each non-empty string is turned back into its long. An empty string leaves the long at
        /// its current value, and long.Parse throws FormatException on text that is not a whole
        /// number.
        /// </summary>
        public void Init()
        {
            if (!m_HasInited)
            {
                m_HasInited = true;

                if (m_GoldCountStr != string.Empty)
                    m_GoldCount = long.Parse(m_GoldCountStr);

                if (m_GoldTotalCountStr != string.Empty)
                    m_GoldTotalCount = long.Parse(m_GoldTotalCountStr);

                if (m_TotalPlayTimeStr != string.Empty)
                    m_TotalPlayTime = long.Parse(m_TotalPlayTimeStr);

                if (m_LastMysteryShopShowTicks != string.Empty)
                    m_LastShopShowTicks = long.Parse(m_LastMysteryShopShowTicks);
            }
        }

        public long GetGoldCount()
        {
            return m_GoldCount;
        }

        public long GetTotalGoldCount()
        {
            return m_GoldTotalCount;
        }

        public long GetTotalPlayTime()
        {
            return m_TotalPlayTime;
        }


        public void AddExp(int deltaExp)
        {
            // The Level getter caps at the max level, so a level at the max gains no more
            // experience.
            if (Level >= TDLevelTable.GetPlayerMaxLevel())
            {
                Log.e("Level out of range : " + Level);
                return;
            }

            // Only one level-up happens per call. If GetUpgradeExp returns 100 and m_CurExp goes
            // from 90 to 350, it drops to 250 after a single LevelUp and the surplus waits for a
            // later call. A negative delta is clamped so experience never falls below zero.
            m_CurExp += deltaExp;

            if (m_CurExp < 0)
            {
                m_CurExp = 0;
            }

            int upgradeExp = GetUpgradeExp(Level);
            if (m_CurExp >= upgradeExp)
            {
                m_CurExp -= upgradeExp;
                LevelUp();
            }

            SetDataDirty();
        }

        /// <summary>
        /// Rejects the whole amount, without change, when the sum would reach long.MaxValue: with
        /// m_GoldCount at long.MaxValue - 10, adding 10 returns early while 9 is accepted. A
        /// negative amount passes this check and spends gold, clamped at zero. Only positive
        /// amounts add to the total earned, so with 50 gold, adding -80 leaves 0 and the total
        /// unchanged.
        /// </summary>
        public void AddGoldCount(long goldCount)
        {
            if (long.MaxValue - m_GoldCount <= goldCount)
            {
                return;
            }

            m_GoldCount += goldCount;

            if (m_GoldCount < 0)
            {
                m_GoldCount = 0;
            }

            m_GoldCountStr = m_GoldCount.ToString();

            if (goldCount > 0)
            {
                m_GoldTotalCount += goldCount;
                m_GoldTotalCountStr = m_GoldTotalCount.ToString();
            }

            SetDataDirty();
        }

        public void AddTreasureBoxCount(int deltaCount)
        {
            m_TreasureBoxCollectedCount += deltaCount;

            if (m_TreasureBoxCollectedCount < 0)
            {
                m_TreasureBoxCollectedCount = 0;
            }

            SetDataDirty();
        }

        public void AddDiamondCount(int diamondCount)
        {
            m_DiamondCount += diamondCount;

            if (m_DiamondCount < 0)
            {
                m_DiamondCount = 0;
            }

            SetDataDirty();
        }

        /// <summary>
        /// Negative seconds are ignored, so the total only grows, and its string copy is rewritten
        /// along with it.
        /// </summary>
        public void AddPlayTime(int second)
        {
            if (second < 0)
            {
                return;
            }

            m_TotalPlayTime += second;

            if (m_TotalPlayTime < 0)
            {
                m_TotalPlayTime = 0;
            }

            m_TotalPlayTimeStr = m_TotalPlayTime.ToString();

            SetDataDirty();
        }

        /// <summary>
        /// Only the octopus is counted, keyed by monster id and the current world index from
        /// AreaUnlockData. A first kill in a world adds a record with count 1. Other monsters still
        /// mark the data dirty.
        /// </summary>
        public void OnMonsterKilled(int monsterId)
        {
            int worldIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
            if (monsterId == (int)MonsterController.MonsterType.Octopus)
            {
                MonsterKilledData monsterKilledData = GetMonsterKilledData(monsterId, worldIndex);
                if (monsterKilledData == null)
                {
                    monsterKilledData = new MonsterKilledData(monsterId, worldIndex, 1);
                    m_MonsterKilledDataList.Add(monsterKilledData);

                }
                else
                {
                    monsterKilledData.AddKilledCount(1);
                }
            }

            SetDataDirty();
        }

        /// <summary>
        /// Returns 0 when no record exists for that monster and world pair.
        /// </summary>
        public int GetMonsterKilledCount(int monsterId, int worldIndex)
        {
            MonsterKilledData monsterKilledData = GetMonsterKilledData(monsterId, worldIndex);
            if (monsterKilledData == null)
            {
                return 0;
            }

            return monsterKilledData.killedCount;
        }

        private MonsterKilledData GetMonsterKilledData(int monsterId, int worldIndex)
        {
            foreach (MonsterKilledData monsterKilledData in m_MonsterKilledDataList)
            {
                if (monsterKilledData.monsterId == monsterId && monsterKilledData.worldIndex == worldIndex)
                {

                    return monsterKilledData;
                }
            }

            return null;
        }

        /// <summary>
        /// Uses the capped level, so at level 7 the rate is 700.
        /// </summary>
        public int GetIncomeRate()
        {
            return Level * 100;
        }

        /// <summary>
        /// The level is clamped to 1..30 before the table lookup, so 45 reads row 30 and 0 reads
        /// row 1.
        /// </summary>
        public int GetUpgradeExp(int level)
        {
            level = Mathf.Clamp(level, 1, 30);
			
			return TDLevelTable.GetData(level).upgradeExp;
        }

        /// <summary>
        /// Goes through the Level property, so at the max level the increment is capped.
        /// PlayerUpgrade is sent after the new level is stored.
        /// </summary>
        private void LevelUp()
        {
            Level++;

            TSingleton<EventSystem>.S.Send(EventID.PlayerUpgrade);
        }

        /// <summary>
        /// Any set to zero or below sends OnBoostTimeZero, even when the value was already zero.
        /// CountDownBoost only lowers a positive value, so its countdown fires the event once, on
        /// the step from 1 to 0.
        /// </summary>
        public int BoostSeconds
        {
            get {
                return m_BoostSeconds;
            }
            set
            {
                m_BoostSeconds = value;
                if (m_BoostSeconds <= 0)
                {
                    TSingleton<EventSystem>.S.Send(EventID.OnBoostTimeZero);
                }
                SetDataDirty();
            }
        }

        /// <summary>
        /// Follows the same rule as BoostSeconds, but sends OnHarborBoostTimeZero.
        /// </summary>
        public int HarborBoostSeconds
        {
            get {
                return m_HarborBoostSeconds;
            }
            set {
                m_HarborBoostSeconds = value;
                if (m_HarborBoostSeconds<=0)
                {
                    TSingleton<EventSystem>.S.Send(EventID.OnHarborBoostTimeZero);
                }
                SetDataDirty();
            }
        }

        /// <summary>
        /// Unlike the two boost counters, reaching zero here sends no event.
        /// </summary>
        public int ReachHarborRateTime {
            get {
                return m_ReachHarborRateTime;
            }
            set {
                m_ReachHarborRateTime = value;
                SetDataDirty();
            }
        }

        public bool IsReachHarborRating()
        {
            if (ReachHarborRateTime>0)
            {
                return true;
            }
            return false;
        }

        public bool IsHarborBoosting()
        {
            return HarborBoostSeconds > 0;
        }

        public bool IsBoosting()
        {
            return m_BoostSeconds > 0;
        }

        /// <summary>
        /// 望远镜时长
        /// </summary>
        public int TreasureToolTime
        {
            get
            {
                return m_TreasureToolValue;
            }
            // Setting a new value while the countdown runs only changes what that timer keeps
            // lowering. Each tick lowers the value by one and cancels the timer at zero or below.
            // Setting 0 with no timer running still starts one; its first tick takes the value to
            // -1 and stops, and GetTreasureScale treats that like zero.
            set
            {
                m_TreasureToolValue = value;
                SetDataDirty();
                if (m_TreasureTimerId < 0)
                {
                    m_TreasureTimerId = Timer.S.Post2Really((a) =>
                        {
                            m_TreasureToolValue--;
                            //“望远镜道具时长”每次修改都会存储到本地
                            SetDataDirty();
                            if (m_TreasureToolValue <= 0)
                            {
                                Timer.S.Cancel(m_TreasureTimerId);
                                m_TreasureTimerId = -1;
                            }
                        }, 1, -1);
                }
            }
        }

        /// <summary>
        /// 折扣器道具时长
        /// </summary>
        public int BuyShipDicountTime
        {
            get
            {
                return m_BuyShipDicountValue;
            }
            // Uses the same single-timer countdown as TreasureToolTime, here for the buy-ship
            // discount.
            set
            {
                m_BuyShipDicountValue = value;
                SetDataDirty();
                if (m_BuyShipDiscountTimerId < 0)
                {
                    m_BuyShipDiscountTimerId = Timer.S.Post2Really((a) =>
                        {
                            m_BuyShipDicountValue--;
                            //“折扣器道具时长”每次修改都会存储到本地
                            SetDataDirty();
                            if (m_BuyShipDicountValue <= 0)
                            {
                                Timer.S.Cancel(m_BuyShipDiscountTimerId);
                                m_BuyShipDiscountTimerId = -1;
                            }
                        }, 1, -1);
                }
            }
        }

        /// <summary>
        /// 货币价值道具时长
        /// </summary>
        public int ShipIncomeTime
        {
            get
            {
                return m_ShipIncomeValue;
            }
            set
            {
                // The update event is sent after the value changes, so listeners that read
                // ShipIncomeTime see the new value. The tick sends it again when the time runs
                // out.
                m_ShipIncomeValue = value;
                TSingleton<EventSystem>.S.Send(EventID.OnBuyIncomeTimeUpdate);
                SetDataDirty();
                if (m_ShipIncomeTimerId < 0)
                {
                    m_ShipIncomeTimerId = Timer.S.Post2Really((a) =>
                        {
                            m_ShipIncomeValue--;
                            //“货币价值道具时长”每次修改都会存储到本地
                            SetDataDirty();
                            if (m_ShipIncomeValue <= 0)
                            {
                                Timer.S.Cancel(m_ShipIncomeTimerId);
                                m_ShipIncomeTimerId = -1;

                                TSingleton<EventSystem>.S.Send(EventID.OnBuyIncomeTimeUpdate);
                            }
                        }, 1, -1);
                }
            }
        }

        /// <summary>
        /// Caps at TDLevelTable.GetPlayerMaxLevel on both read and write. If that returns 30,
        /// storing 35 keeps 30, and a larger raw m_Level still reads as 30.
        /// </summary>
        public EInt Level
        {
            get
            {
                int maxLevel = TDLevelTable.GetPlayerMaxLevel();

                if (m_Level > maxLevel)
                {
                    return maxLevel;
                }

                return m_Level;
            }

            set
            {
                int maxLevel = TDLevelTable.GetPlayerMaxLevel();
                if (value > maxLevel)
                {
                    value = maxLevel;
                }
                m_Level = value;
            }
        }

        /// <summary>
        /// The config value is a percentage: 50 gives 0.5f while the telescope time is above zero,
        /// otherwise 0f. The other two scales follow the same rule.
        /// </summary>
        public float GetTreasureScale()
        {
            int scale = TDGlobalConfigTable.GetToolTelescope();
            return TreasureToolTime > 0 ? scale / 100.0f : 0f;
        }
        public float GetBuyshipScale()
        {
            int scale = TDGlobalConfigTable.GetToolBuildShip();
            return BuyShipDicountTime > 0 ? scale / 100.0f : 0f;
        }
        public float GetIncomeScale()
        {
            int scale = TDGlobalConfigTable.GetToolCargoValue();
            return ShipIncomeTime > 0 ? scale / 100.0f : 0f;
        }

        #region 神秘商店
        public long GetLastMysteryShopShowTicks()
        {
            return m_LastShopShowTicks;
        }

        public void SetLastMysteryShopShowTicks(long ticks)
        {
            m_LastShopShowTicks = ticks;
            m_LastMysteryShopShowTicks = ticks.ToString();
            SetDataDirty();
        }

        /// <summary>
        /// Takes one ship from the first pack. A pack of ship 12 with count 2 returns 12 twice, and
        /// the second call removes the pack. A pack already at 0 goes to -1, is removed and yields
        /// -1. A decrement that leaves the pack in place does not call SetDataDirty.
        /// </summary>
        public int GetNextMysteryShipID()
        {
            if (m_ShipPackList == null || m_ShipPackList.Count == 0)
            {
                return -1;
            }

            int result = m_ShipPackList[0].shipID;
            m_ShipPackList[0].shipCount--;

            if (m_ShipPackList[0].shipCount == 0)
            {
                m_ShipPackList.RemoveAt(0);
                SetDataDirty();
            }
            else if (m_ShipPackList[0].shipCount < 0)
            {
                m_ShipPackList.RemoveAt(0);
                SetDataDirty();
                return -1;
            }
            return result;
        }

        /// <summary>
        /// GetNextMysteryShipID serves packs first in, first out.
        /// </summary>
        public void AddNewShipPack(int shipID, int shipCount)
        {
            m_ShipPackList.Add(new ShipPack(shipID, shipCount));
            SetDataDirty();
        }

        public void RefreshShipID(int id)
        {
            for (int i = 0; i < m_ShipPackList.Count; i++)
            {
                m_ShipPackList[i].RefreshShipID(id);
            }
            SetDataDirty();
        }
        #endregion

        public class MonsterKilledData
        {
            public int monsterId;
            public int worldIndex;
            public int killedCount;

            public MonsterKilledData()
            {

            }

            public MonsterKilledData(int monsterId, int worldIndex, int killedCount)
            {
                this.monsterId = monsterId;
                this.worldIndex = worldIndex;
                this.killedCount = killedCount;
            }

            /// <summary>
            /// A negative delta stops at zero: a count of 2 plus -5 gives 0.
            /// </summary>
            public void AddKilledCount(int deltaCount)
            {
                killedCount += deltaCount;
                if (killedCount < 0)
                {
                    killedCount = 0;
                }
            }
        }
    }
}
