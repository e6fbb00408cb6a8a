/*
 * Loads the newer monster table and answers spawn-interval and attack-time queries directly from
 * its rows. Parse reads each row into a TDMonsterNew and stores it by monster id and in file
 * order. It then calls Reset on the row, which turns the DeltaClick, DiamondReward and
 * AppearInterval strings into int arrays held on the row itself. GetSpawnInterval and
 * GetExtraAtkTime find rows through GetData and fall back to fixed values when an id is absent, so
 * they need nothing beyond Parse or Reload.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
using Ixberex.Util;
using System;

namespace SydaTia.Game
{
    /// <summary>
    /// 怪物数值表 New
    /// </summary>
    public class TDMonsterNew
    {
        /// <summary>
        /// 怪物ID
        /// </summary>
        private EInt m_MonsterID = 0;

        /// <summary>
        /// 怪物类型名
        /// </summary>
        private string m_MonsterType;

        /// <summary>
        /// 船总体攻击力
        /// </summary>
        private EInt m_ShipAtk = 0;

        /// <summary>
        /// 点击次数
        /// </summary>
        private EInt m_ClickCount = 0;

        /// <summary>
        /// 每次点击衰减
        /// </summary>
        private string m_DeltaClick;

        /// <summary>
        /// 怪多少秒未被击杀攻击船
        /// </summary>
        private EInt m_AtkTime = 0;

        /// <summary>
        /// 怪物刷新间隔
        /// </summary>
        private string m_AppearInterval;

        /// <summary>
        /// 怪物停留时间
        /// </summary>
        private EInt m_MonsterStayTime = 0;

        /// <summary>
        /// 广告可击杀比例
        /// </summary>
        private EInt m_ADLeftHP = 0;

        /// <summary>
        /// 广告给予奖励
        /// </summary>
        private EInt m_ExtraTime = 0;

        /// <summary>
        /// 金币奖励时间
        /// </summary>
        private EInt m_BaseGoldRewardTime = 0;

        /// <summary>
        /// 钻石奖励
        /// </summary>
        private string m_DiamondReward;

        /// <summary>
        /// These public arrays are set only by Reset, and each stays null until Reset has run for
        /// its row. GetSpawnInterval reads m_AppearIntervalArray.
        /// </summary>
        public int[] m_DiamondRewardArray;
        public int[] m_DeltaClickArray;
        public int[] m_AppearIntervalArray;

        public TDMonsterNew ()
        {
        }

        public void Reset()
        {
            // All three arrays are built from string fields that ReadRow fills, so Reset must come
            // after ReadRow. Parse calls it right after OnAddRow.
            m_DiamondRewardArray = Helper.String2IntArray(m_DiamondReward); 
            m_DeltaClickArray = Helper.String2IntArray(m_DeltaClick);
            m_AppearIntervalArray = Helper.String2IntArray(appearInterval);
        }

        public int monsterID
        {
            get { return m_MonsterID; }
        }

        public string monsterType
        {
            get { return m_MonsterType; }
        }

        public int shipAtk
        {
            get { return m_ShipAtk; }
        }

        public int clickCount
        {
            get { return m_ClickCount; }
        }

        public string deltaClick
        {
            get { return m_DeltaClick; }
        }

        public int atkTime
        {
            get { return m_AtkTime; }
        }

        public int baseGoldRewardTime
        {
            get { return m_BaseGoldRewardTime; }
        }

        public string diamondReward
        {
            get { return m_DiamondReward; }
        }
        public int monsterStayTime
        {
            get { return m_MonsterStayTime; }
        }

        public string appearInterval
        {
            get { return m_AppearInterval; }
        }

        public int aDLeftHP
        {
            get { return m_ADLeftHP; }
        }

        public int extraTime
        {
            get { return m_ExtraTime; }
        }

        /// <summary>
        /// Uses the column-map loop: MoreFieldOnRow gives a column position, or -1 at the end of
        /// the row, and filedIndex maps it to a case number from GetFieldHeadIndex. A field whose
        /// column never appears keeps 0, or null for the strings.
        /// </summary>
        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int index = 0;

            while (true)
            {
                index = dataR.MoreFieldOnRow();

                if (index == -1)
                    break;

                switch (filedIndex[index])
                {
                    case 0:
                        m_MonsterID = dataR.ReadInt();
                        break;
                    case 1:
                        m_MonsterType = dataR.ReadString();
                        break;
                    case 2:
                        m_ShipAtk = dataR.ReadInt();
                        break;
                    case 3:
                        m_ClickCount = dataR.ReadInt();
                        break;
                    case 4:
                        m_DeltaClick = dataR.ReadString();
                        break;
                    case 5:
                        m_AtkTime = dataR.ReadInt();
                        break;
                    case 6:
                        m_BaseGoldRewardTime = dataR.ReadInt();
                        break;
                    case 7:
                        m_DiamondReward = dataR.ReadString();
                        break;
                    case 8:
                        m_MonsterStayTime = dataR.ReadInt();
                        break;
                    case 9:
                        m_AppearInterval = dataR.ReadString();
                        break;
                    case 10:
                        m_ADLeftHP = dataR.ReadInt();
                        break;
                    case 11:
                        m_ExtraTime = dataR.ReadInt();
                        break;

                }
            }

        }

        /// <summary>
        /// Twelve header names mapped to ReadRow's case numbers. A name and its case must change
        /// together.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> index = new Dictionary<string, int>(12);

            index.Add ("MonsterID", 0);
            index.Add ("MonsterType", 1);
            index.Add ("ShipAtk", 2);
            index.Add ("ClickCount", 3);
            index.Add ("DeltaClick", 4);
            index.Add ("AtkTime", 5);
            index.Add ("BaseGoldRewardTime", 6);
            index.Add ("DiamondReward", 7);
            index.Add ("MonsterStayTime", 8);
            index.Add ("AppearInterval", 9);
            index.Add ("ADLeftHP", 10);
            index.Add ("ExtraTime", 11);
            return index;
        }
    }

public static class TDMonsterNewTable
{

    private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "MonsterNew");            //不配置表结构了，结构typo太多
    private static Dictionary<int, TDMonsterNew> m_DataCache = new Dictionary<int, TDMonsterNew>();
    private static List<TDMonsterNew> m_DataList = new List<TDMonsterNew>();

    static private void CompleteRowAdd (TDMonsterNew tdData)
    {
    }



    public static int GetSpawnInterval(int monsterId)
    {
       TDMonsterNew monsterData  = GetData(monsterId);
       if(monsterData != null)
       {
           // The AppearInterval array needs at least two entries, or index 1 throws
           // IndexOutOfRangeException. UnityEngine.Random.Range includes randomMin and excludes
           // randomMax, so [60, 120] gives 60 to 119, and equal bounds return that bound. An
           // unknown id returns 130 after GetData logs a warning.
           int[] monsterSpawnInterval = monsterData.m_AppearIntervalArray;
           int randomMin = monsterSpawnInterval[0];
           int randomMax = monsterSpawnInterval[1];
           return UnityEngine.Random.Range(randomMin, randomMax);
       }
       //若未查找到配置表中的数据则采用默认值
       return 130;
    }

    public static int GetExtraAtkTime(int monsterId)
    {
        TDMonsterNew monsterData  = GetData(monsterId);
        if(monsterData != null)
        {
           // Returns the row's atkTime from the AtkTime column. An unknown id returns 10.
           return monsterData.atkTime;
        }
        return 10;
    }

    public static TDTableMetaData metaData
    {
        get
        {
            return m_MetaData;
        }
    }

    public static void Parse(byte[] fileData)
    {
        
        // Clearing both collections makes Reload replace the table instead of adding to it.
        m_DataCache.Clear();
        m_DataList.Clear();

        DataStreamReader dataR = new DataStreamReader(fileData);
        int rowCount = dataR.GetRowCount();
        int[] fieldIndex =
            dataR.GetFieldIndex(TDMonsterNew.GetFieldHeadIndex());
        for (int i = 0; i < rowCount; ++i)
        {
			TDMonsterNew memberInstance = new TDMonsterNew();
            memberInstance.ReadRow(dataR, fieldIndex);
            OnAddRow(memberInstance);
            // Reset runs on the row after OnAddRow has stored it, so each cached row has its
            // arrays filled by the time Parse returns.
            memberInstance.Reset();
            CompleteRowAdd(memberInstance);
        }

        Log.i(string.Format("Parse Success TDMonsterNew"));
    }

    private static void OnAddRow(TDMonsterNew memberInstance)
    {
		// A repeated monsterID is logged, and the later row is left out of both collections, so
		// the first row with that id is the one served.
		int key = memberInstance.monsterID;
        if(m_DataCache.ContainsKey(key))
        {
            Log.e(string.Format("Invaild,  TDMonsterNewTable Id already exists {0}", key));
            return;
        }
        m_DataCache.Add(key, memberInstance);
        m_DataList.Add(memberInstance);
    }

    public static void Reload(byte[] fileData)
    {
        Parse(fileData);
    }

    /// <summary>
    /// 表的总数据量
    /// </summary>
    /// <value>The count.</value>
    public static int count
    {
        get{ return m_DataCache.Count; }
    }

    /// <summary>
    /// 获取列表
    /// </summary>
    /// <value>列表</value>
    public static List<TDMonsterNew> dataList
    {
        // Returns the live list that Parse clears and refills, not a copy.
        get{ return m_DataList; }
    }

    /// <summary>
    /// 查找数据
    /// </summary>
    /// <returns>The data.</returns>
    /// <param name="key">键值.</param>
    public static TDMonsterNew GetData (int key)
    {
        if(m_DataCache.ContainsKey(key))
        {
            return m_DataCache[key];
        }

        // A missing key logs a warning and returns null; both getters above check for this before
        // using the row.
        Log.w(string.Format("Can't find key {0} in TDMonsterNew", key));        
        return null;
    }
}
}
