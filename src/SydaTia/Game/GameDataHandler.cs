/*
 * Wraps the saved GameData object and hands reads and changes to its sub-objects. GameDataMgr owns
 * an instance and forwards events to the On methods here; each one calls the matching
 * PlayerInfoData, ShipBoughtData, TalentData, ShipInUseData or AreaUnlockData member of m_Data.
 * Construction loads the data, turns on auto-save, hooks up the boost countdown and then runs the
 * Init steps the loaded data needs. The handler must therefore be built before any getter is used.
 */
using System;
using Ixberex;
using UnityEngine;
using Log = Ixberex.Log;
using Object = UnityEngine.Object;

namespace SydaTia.Game
{
    /// <summary>
    /// GameData 的读取和修改缓存
    /// </summary>
    public class GameDataHandler : DataClassHandler<GameData>
    {
        /// <summary>
        /// Read-only static view of the data file path kept by the base class.
        /// </summary>
        public static string s_path
        {
            get { return dataFilePath; }
        }

        public static DataDirtyRecorder s_DataDirtyRecorder = new DataDirtyRecorder();

        /// <summary>
        /// Order matters here. Load comes first so the Init calls below work on the loaded values.
        /// PlayerInfoData.Init parses the saved string copies of its long counters, and
        /// ShipBoughtData.Init pads a short per-world unlock array.
        /// </summary>
        public GameDataHandler()
        {
            Load();
            EnableAutoSave();
            // CountDownBoost is handed to Timer.S here, so each tick of that timer lowers the
            // three countdowns.
            Timer.S.Post2Really(CountDownBoost, 1f, -1);//加速倒计时计时器
            m_Data.m_PlayerInfoData.Init();
            m_Data.m_ShipBoughtData.Init();
        }

        /// <summary>
        /// GameData 的 getter
        /// </summary>
        /// <returns></returns>
        public GameData GetGameData()
        {
            return m_Data;
        }

        /// <summary>
        /// 立即保存
        /// </summary>
        public void Save()
        {
            // Calls the static Save(bool) from the base class with true; it does not recurse into
            // this parameterless method.
            GameDataHandler.Save(true);
        }

        #region Get Data
        public PlayerInfoData GetPlayerInfodata()
        {
            return m_Data.m_PlayerInfoData;
        }

        public ShipBoughtData GetShipBoughtData()
        {
            return m_Data.m_ShipBoughtData;
        }

        public TalentData GetTalentData()
        {
            return m_Data.m_TalentData;
        }

        public ShipInUseData GetShipInUseData()
        {
            return m_Data.m_ShipInUseData;
        }

        public AreaUnlockData GetAreaUnlockData()
        {
            return m_Data.m_AreaUnlockData;
        }

        /// <summary>
        /// Looks only in the gold-purchase list, so a ship gained by merging is not found here.
        /// Null means no gold purchase exists for that world and ship.
        /// </summary>
        public ShipBoughtData.ShipBoughtDataItem GetShipBoughtDataItem(int newGameIndex, int shipIndex)
        {
            return m_Data.m_ShipBoughtData.GetShipBoughtByGoldData(newGameIndex, shipIndex);
        }

        /// <summary>
        /// Returns the unlocked ship id for the current world, falling back to that world's first
        /// ship when the stored value is -1.
        /// </summary>
        public int GetUnlockedShipIndex()
        {
            return m_Data.m_ShipBoughtData.GetUnlockedShipIdInWorld();
        }

        public int GetTalentLevel(int id)
        {
            return m_Data.m_TalentData.GetTalentLevel(id);
        }

        #endregion

        #region Modify Data
        public void OnNewShipBought(int newGameIndex, int shipIndex, int boughtCount, int containerIndex, bool isBoughtByGold)
        {
            m_Data.m_ShipBoughtData.NewShipBought(newGameIndex, shipIndex, boughtCount, isBoughtByGold);
        }

        public void OnAddGoldCount(long goldCount)
        {
            m_Data.m_PlayerInfoData.AddGoldCount(goldCount);
        }

        public void OnAddDiamondCount(int diamondCount)
        {
            m_Data.m_PlayerInfoData.AddDiamondCount(diamondCount);
        }


        public void OnAddExp(int exp)
        {
            m_Data.m_PlayerInfoData.AddExp(exp);
        }

        public void AddTreasureBoxCount(int count)
        {
            m_Data.m_PlayerInfoData.AddTreasureBoxCount(count);
        }

        public void OnMonsterKilled(int monsterId)
        {
            m_Data.m_PlayerInfoData.OnMonsterKilled(monsterId);
        }

        public void OnShipInUseChanged()
        {
            m_Data.m_ShipInUseData.OnShipInUseChanged();
        }

        public void OnShipMerged(int mergedShipIndex)
        {
            m_Data.m_ShipBoughtData.OnShipMerged(mergedShipIndex);
        }

        public void OnAddTalentLevel(int talentId)
        {
            m_Data.m_TalentData.AddTalentLevel(talentId);
        }

        public void OnAddTPCount(int count)
        {
            m_Data.m_TalentData.AddTPCount(count);
        }

        public void OnHarborUnlocked(int harborId)
        {
            m_Data.m_AreaUnlockData.OnHarborUnlocked(harborId);
        }

        /// <summary>
        /// The three resets run in this order: ship in use, area unlock, then player info.
        /// PlayerInfoData.OnNewWorldLoad only schedules its gold and treasure box reset on Timer.S,
        /// so that part happens later.
        /// </summary>
        public void OnNewWorldUnlocked()
        {
            m_Data.m_ShipInUseData.OnNewWorldUnlocked();
            m_Data.m_AreaUnlockData.OnNewWorldUnlocked();
            m_Data.m_PlayerInfoData.OnNewWorldLoad();
        }

        /// <summary>
        /// Each of the three counters is lowered by one and stops at zero. Going through the
        /// properties marks the data dirty on every step. It also means the step from 1 to 0 of
        /// BoostSeconds and HarborBoostSeconds sends OnBoostTimeZero or OnHarborBoostTimeZero once.
        /// </summary>
        public void CountDownBoost(int i)
        {
            if (GetPlayerInfodata().BoostSeconds>0)
            {
                GetPlayerInfodata().BoostSeconds--;
            }
            if (GetPlayerInfodata().HarborBoostSeconds>0)
            {
                GetPlayerInfodata().HarborBoostSeconds--;
            }
            if (GetPlayerInfodata().ReachHarborRateTime>0)
            {
                GetPlayerInfodata().ReachHarborRateTime--;
            }
        }

        #endregion
    }
}
