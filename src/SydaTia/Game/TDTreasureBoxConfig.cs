/*
 * Loads the TreasureBoxConfig table of reward ranges per box. Parse reads each row through ReadRow
 * into a TDTreasureBoxConfig, keeps the first row of each Id in a cache and a list, and leaves the
 * three range columns as raw strings. TDTreasureBoxConfigTable.Init then splits those strings into
 * the public arrays. The arrays stay null until Init runs, and since Parse builds new row objects,
 * Init must run again after every reload.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
using Ixberex.Util;
using System;

namespace SydaTia.Game
{
    /// <summary>
    /// 宝箱表：每种宝箱的奖励范围
    /// </summary>
    public class TDTreasureBoxConfig
    {
        /// <summary>
        /// 编号
        /// </summary>
        private EInt m_Id = 0;

        /// <summary>
        /// 宝箱类型：0 小宝箱，1 大宝箱
        /// </summary>
        private EInt m_BoxType = 0;

        /// <summary>
        /// 钻石奖励范围：最小|最大
        /// </summary>
        private string m_DiamondReward;

        /// <summary>
        /// 金币奖励相当于多少秒的收益：最小|最大
        /// </summary>
        private string m_GoldRewardTime;

        /// <summary>
        /// TP奖励范围：最小|最大
        /// </summary>
        private string m_TPReward;

        /// <summary>
        /// TDTreasureBoxConfigTable.Init 由上面三列拆出的数组
        /// </summary>
        public int[] m_DiamondRewardArray;
        public int[] m_GoldRewardTimeArray;
        public int[] m_TPRewardArray;


        public TDTreasureBoxConfig ()
        {
        }

        public void Reset()
        {
        }

        public int id
        {
            get { return m_Id; }
        }

        public int boxType
        {
            get { return m_BoxType; }
        }

        public string diamondReward
        {
            get { return m_DiamondReward; }
        }

        public string goldRewardTime
        {
            get { return m_GoldRewardTime; }
        }

        public string tPReward
        {
            get { return m_TPReward; }
        }

        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int index = 0;

            while (true)
            {
                index = dataR.MoreFieldOnRow();

                if (index == -1)
                    break;

                // Column positions map through filedIndex to the numbers from GetFieldHeadIndex.
                // Id and BoxType are read as ints, and the range columns as strings such as
                // "10|50".
                switch (filedIndex[index])
                {
                    case 0:
                        m_Id = dataR.ReadInt();
                        break;
                    case 1:
                        m_BoxType = dataR.ReadInt();
                        break;
                    case 2:
                        m_DiamondReward = dataR.ReadString();
                        break;
                    case 3:
                        m_GoldRewardTime = dataR.ReadString();
                        break;
                    case 4:
                        m_TPReward = dataR.ReadString();
                        break;

                }
            }

        }

        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> index = new Dictionary<string, int>(5);

            // These numbers only have to match the cases in ReadRow. GetFieldIndex in Parse uses
            // the header names to find each column.
            index.Add ("Id", 0);
            index.Add ("BoxType", 1);
            index.Add ("DiamondReward", 2);
            index.Add ("GoldRewardTime", 3);
            index.Add ("TPReward", 4);
            return index;
        }
    }

public static class TDTreasureBoxConfigTable
{

    private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "TreasureBoxConfig");            //不配置表结构了，结构typo太多
    private static Dictionary<int, TDTreasureBoxConfig> m_DataCache = new Dictionary<int, TDTreasureBoxConfig>();
    private static List<TDTreasureBoxConfig> m_DataList = new List<TDTreasureBoxConfig>();

    static private void CompleteRowAdd (TDTreasureBoxConfig tdData)
    {
    }

    /// <summary>
    /// 把各行的奖励范围拆成数组，须在表加载后调用
    /// </summary>
    public static void Init()
    {
        // Runs over m_DataList, so a row that OnAddRow dropped for a repeated Id gets no arrays.
        // Calling Init a second time splits the same strings again and replaces the arrays.
        for (int i = 0; i < m_DataList.Count; ++i)
        {
            TDTreasureBoxConfig data = m_DataList[i];
            data.m_DiamondRewardArray = Helper.String2IntArray(data.diamondReward);
            data.m_GoldRewardTimeArray = Helper.String2IntArray(data.goldRewardTime);
            data.m_TPRewardArray = Helper.String2IntArray(data.tPReward);
        }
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
        
        // Both collections are emptied so that a reload replaces the table. The rows built below
        // are new objects whose arrays stay null until Init runs.
        m_DataCache.Clear();
        m_DataList.Clear();

        DataStreamReader dataR = new DataStreamReader(fileData);
        int rowCount = dataR.GetRowCount();
        int[] fieldIndex =
            dataR.GetFieldIndex(TDTreasureBoxConfig.GetFieldHeadIndex());
        for (int i = 0; i < rowCount; ++i)
        {
			// Reset is empty for this class, so nothing is derived per row here; the range arrays
			// come only from Init.
			TDTreasureBoxConfig memberInstance = new TDTreasureBoxConfig();
            memberInstance.ReadRow(dataR, fieldIndex);
            OnAddRow(memberInstance);
            memberInstance.Reset();
            CompleteRowAdd(memberInstance);
        }

        Log.i(string.Format("Parse Success TDTreasureBoxConfig"));
    }

    private static void OnAddRow(TDTreasureBoxConfig memberInstance)
    {
		int key = memberInstance.id;
        // The first row with an Id wins, and the later one is logged and kept out of both the
        // cache and the list, so count always equals dataList.Count.
        if(m_DataCache.ContainsKey(key))
        {
            Log.e(string.Format("Invaild,  TDTreasureBoxConfigTable Id already exists {0}", key));
            return;
        }
        m_DataCache.Add(key, memberInstance);
        m_DataList.Add(memberInstance);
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
    public static List<TDTreasureBoxConfig> dataList
    {
        get{ return m_DataList; }
    }
}
}
