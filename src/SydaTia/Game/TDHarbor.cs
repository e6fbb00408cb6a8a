/*
 * Loads the harbor table and answers lookups by harbor id. TDHarborTable.Parse reads each row into
 * a TDHarbor. OnAddRow stores it both in a dictionary keyed by harborID and in a list in file
 * order, and drops any row whose id was already seen. The GetHarbor helpers all go through
 * GetData, which logs a warning on a miss; the helpers then return 0 or an empty string instead of
 * null. Both collections are static and shared, and they are empty until Parse runs.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
using Ixberex.Util;
using System;

namespace SydaTia.Game
{
    /// <summary>
    /// 码头数值表：码头ID为 世界 * 1000 + 序号
    /// </summary>
    public class TDHarbor
    {
        /// <summary>
        /// 码头ID
        /// </summary>
        private EInt m_HarborID = 0;

        /// <summary>
        /// 名称的文本键
        /// </summary>
        private string m_Name;

        /// <summary>
        /// 描述的文本键
        /// </summary>
        private string m_Desc;

        /// <summary>
        /// 解锁花费的金币（可超出 int）
        /// </summary>
        private string m_UnlockCost;

        /// <summary>
        /// 解锁后每秒的金币收益
        /// </summary>
        private EInt m_GoldReward = 0;

        /// <summary>
        /// 解锁获得的经验
        /// </summary>
        private EInt m_ExpEarning = 0;

        /// <summary>
        /// 解锁获得的TP
        /// </summary>
        private EInt m_TPEarning = 0;


        public TDHarbor ()
        {
        }

        public void Reset()
        {
        }

        public int harborID
        {
            get { return m_HarborID; }
        }

        public string name
        {
            get { return m_Name; }
        }

        public string desc
        {
            get { return m_Desc; }
        }

        public string unlockCost
        {
            get { return m_UnlockCost; }
        }

        public int goldReward
        {
            get { return m_GoldReward; }
        }

        public int expEarning
        {
            get { return m_ExpEarning; }
        }

        public int tPEarning
        {
            get { return m_TPEarning; }
        }

        /// <summary>
        /// Fills fields as the reader reports columns, until -1. UnlockCost is read as a string and
        /// becomes a number only in GetHarborUnlockCost. The other numeric fields are read as int.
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
                        m_HarborID = dataR.ReadInt();
                        break;
                    case 1:
                        m_Name = dataR.ReadString();
                        break;
                    case 2:
                        m_Desc = dataR.ReadString();
                        break;
                    case 3:
                        m_UnlockCost = dataR.ReadString();
                        break;
                    case 4:
                        m_GoldReward = dataR.ReadInt();
                        break;
                    case 5:
                        m_ExpEarning = dataR.ReadInt();
                        break;
                    case 6:
                        m_TPEarning = dataR.ReadInt();
                        break;

                }
            }

        }

        /// <summary>
        /// Field numbers 0 to 6 follow the field order and must equal the case labels in ReadRow.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> index = new Dictionary<string, int>(7);

            index.Add ("HarborID", 0);
            index.Add ("Name", 1);
            index.Add ("Desc", 2);
            index.Add ("UnlockCost", 3);
            index.Add ("GoldReward", 4);
            index.Add ("ExpEarning", 5);
            index.Add ("TPEarning", 6);
            return index;
        }
    }

public static class TDHarborTable
{

    private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Harbor");            //不配置表结构了，结构typo太多
    /// <summary>
    /// Keyed by harborID. OnAddRow adds to this and to m_DataList together, so the two always hold
    /// the same rows.
    /// </summary>
    private static Dictionary<int, TDHarbor> m_DataCache = new Dictionary<int, TDHarbor>();
    private static List<TDHarbor> m_DataList = new List<TDHarbor>();

    static private void CompleteRowAdd (TDHarbor tdData)
    {
    }

    /// <summary>
    /// 解锁花费的金币；找不到码头时返回 0
    /// </summary>
    public static long GetHarborUnlockCost(int harborId)
    {
        TDHarbor data = GetData(harborId);
        // long.Parse needs the cell to hold a whole number that fits a long, such as 5000000000,
        // which is too large for int. Empty or non-numeric text makes it throw rather than return
        // 0.
        return data == null ? 0 : long.Parse(data.unlockCost);
    }

    /// <summary>
    /// 名称的文本键
    /// </summary>
    public static string GetHarborUnlockName(int harborId)
    {
        TDHarbor data = GetData(harborId);
        return data == null ? string.Empty : data.name;
    }

    /// <summary>
    /// 描述的文本键
    /// </summary>
    public static string GetHarborUnlockDesc(int harborId)
    {
        TDHarbor data = GetData(harborId);
        return data == null ? string.Empty : data.desc;
    }

    /// <summary>
    /// 解锁后每秒的金币收益
    /// </summary>
    public static int GetHarborGoldReward(int harborId)
    {
        TDHarbor data = GetData(harborId);
        // A missing harbor gives 0 here, the same result as a harbor that pays nothing per second.
        return data == null ? 0 : data.goldReward;
    }

    /// <summary>
    /// 解锁获得的经验
    /// </summary>
    public static int GetHarborUnlockExpEarning(int harborId)
    {
        TDHarbor data = GetData(harborId);
        return data == null ? 0 : data.expEarning;
    }

    /// <summary>
    /// 解锁获得的TP
    /// </summary>
    public static int GetHarborUnlockTPEarning(int harborId)
    {
        TDHarbor data = GetData(harborId);
        return data == null ? 0 : data.tPEarning;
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
        
        // Both collections are cleared together, so the dictionary and the list describe the same
        // set of rows after a reparse.
        m_DataCache.Clear();
        m_DataList.Clear();

        DataStreamReader dataR = new DataStreamReader(fileData);
        int rowCount = dataR.GetRowCount();
        int[] fieldIndex =
            dataR.GetFieldIndex(TDHarbor.GetFieldHeadIndex());
        for (int i = 0; i < rowCount; ++i)
        {
			TDHarbor memberInstance = new TDHarbor();
            memberInstance.ReadRow(dataR, fieldIndex);
            OnAddRow(memberInstance);
            memberInstance.Reset();
            CompleteRowAdd(memberInstance);
        }

        Log.i(string.Format("Parse Success TDHarbor"));
    }

    private static void OnAddRow(TDHarbor memberInstance)
    {
		// With rows 1001, 1002, 1001, the third row logs an error and is left out of both
		// collections, so the first row with an id wins.
		int key = memberInstance.harborID;
        if(m_DataCache.ContainsKey(key))
        {
            Log.e(string.Format("Invaild,  TDHarborTable Id already exists {0}", key));
            return;
        }
        m_DataCache.Add(key, memberInstance);
        m_DataList.Add(memberInstance);
    }

    /// <summary>
    /// 获取列表
    /// </summary>
    /// <value>列表</value>
    public static List<TDHarbor> dataList
    {
        // Holds only rows that passed the duplicate check, in file order, and is the same object
        // that Parse refills.
        get{ return m_DataList; }
    }

    /// <summary>
    /// 查找数据
    /// </summary>
    /// <returns>The data.</returns>
    /// <param name="key">键值.</param>
    public static TDHarbor GetData (int key)
    {
        // Checking ContainsKey before the indexer means a miss never throws. It logs a warning and
        // returns null, which every GetHarbor helper checks.
        if(m_DataCache.ContainsKey(key))
        {
            return m_DataCache[key];
        }

        Log.w(string.Format("Can't find key {0} in TDHarbor", key));        
        return null;
    }
}
}
