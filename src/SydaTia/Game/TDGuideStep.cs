/*
 * Loads the guide step table, where each row ties a guide id to the trigger, text key and optional
 * panel of one step. TDGuideStepTable.Parse reads the row count and column mapping once, then
 * builds one TDGuideStep per row through ReadRow and appends it to a shared static list. Nothing
 * is keyed, so every step with the same guideID stays in the list, in the order the file gives
 * them.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
using Ixberex.Util;
using System;

namespace SydaTia.Game
{
    /// <summary>
    /// 引导步骤表
    /// </summary>
    public class TDGuideStep
    {
        /// <summary>
        /// 所属引导编号
        /// </summary>
        private EInt m_GuideID = 0;

        /// <summary>
        /// 显示这一步的触发器，写法同引导表
        /// </summary>
        private string m_Trigger;

        /// <summary>
        /// 引导文字的语言键
        /// </summary>
        private string m_Words;

        /// <summary>
        /// 点击后打开的面板（UIID 名），参数为解锁提示所在的码头；可为空
        /// </summary>
        private string m_Panel;


        public TDGuideStep ()
        {
        }

        public void Reset()
        {
        }

        public int guideID
        {
            get { return m_GuideID; }
        }

        public string trigger
        {
            get { return m_Trigger; }
        }

        public string words
        {
            get { return m_Words; }
        }

        public string panel
        {
            get { return m_Panel; }
        }

        /// <summary>
        /// Loops until MoreFieldOnRow returns -1 and switches on filedIndex[index]. That value is
        /// the field number GetFieldIndex matched to this column from GetFieldHeadIndex. A column
        /// missing from the file leaves guideID at 0 and the strings at null.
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
                        m_GuideID = dataR.ReadInt();
                        break;
                    case 2:
                        m_Trigger = dataR.ReadString();
                        break;
                    case 3:
                        m_Words = dataR.ReadString();
                        break;
                    case 4:
                        m_Panel = dataR.ReadString();
                        break;

                }
            }

        }

        /// <summary>
        /// Field numbers start at 1 here and must match the case labels in ReadRow. The dictionary
        /// capacity of 4 equals the number of entries.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> index = new Dictionary<string, int>(4);

            index.Add ("GuideID", 1);
            index.Add ("Trigger", 2);
            index.Add ("Words", 3);
            index.Add ("Panel", 4);
            return index;
        }
    }

public static class TDGuideStepTable
{

    private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "GuideStep");            //不配置表结构了，结构typo太多
    private static List<TDGuideStep> m_DataList = new List<TDGuideStep>();

    static private void CompleteRowAdd (TDGuideStep tdData)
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
        
        // Emptied before reading, so parsing again yields only the new file's rows.
        m_DataList.Clear();

        DataStreamReader dataR = new DataStreamReader(fileData);
        int rowCount = dataR.GetRowCount();
        int[] fieldIndex =
            dataR.GetFieldIndex(TDGuideStep.GetFieldHeadIndex());
        for (int i = 0; i < rowCount; ++i)
        {
			TDGuideStep memberInstance = new TDGuideStep();
            memberInstance.ReadRow(dataR, fieldIndex);
            OnAddRow(memberInstance);
            memberInstance.Reset();
            CompleteRowAdd(memberInstance);
        }

        Log.i(string.Format("Parse Success TDGuideStep"));
    }

    private static void OnAddRow(TDGuideStep memberInstance)
    {
        m_DataList.Add(memberInstance);
    }

    /// <summary>
    /// 获取列表
    /// </summary>
    /// <value>列表</value>
    public static List<TDGuideStep> dataList
    {
        // Returns the same list object that Parse clears and refills, so a reference kept across a
        // reparse sees the new rows.
        get{ return m_DataList; }
    }
}
}
