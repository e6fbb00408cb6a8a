/*
 * Holds the rows of the ad placement table, each naming a placement, the ad name it uses and an
 * on/off flag. Parse fills a list from the binary table data, dataList exposes it, and metaData
 * ties Parse to the table name "AdPlacement".
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
using Ixberex.Util;
using System;

namespace SydaTia.Game
{
    /// <summary>
    /// 广告位配置表：广告位使用的广告接口
    /// </summary>
    public class TDAdPlacement
    {
        /// <summary>
        /// 广告位名
        /// </summary>
        private string m_PlacementID;

        /// <summary>
        /// 使用的广告接口名
        /// </summary>
        private string m_AdName;

        /// <summary>
        /// 1 开启，0 关闭
        /// </summary>
        private EInt m_IsEnable = 0;


        public TDAdPlacement ()
        {
        }

        public void Reset()
        {
        }

        public string placementID
        {
            get { return m_PlacementID; }
        }

        public string adName
        {
            get { return m_AdName; }
        }

        public int isEnable
        {
            get { return m_IsEnable; }
        }

        /// <summary>
        /// Each pass asks the reader for the next field's column position and stops at -1.
        /// filedIndex turns the position into a field number, so header order in the file does not
        /// matter. A column whose number matches no case is ignored, and fields absent from the row
        /// stay null or 0.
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
                        m_PlacementID = dataR.ReadString();
                        break;
                    case 2:
                        m_AdName = dataR.ReadString();
                        break;
                    case 3:
                        m_IsEnable = dataR.ReadInt();
                        break;

                }
            }

        }

        /// <summary>
        /// Header names map to the numbers 1 to 3 that ReadRow's cases expect, so renaming a header
        /// or renumbering either side breaks the match.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> index = new Dictionary<string, int>(3);

            index.Add ("PlacementID", 1);
            index.Add ("AdName", 2);
            index.Add ("IsEnable", 3);
            return index;
        }
    }

public static class TDAdPlacementTable
{

    private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "AdPlacement");            //不配置表结构了，结构typo太多
    private static List<TDAdPlacement> m_DataList = new List<TDAdPlacement>();

    static private void CompleteRowAdd (TDAdPlacement tdData)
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
        
        // Without this clear, a reload would keep the old placements alongside the new ones.
        m_DataList.Clear();

        DataStreamReader dataR = new DataStreamReader(fileData);
        int rowCount = dataR.GetRowCount();
        int[] fieldIndex =
            dataR.GetFieldIndex(TDAdPlacement.GetFieldHeadIndex());
        for (int i = 0; i < rowCount; ++i)
        {
			TDAdPlacement memberInstance = new TDAdPlacement();
            memberInstance.ReadRow(dataR, fieldIndex);
            // Rows are added in file order and are never deduplicated, so two rows with the same
            // placement id both stay.
            OnAddRow(memberInstance);
            memberInstance.Reset();
            CompleteRowAdd(memberInstance);
        }

        Log.i(string.Format("Parse Success TDAdPlacement"));
    }

    private static void OnAddRow(TDAdPlacement memberInstance)
    {
        m_DataList.Add(memberInstance);
    }

    /// <summary>
    /// 获取列表
    /// </summary>
    /// <value>列表</value>
    public static List<TDAdPlacement> dataList
    {
        get{ return m_DataList; }
    }
}
}
