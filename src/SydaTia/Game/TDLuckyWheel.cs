/*
 * Loads the lucky wheel table and turns a random roll into a wheel entry by weight.
 * TDLuckyWheelTable.Parse reads each row into a TDLuckyWheel and stores it by id and in file
 * order. It then calls the row's Reset, which splits its value string into integers, and
 * CompleteRowAdd, which extends the running rate total kept in rates. CalcReward walks those
 * running totals to map a roll to a wheel id, while GetRewardValue and GetRewardProperty read the
 * split integers. All of this lives in static collections that each Parse rebuilds.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
using Ixberex.Util;
using System;

namespace SydaTia.Game
{
    /// <summary>
    /// 幸运转盘表
    /// </summary>
    public class TDLuckyWheel
    {
        /// <summary>
        /// 编号
        /// </summary>
        private EInt m_Id = 0;
		/// <summary>
		/// Integers parsed from the Value column by Reset. The field is null until Reset runs, so
		/// the two reward getters throw NullReferenceException on a row that has not been through
		/// Parse.
		/// </summary>
		private int[] m_Values;
		/// <summary>
		/// 轮盘项目
		/// </summary>
		private string m_ItemTab;
		/// <summary>
		/// 轮盘类型
		/// </summary>
		private EInt m_Type = 0;
		/// <summary>
		/// 值
		/// </summary>
		private string m_Value;
		/// <summary>
		/// 概率未考虑兑换汇率
		/// </summary>
		private EInt m_Rate = 0;
		/// <summary>
		/// 图标资源
		/// </summary>
		private string m_Assetpath;


        public TDLuckyWheel ()
        {
        }

        public void Reset()
        {
			// Reads through the value property, so it must run after ReadRow has filled m_Value;
			// Parse calls the two in that order.
			m_Values = Helper.String2IntArray (value);
        }

		/// <summary>
		/// 获取奖励值
		/// </summary>
		public int GetRewardValue()
		{
			// Returns the first integer from Value, or 0 with a warning when Value gave no
			// integers. For example, a row whose values are [500, 2] returns 500 here and 2 from
			// GetRewardProperty.
			if (m_Values.Length > 0) 
			{
				return m_Values [0];
			} 
			else 
			{
				Log.w ("----error reward data----");
				return 0;
			}

		}
		public int GetRewardProperty()
		{
			// Needs at least two integers; with fewer it logs a warning and returns 0.
			if (m_Values.Length > 1) 
			{
				return m_Values [1];
			} 
			else 
			{
				Log.w ("-----------error reward property data------------");
				return 0;
			}
		}





        public int id
        {
            get { return m_Id; }
        }

		public string itemTab
		{
			get{ return m_ItemTab; }
		}

		public int type
		{
			get{ return m_Type; }
		}

		public string value
		{
			get{ return m_Value; }
		}

		public int rate
		{
			get{ return m_Rate; }
		}

		public string assetpath
		{
			get{ return m_Assetpath; }
		}

        /// <summary>
        /// Uses the same column-map loop as the other tables. MoreFieldOnRow gives a column
        /// position, or -1 at the end of the row, and filedIndex turns that position into the case
        /// number from GetFieldHeadIndex.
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
						m_Type = dataR.ReadInt();
                        break;
                    case 3:
						m_Value = dataR.ReadString();
                        break;
                    case 4:
						m_Rate = dataR.ReadInt();
                        break;
                    case 5:
						m_Assetpath = dataR.ReadString();
                        break;

                }
            }

        }

        /// <summary>
        /// Header names mapped to ReadRow's case numbers. Both places must change together.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> index = new Dictionary<string, int>(6);

            index.Add ("Id", 0);
			index.Add ("ItemTab", 1);
			index.Add ("Type", 2);
			index.Add ("Value", 3);
			index.Add ("Rate", 4);
			index.Add ("Assetpath", 5);
            return index;
        }
    }

public static class TDLuckyWheelTable
{
	/// <summary>
	/// Running sum of rate in row order, so entry i is the total weight of rows 0 to i. Each Parse
	/// starts it again.
	/// </summary>
	private static List<int> rates = new List<int>();

    private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "LuckyWheel");            //不配置表结构了，结构typo太多
    private static Dictionary<int, TDLuckyWheel> m_DataCache = new Dictionary<int, TDLuckyWheel>();
    private static List<TDLuckyWheel> m_DataList = new List<TDLuckyWheel>();

    static private void CompleteRowAdd (TDLuckyWheel tdData)
    {
		// Appends the previous running total plus this row's rate. With rates 10, 30 and 60 the
		// list becomes 10, 40 and 100, and its last entry is the total weight. This depends on
		// rows arriving in file order and on rates having been cleared at the start of Parse.
		if (rates.Count == 0) 
		{
			rates.Add (tdData.rate);
		} 
		else
		{
			rates.Add (rates [rates.Count - 1] + tdData.rate);
		}
    }

	/// <summary>
	/// Maps a roll to a row by cumulative weight and returns position plus 1001, so wheel ids
	/// must run 1001, 1002, ... in row order. For example, rates 10, 30, 60 give: roll 5 returns
	/// 1001, roll 10 returns 1002, and roll 45 returns 1003. A roll outside 0 to the total also
	/// returns 1001.
	/// </summary>
	public static int CalcReward(int roll)
	{
		Log.w ("======random num======" + roll);
		// Row i owns the rolls from rates[i-1] up to, but not including, rates[i]. Row 0 has no
		// lower bound. The loop bound is count, taken from the id dictionary.
		for (int i = 0; i < count; ++i) 
		{
			if (i == 0) 
			{
				if (roll < rates [i])
				{
					return i+1001;
				}
			}
			else if (roll >= rates [i-1] && roll < rates [i])
			{
				return i+1001;
			}
			
		}
		return 1001;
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
        
        m_DataCache.Clear();
        m_DataList.Clear();
        // rates is cleared together with the other two collections, so CompleteRowAdd restarts the
        // running total from the first row of the new data.
        rates.Clear();

        DataStreamReader dataR = new DataStreamReader(fileData);
        int rowCount = dataR.GetRowCount();
        int[] fieldIndex =
            dataR.GetFieldIndex(TDLuckyWheel.GetFieldHeadIndex());
        for (int i = 0; i < rowCount; ++i)
        {
			TDLuckyWheel memberInstance = new TDLuckyWheel();
            memberInstance.ReadRow(dataR, fieldIndex);
            OnAddRow(memberInstance);
            // Reset and then CompleteRowAdd run after OnAddRow. By the time Parse returns, every
            // stored row has m_Values filled and its rate included in rates.
            memberInstance.Reset();
            CompleteRowAdd(memberInstance);
        }

        Log.i(string.Format("Parse Success TDLuckyWheel"));
    }

    private static void OnAddRow(TDLuckyWheel memberInstance)
    {
		// Rows are keyed by id. A repeated id is logged, and the later row is left out of the
		// dictionary and the list, so the first row with that id is kept.
		int key = memberInstance.id;
        if(m_DataCache.ContainsKey(key))
        {
            Log.e(string.Format("Invaild,  TDLuckyWheelTable Id already exists {0}", key));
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
    public static List<TDLuckyWheel> dataList
    {
        // Returns the live list that Parse clears and refills, not a copy.
        get{ return m_DataList; }
    }

    /// <summary>
    /// 查找数据
    /// </summary>
    /// <returns>The data.</returns>
    /// <param name="key">键值.</param>
    public static TDLuckyWheel GetData (int key)
    {
        if(m_DataCache.ContainsKey(key))
        {
            return m_DataCache[key];
        }

        // An unknown key logs a warning and returns null.
        Log.w(string.Format("Can't find key {0} in TDLuckyWheel", key));        
        return null;
    }
}
}
