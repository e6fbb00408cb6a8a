/*
 * The save root holding five records. After a load, or for a new game, OnDataLoadFinish fills in
 * missing records with defaults. It also attaches the shared dirty recorder from GameDataHandler
 * to this object, to every record and to every ship pack. The last play time is kept apart from
 * the save, in PlayerPrefs.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 玩家存档：五份记录都登记到 GameDataHandler 的修改记录器上，任何一份修改都会触发保存
    /// </summary>
    public class GameData : IDataClass
    {
        private const string KEY_LAST_PLAY_TIME = "LastPlayTime";

        public PlayerInfoData m_PlayerInfoData;
        public ShipBoughtData m_ShipBoughtData;
        public TalentData m_TalentData;
        public ShipInUseData m_ShipInUseData;
        public AreaUnlockData m_AreaUnlockData;

        /// <summary>
        /// The last time the game recorded play, as UTC milliseconds since 1970; kept in
        /// PlayerPrefs.
        /// </summary>
        public static string LastPlayTimeString
        {
            // Returns an empty string when no time has been stored.
            get { return PlayerPrefs.GetString(KEY_LAST_PLAY_TIME, string.Empty); }
            set { PlayerPrefs.SetString(KEY_LAST_PLAY_TIME, value); }
        }

        public override void InitWithEmptyData()
        {
            // A new game takes the same path, so every record is created with defaults.
            OnDataLoadFinish();
        }

        /// <summary>
        /// A record missing from the save starts with its default values.
        /// </summary>
        public override void OnDataLoadFinish()
        {
            DataDirtyRecorder recorder = GameDataHandler.s_DataDirtyRecorder;
            SetDirtyRecorder(recorder);
            if (m_PlayerInfoData == null)
            {
                m_PlayerInfoData = new PlayerInfoData();
                m_PlayerInfoData.SetDirtyRecorder(recorder);
                // The recorder is attached before the defaults are set.
                m_PlayerInfoData.SetDefaultValue();
            }
            if (m_ShipBoughtData == null)
            {
                m_ShipBoughtData = new ShipBoughtData();
                m_ShipBoughtData.SetDirtyRecorder(recorder);
                m_ShipBoughtData.SetDefaultValue();
            }
            if (m_TalentData == null)
            {
                m_TalentData = new TalentData();
                m_TalentData.SetDirtyRecorder(recorder);
                m_TalentData.SetDefaultValue();
            }
            if (m_ShipInUseData == null)
            {
                m_ShipInUseData = new ShipInUseData();
                m_ShipInUseData.SetDirtyRecorder(recorder);
                m_ShipInUseData.SetDefaultValue();
            }
            if (m_AreaUnlockData == null)
            {
                m_AreaUnlockData = new AreaUnlockData();
                m_AreaUnlockData.SetDirtyRecorder(recorder);
                m_AreaUnlockData.SetDefaultValue();
            }
            // The recorder is attached again to all five records, so records that came from the
            // save have it too.
            m_PlayerInfoData.SetDirtyRecorder(recorder);
            m_ShipBoughtData.SetDirtyRecorder(recorder);
            m_TalentData.SetDirtyRecorder(recorder);
            m_ShipInUseData.SetDirtyRecorder(recorder);
            m_AreaUnlockData.SetDirtyRecorder(recorder);
            // Ship packs in the player info also get the recorder. The list must not be null after
            // a load or after defaults, or this loop throws.
            foreach (ShipPack pack in m_PlayerInfoData.m_ShipPackList)
            {
                pack.SetDirtyRecorder(recorder);
            }
        }
    }
}
