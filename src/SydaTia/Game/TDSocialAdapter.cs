/*
 * Loads the SocialAdapter table into a plain list of per-platform ad ids.
 * TDSocialAdapterTable.Parse walks every row, TDSocialAdapter.ReadRow fills the three string
 * fields from the columns that GetFieldHeadIndex names, and each row is appended in file order.
 * Rows have no key, so rows with the same platform are all kept. dataList is the only way to read
 * them, and the same list object is kept across reloads.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
using Ixberex.Util;
using System;

namespace SydaTia.Game
{
    /// <summary>
    /// 广告ID适配表：各平台广告适配器用的应用和广告单元编号（只放测试值）
    /// </summary>
    public class TDSocialAdapter
    {
        /// <summary>
        /// 平台
        /// </summary>
        private string m_Platform;

        /// <summary>
        /// 应用编号
        /// </summary>
        private string m_AppId;

        /// <summary>
        /// 广告单元编号
        /// </summary>
        private string m_UnitId;


        public TDSocialAdapter ()
        {
        }

        public void Reset()
        {
        }

        public string platform
        {
            get { return m_Platform; }
        }

        public string appId
        {
            get { return m_AppId; }
        }

        public string unitId
        {
            get { return m_UnitId; }
        }

        /// <summary>
        /// MoreFieldOnRow gives the position of the next column in the current row, or -1 at the
        /// end of the row. filedIndex turns that position into the number GetFieldHeadIndex gave
        /// the column's header, and a number with no case here stores nothing.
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
                        m_Platform = dataR.ReadString();
                        break;
                    case 3:
                        m_AppId = dataR.ReadString();
                        break;
                    case 4:
                        m_UnitId = dataR.ReadString();
                        break;

                }
            }

        }

        /// <summary>
        /// The numbers 1, 3 and 4 only have to match the cases in ReadRow. Parse hands this
        /// dictionary to GetFieldIndex to build the position map.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> index = new Dictionary<string, int>(3);

            index.Add ("Platform", 1);
            index.Add ("AppId", 3);
            index.Add ("UnitId", 4);
            return index;
        }
    }

public static class TDSocialAdapterTable
{

    private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "SocialAdapter");            //不配置表结构了，结构typo太多
    private static List<TDSocialAdapter> m_DataList = new List<TDSocialAdapter>();

    static private void CompleteRowAdd (TDSocialAdapter tdData)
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
        
        // Clearing first makes a second Parse replace the rows instead of adding to them. Callers
        // that hold dataList see the new rows, because the list object itself is kept.
        m_DataList.Clear();

        DataStreamReader dataR = new DataStreamReader(fileData);
        int rowCount = dataR.GetRowCount();
        int[] fieldIndex =
            dataR.GetFieldIndex(TDSocialAdapter.GetFieldHeadIndex());
        for (int i = 0; i < rowCount; ++i)
        {
			TDSocialAdapter memberInstance = new TDSocialAdapter();
            memberInstance.ReadRow(dataR, fieldIndex);
            OnAddRow(memberInstance);
            memberInstance.Reset();
            CompleteRowAdd(memberInstance);
        }

        Log.i(string.Format("Parse Success TDSocialAdapter"));
    }

    private static void OnAddRow(TDSocialAdapter memberInstance)
    {
        m_DataList.Add(memberInstance);
    }

    /// <summary>
    /// 获取列表
    /// </summary>
    /// <value>列表</value>
    public static List<TDSocialAdapter> dataList
    {
        get{ return m_DataList; }
    }
}
}
