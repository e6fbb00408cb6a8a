/*
 * Loads the guide table from a data blob into a shared static list of TDGuide rows, each holding
 * an id and two trigger strings. TDGuideTable.Parse gets the row count and the column mapping from
 * the reader once, then for each row builds a TDGuide, lets ReadRow fill it and appends it. Rows
 * stay in file order, and rows with the same id are all kept because no key is checked. The list
 * is empty until Parse runs.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
using Ixberex.Util;
using System;

namespace SydaTia.Game
{
    /// <summary>
    /// 引导基础表
    /// </summary>
    public class TDGuide
    {
        /// <summary>
        /// 引导编号
        /// </summary>
        private EInt m_Id = 0;

        /// <summary>
        /// 开始这个引导的触发器：类名，以 ; 分隔，参数以 : 接在类名后
        /// </summary>
        private string m_Trigger;

        /// <summary>
        /// 跳过这个引导的触发器（已就绪时直接记为完成），写法同上
        /// </summary>
        private string m_Skip;


        public TDGuide ()
        {
        }

        public void Reset()
        {
        }

        public int id
        {
            get { return m_Id; }
        }

        public string trigger
        {
            get { return m_Trigger; }
        }

        public string skip
        {
            get { return m_Skip; }
        }

        /// <summary>
        /// Reads one row column by column until MoreFieldOnRow returns -1. filedIndex turns the
        /// reader's column position into the field number from GetFieldHeadIndex. A column absent
        /// from the file leaves its field at the default, 0 or null.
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
                        m_Id = dataR.ReadInt();
                        break;
                    case 2:
                        m_Trigger = dataR.ReadString();
                        break;
                    case 3:
                        m_Skip = dataR.ReadString();
                        break;

                }
            }

        }

        /// <summary>
        /// These are field numbers, not column positions, and they must stay equal to the case
        /// labels in ReadRow. Number 1 is not used, so a new column needs the same new number in
        /// both places.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> index = new Dictionary<string, int>(3);

            index.Add ("Id", 0);
            index.Add ("Trigger", 2);
            index.Add ("Skip", 3);
            return index;
        }
    }

public static class TDGuideTable
{

    private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Guide");            //不配置表结构了，结构typo太多
    private static List<TDGuide> m_DataList = new List<TDGuide>();

    static private void CompleteRowAdd (TDGuide tdData)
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
        
        // Clearing first makes a second Parse replace the rows instead of adding to them.
        m_DataList.Clear();

        DataStreamReader dataR = new DataStreamReader(fileData);
        int rowCount = dataR.GetRowCount();
        int[] fieldIndex =
            dataR.GetFieldIndex(TDGuide.GetFieldHeadIndex());
        for (int i = 0; i < rowCount; ++i)
        {
			TDGuide memberInstance = new TDGuide();
            memberInstance.ReadRow(dataR, fieldIndex);
            OnAddRow(memberInstance);
            memberInstance.Reset();
            CompleteRowAdd(memberInstance);
        }

        Log.i(string.Format("Parse Success TDGuide"));
    }

    private static void OnAddRow(TDGuide memberInstance)
    {
        m_DataList.Add(memberInstance);
    }

    /// <summary>
    /// 获取列表
    /// </summary>
    /// <value>列表</value>
    public static List<TDGuide> dataList
    {
        get{ return m_DataList; }
    }
}
}
