/*
 * Loads the rare shop table and draws one weighted random row for each item tab.
 * TDRareSellingTable.Parse reads each row into a TDRareSelling and appends it to a single list
 * with no id index, so rows that share an id are all kept. GetPrepareItemList groups that list by
 * itemTab and sums the rates within each tab. It then subtracts each row's rate from a roll until
 * the roll drops below zero, and takes that row.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
using Ixberex.Util;

namespace SydaTia.Game
{
    /// <summary>
    /// 稀有商城配置表
    /// </summary>
    public class TDRareSelling
    {
        /// <summary>
        /// 编号
        /// </summary>
        private EInt m_Id = 0;

        /// <summary>
        /// 项目
        /// </summary>
        private string m_ItemTab;

        /// <summary>
        /// 类别
        /// </summary>
        private EInt m_ItemType = 0;

        /// <summary>
        /// 数值
        /// </summary>
        private string m_Value;

        /// <summary>
        /// 概率
        /// </summary>
        private EInt m_Rate = 0;

        public TDRareSelling ()
        {
        }

        public void Reset()
        {
        }

        public int id
        {
            get { return m_Id; }
        }

        public string itemTab
        {
            get { return m_ItemTab; }
        }

        public int itemType
        {
            get { return m_ItemType; }
        }

        public string value
        {
            get { return m_Value; }
        }

        public int rate
        {
            get { return m_Rate; }
        }

        /// <summary>
        /// MoreFieldOnRow gives a column position, or -1 at the end of the row, and filedIndex maps
        /// it to the case number from GetFieldHeadIndex. A column that never appears leaves its
        /// field at 0 or null.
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
                    case 1:
                        m_ItemTab = dataR.ReadString();
                        break;
                    case 2:
                        m_ItemType = dataR.ReadInt();
                        break;
                    case 3:
                        m_Value = dataR.ReadString();
                        break;
                    case 4:
                        m_Rate = dataR.ReadInt();
                        break;

                }
            }

        }

        /// <summary>
        /// Five header names mapped to ReadRow's case numbers. A name and its case must change
        /// together.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> index = new Dictionary<string, int>(5);

            index.Add ("Id", 0);
            index.Add ("ItemTab", 1);
            index.Add ("ItemType", 2);
            index.Add ("Value", 3);
            index.Add ("Rate", 4);
            return index;
        }
    }

    /// <summary>
    /// 稀有商城配置表的缓存：列表保持文件中的顺序
    /// </summary>
    public static class TDRareSellingTable
    {
        private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "RareSelling");
        private static List<TDRareSelling> m_DataList = new List<TDRareSelling>();

        /// <summary>
    /// One row for each item tab (one tab a box, in tab order), picked at random weighted by rate
    /// among the rows of that tab.
    /// </summary>
    public static List<TDRareSelling> GetPrepareItemList()
    {
        // SortedDictionary orders the groups by tab string, so the result follows sorted tab
        // order, not file order. Rows inside a tab keep their file order. A null itemTab cannot be
        // a key, and adding one throws ArgumentNullException.
        SortedDictionary<string, List<TDRareSelling>> tabs = new SortedDictionary<string, List<TDRareSelling>>();
        foreach (TDRareSelling row in m_DataList)
        {
            if (!tabs.ContainsKey(row.itemTab))
            {
                tabs.Add(row.itemTab, new List<TDRareSelling>());
            }
            tabs[row.itemTab].Add(row);
        }

        List<TDRareSelling> result = new List<TDRareSelling>();
        foreach (List<TDRareSelling> rows in tabs.Values)
        {
            int total = 0;
            foreach (TDRareSelling row in rows)
            {
                total += row.rate;
            }
            // With rates 10 and 30 the total is 40. A roll of 25 becomes 15 after the first row
            // and -15 after the second, so the second row is picked. If the roll never goes below
            // zero, for example when every rate in the tab is 0 and the roll is 0, that tab adds
            // no row.
            int roll = RandomHelper.Range(0, total);
            foreach (TDRareSelling row in rows)
            {
                roll -= row.rate;
                if (roll < 0)
                {
                    result.Add(row);
                    break;
                }
            }
        }
        return result;
    }

    public static TDTableMetaData metaData
        {
            get { return m_MetaData; }
        }

        public static void Parse(byte[] fileData)
        {
            // The list is cleared first, so a repeated Parse replaces the rows instead of
            // appending to them.
            m_DataList.Clear();

            DataStreamReader dataR = new DataStreamReader(fileData);
            int rowCount = dataR.GetRowCount();
            int[] fieldIndex = dataR.GetFieldIndex(TDRareSelling.GetFieldHeadIndex());
            for (int i = 0; i < rowCount; ++i)
            {
                TDRareSelling memberInstance = new TDRareSelling();
                memberInstance.ReadRow(dataR, fieldIndex);
                OnAddRow(memberInstance);
                // Reset has an empty body for this table, and no CompleteRowAdd step follows it.
                memberInstance.Reset();
            }

            Log.i(string.Format("Parse Success TDRareSelling"));
        }

        private static void OnAddRow(TDRareSelling memberInstance)
        {
            // Appends every row without checking its id, so m_DataList holds exactly the parsed
            // rows, in file order.
            m_DataList.Add(memberInstance);
        }
    }
}
