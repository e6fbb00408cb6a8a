/*
 * Holds the rows of the ad config table: each row gives an ad name, its type, a cooldown and an
 * on/off flag. Parse reads the binary table data into a list that dataList exposes, and the
 * metadata object pairs Parse with the table name "AdConfig".
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
using Ixberex.Util;
using System;

namespace SydaTia.Game
{
    /// <summary>
    /// 广告配置表：每个广告接口的类型和冷却时间
    /// </summary>
    public class TDAdConfig
    {
        /// <summary>
        /// 广告接口名
        /// </summary>
        private string m_Name;

        /// <summary>
        /// 广告类型：reward 激励视频，interstitial 插屏
        /// </summary>
        private string m_AdType;

        /// <summary>
        /// 两次展示之间的冷却秒数
        /// </summary>
        private EInt m_CoolingTime = 0;

        /// <summary>
        /// 1 开启，0 关闭
        /// </summary>
        private EInt m_IsEnable = 0;


        public TDAdConfig ()
        {
        }

        public void Reset()
        {
        }

        public string name
        {
            get { return m_Name; }
        }

        public string adType
        {
            get { return m_AdType; }
        }

        public int coolingTime
        {
            get { return m_CoolingTime; }
        }

        public int isEnable
        {
            get { return m_IsEnable; }
        }

        /// <summary>
        /// Reads fields until MoreFieldOnRow returns -1 at the end of the row. filedIndex maps each
        /// column position to the number GetFieldHeadIndex gives its header, so columns may come in
        /// any order, and a number with no case is ignored by the switch. Fields missing from the
        /// row keep their defaults: null strings and 0.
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
                    case 1:
                        m_Name = dataR.ReadString();
                        break;
                    case 2:
                        m_AdType = dataR.ReadString();
                        break;
                    case 3:
                        m_CoolingTime = dataR.ReadInt();
                        break;
                    case 4:
                        m_IsEnable = dataR.ReadInt();
                        break;

                }
            }

        }

        /// <summary>
        /// These numbers are the case labels ReadRow switches on, so both must change together.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> index = new Dictionary<string, int>(4);

            index.Add ("Name", 1);
            index.Add ("AdType", 2);
            index.Add ("CoolingTime", 3);
            index.Add ("IsEnable", 4);
            return index;
        }
    }

public static class TDAdConfigTable
{

    private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "AdConfig");            //不配置表结构了，结构typo太多
    private static List<TDAdConfig> m_DataList = new List<TDAdConfig>();

    static private void CompleteRowAdd (TDAdConfig tdData)
    {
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
        
        // Clearing first makes a second Parse replace the rows rather than add to them.
        m_DataList.Clear();

        DataStreamReader dataR = new DataStreamReader(fileData);
        int rowCount = dataR.GetRowCount();
        int[] fieldIndex =
            dataR.GetFieldIndex(TDAdConfig.GetFieldHeadIndex());
        for (int i = 0; i < rowCount; ++i)
        {
			// Each row needs a new object, since the list keeps every one.
			TDAdConfig memberInstance = new TDAdConfig();
            memberInstance.ReadRow(dataR, fieldIndex);
            OnAddRow(memberInstance);
            // Reset and CompleteRowAdd do nothing here; they run after the row is already in the
            // list.
            memberInstance.Reset();
            CompleteRowAdd(memberInstance);
        }

        Log.i(string.Format("Parse Success TDAdConfig"));
    }

    private static void OnAddRow(TDAdConfig memberInstance)
    {
        m_DataList.Add(memberInstance);
    }

    /// <summary>
    /// 获取列表
    /// </summary>
    /// <value>列表</value>
    public static List<TDAdConfig> dataList
    {
        // Returns the live list, so a change made by one caller is seen by every reader.
        get{ return m_DataList; }
    }
}
}
