/*
 * Holds the rows of the app config table as plain key and value strings. Parse turns the binary
 * data into a list exposed by dataList, and the metadata ties Parse to the table name "AppConfig".
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
using Ixberex.Util;
using System;

namespace SydaTia.Game
{
    /// <summary>
    /// 应用配置表
    /// </summary>
    public class TDAppConfig
    {
        /// <summary>
        /// 配置名
        /// </summary>
        private string m_Key;

        /// <summary>
        /// 配置值
        /// </summary>
        private string m_Value;


        public TDAppConfig ()
        {
        }

        public void Reset()
        {
        }

        public string key
        {
            get { return m_Key; }
        }

        public string value
        {
            get { return m_Value; }
        }

        /// <summary>
        /// Loops until MoreFieldOnRow reports -1. filedIndex translates each column position to 1
        /// for Key or 2 for Value, and any other column falls through the switch. A row that lacks
        /// a column leaves that string null.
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
                        m_Key = dataR.ReadString();
                        break;
                    case 2:
                        m_Value = dataR.ReadString();
                        break;

                }
            }

        }

        /// <summary>
        /// The numbers must stay in step with ReadRow's cases.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> index = new Dictionary<string, int>(2);

            index.Add ("Key", 1);
            index.Add ("Value", 2);
            return index;
        }
    }

public static class TDAppConfigTable
{

    private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "AppConfig");            //不配置表结构了，结构typo太多
    private static List<TDAppConfig> m_DataList = new List<TDAppConfig>();

    static private void CompleteRowAdd (TDAppConfig tdData)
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
        
        // A reload starts from an empty list.
        m_DataList.Clear();

        DataStreamReader dataR = new DataStreamReader(fileData);
        int rowCount = dataR.GetRowCount();
        int[] fieldIndex =
            dataR.GetFieldIndex(TDAppConfig.GetFieldHeadIndex());
        for (int i = 0; i < rowCount; ++i)
        {
			TDAppConfig memberInstance = new TDAppConfig();
            memberInstance.ReadRow(dataR, fieldIndex);
            // Rows keep file order, and duplicate keys are not rejected.
            OnAddRow(memberInstance);
            memberInstance.Reset();
            CompleteRowAdd(memberInstance);
        }

        Log.i(string.Format("Parse Success TDAppConfig"));
    }

    private static void OnAddRow(TDAppConfig memberInstance)
    {
        m_DataList.Add(memberInstance);
    }

    /// <summary>
    /// 获取列表
    /// </summary>
    /// <value>列表</value>
    public static List<TDAppConfig> dataList
    {
        // The returned list is the one Parse fills, so its contents change whenever the table is
        // parsed again.
        get{ return m_DataList; }
    }
}
}
