/*
 * Loads the captain level table from a binary data file and serves its rows by level id.
 * TDLevelTable.Parse walks the rows with a DataStreamReader. Each TDLevel fills its own fields
 * through ReadRow, using the column map built from GetFieldHeadIndex, and the table then stores
 * each new id in both a dictionary and a list that keeps file order. The lookups, the ship limit
 * sum and the maximum level all read those two static collections. They therefore see nothing
 * until Parse or Reload has run, and each Parse replaces whatever an earlier one loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
using Ixberex.Util;
using System;

namespace SydaTia.Game
{
    /// <summary>
    /// 船长等级表
    /// </summary>
    public class TDLevel
    {
        /// <summary>
        /// 玩家等级ID
        /// </summary>
        private EInt m_LevelID = 0;

        /// <summary>
        /// 升级所需经验
        /// </summary>
        private EInt m_UpgradeExp = 0;

        /// <summary>
        /// 升级获得金币奖励
        /// </summary>
        private EInt m_GoldReward = 0;

        /// <summary>
        /// 升级获得钻石奖励
        /// </summary>
        private string m_DiamondReward;

        /// <summary>
        /// 升级获得船坞数量上限奖励
        /// </summary>
        private EInt m_ShipLimitReward = 0;

        /// <summary>
        /// 挂机时间上限
        /// </summary>
        private EInt m_OfflineTimeLimit = 0;


        public TDLevel ()
        {
        }

        public void Reset()
        {
        }

        public int levelID
        {
            // m_LevelID is an EInt that is returned here as an int and assigned an int in ReadRow,
            // so the code relies on EInt converting implicitly in both directions; the other int
            // getters work the same way.
            get { return m_LevelID; }
        }

        public int upgradeExp
        {
            get { return m_UpgradeExp; }
        }

        public int goldReward
        {
            get { return m_GoldReward; }
        }

        public string diamondReward
        {
            get { return m_DiamondReward; }
        }

        public int shipLimitReward
        {
            get { return m_ShipLimitReward; }
        }

        public int offlineTimeLimit
        {
            get { return m_OfflineTimeLimit; }
        }

        /// <summary>
        /// Reads one row's fields in the order the file supplies them. MoreFieldOnRow gives a
        /// column position, or -1 at the end of the row, and filedIndex turns that position into
        /// the case number from GetFieldHeadIndex. Which field a column fills is therefore decided
        /// by that map, not by the column's position. A field whose column never appears keeps its
        /// initial value: 0 for the EInt fields, or null for the string.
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
                        m_LevelID = dataR.ReadInt();
                        break;
                    case 1:
                        m_UpgradeExp = dataR.ReadInt();
                        break;
                    case 2:
                        m_GoldReward = dataR.ReadInt();
                        break;
        
                    case 3:
                        m_DiamondReward = dataR.ReadString();
                        break;
        
                    case 4:
                        m_ShipLimitReward = dataR.ReadInt();
                        break;
        
                    case 5:
                        m_OfflineTimeLimit = dataR.ReadInt();
                        break;
        
                }
            }

        }

        /// <summary>
        /// Maps each column header name to the case number that ReadRow switches on. A name and its
        /// number must be changed together in both places, or that column is read into the wrong
        /// field or not read at all.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> index = new Dictionary<string, int>(6);

            index.Add ("LevelID", 0);
            index.Add ("UpgradeExp", 1);
            index.Add ("GoldReward", 2);
            index.Add ("DiamondReward", 3);
            index.Add ("ShipLimitReward", 4);
            index.Add ("OfflineTimeLimit", 5);
            return index;
        }
    }

public static class TDLevelTable
{

    private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Level");            //不配置表结构了，结构typo太多
    /// <summary>
    /// Keyed by levelID and holding the first row of each id. m_DataList holds the same rows in
    /// file order, and GetPlayerMaxLevel depends on that order.
    /// </summary>
    private static Dictionary<int, TDLevel> m_DataCache = new Dictionary<int, TDLevel>();
    private static List<TDLevel> m_DataList = new List<TDLevel>();

    static private void CompleteRowAdd (TDLevel tdData)
    {
    }

    // 根据最高级位置获取船坞上限
    public static int GetShipTotalLimitRewardByID(int level)
    {
        // Adds shipLimitReward for every level id from 1 up to level inclusive; an id missing from
        // the table is logged and adds nothing. For example, with rewards 2, 0 and 3 for levels 1
        // to 3, level 3 returns 5 and level 2 returns 2. A level below 1 returns 0 because the
        // loop never runs.
        int limit = 0;
        for (int i = 1; i < level + 1; ++i)
        {
            if (m_DataCache.ContainsKey(i))
            {                
				limit += m_DataCache [i].shipLimitReward;
            } 
            else
            {
				Log.e("集合中不包含这样的key值 i =" + i + "  m_DataCache.Count = " + m_DataCache.Count);
            }
        }
        return limit;
    }

    // 获取玩家所能到达的最大等级
    public static int GetPlayerMaxLevel()
    {
        // Takes the levelID of the last row in file order, not the largest id, so the file must
        // list levels in ascending order. On an empty table the index is -1, and the List indexer
        // throws ArgumentOutOfRangeException.
        return m_DataList[m_DataList.Count - 1].levelID;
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
        
        // Both collections are cleared first, so a Reload replaces the table instead of merging
        // into it.
        m_DataCache.Clear();
        m_DataList.Clear();

        DataStreamReader dataR = new DataStreamReader(fileData);
        int rowCount = dataR.GetRowCount();
        int[] fieldIndex =
            dataR.GetFieldIndex(TDLevel.GetFieldHeadIndex());
        for (int i = 0; i < rowCount; ++i)
        {
			TDLevel memberInstance = new TDLevel();
            memberInstance.ReadRow(dataR, fieldIndex);
            // ReadRow must fill levelID before OnAddRow keys on it. Reset and CompleteRowAdd have
            // empty bodies for this table.
            OnAddRow(memberInstance);
            memberInstance.Reset();
            CompleteRowAdd(memberInstance);
        }

        Log.i(string.Format("Parse Success TDLevel"));
    }

    private static void OnAddRow(TDLevel memberInstance)
    {
		// A repeated levelID is logged, and the later row is left out of both collections. The
		// first row with an id wins, and count stays equal to the list's length.
		int key = memberInstance.levelID;
        if(m_DataCache.ContainsKey(key))
        {
            Log.e(string.Format("Invaild,  TDLevelTable Id already exists {0}", key));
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
    public static List<TDLevel> dataList
    {
        // Returns the live list that Parse clears and refills, not a copy, so changes made through
        // it alter the table itself.
        get{ return m_DataList; }
    }

    /// <summary>
    /// 查找数据
    /// </summary>
    /// <returns>The data.</returns>
    /// <param name="key">键值.</param>
    public static TDLevel GetData (int key)
    {
        if(m_DataCache.ContainsKey(key))
        {
            return m_DataCache[key];
        }

        // A missing key is logged only as a warning, and null is returned, so callers must check
        // for null.
        Log.w(string.Format("Can't find key {0} in TDLevel", key));        
        return null;
    }
}
}
