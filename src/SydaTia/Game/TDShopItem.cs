/*
 * Loads the shop item table, where each row is an integer id with a value string, and offers typed
 * readers for particular rows. TDShopItemTable.Parse stores each row in a static dictionary keyed
 * by id and keeps the first row of a repeated id. GetData looks rows up and returns null with a
 * warning on a miss. GetFreeAdAddDiamond and GetAdAddGoldTime fetch fixed ids and convert the
 * value string on every call.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
using Ixberex.Util;
using System;

namespace SydaTia.Game
{
    /// <summary>
    /// 船具商店商品数值表
    /// </summary>
    public class TDShopItem
    {
        /// <summary>
        /// 编号
        /// </summary>
        private EInt m_Id = 0;

        /// <summary>
        /// 数值
        /// </summary>
        private string m_Value;


        public TDShopItem ()
        {
        }

        public void Reset()
        {
        }

        public int id
        {
            get { return m_Id; }
        }

        public string value
        {
            get { return m_Value; }
        }

        /// <summary>
        /// Only field numbers 0 and 2 are read; a column mapped to any other number changes nothing
        /// on this row.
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
                        m_Value = dataR.ReadString();
                        break;

                }
            }

        }

        /// <summary>
        /// Numbers 0 and 2 must equal the case labels in ReadRow; the two entries match the
        /// dictionary capacity.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> index = new Dictionary<string, int>(2);

            index.Add ("Id", 0);
            index.Add ("Value", 2);
            return index;
        }
    }

public static class TDShopItemTable
{

    private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "ShopItem");            //不配置表结构了，结构typo太多
    private static Dictionary<int, TDShopItem> m_DataCache = new Dictionary<int, TDShopItem>();

    static private void CompleteRowAdd (TDShopItem tdData)
    {
    }

    /// <summary>
    /// 看广告免费领取的钻石范围（1001 行）：[0] 最小，[1] 最大（不含）
    /// </summary>
    public static int[] GetFreeAdAddDiamond()
    {
        TDShopItem data = GetData(1001);
        // When row 1001 is missing, the result is a zeroed two-element array, so indexing [0] and
        // [1] still works. Otherwise the length is whatever Helper.String2IntArray returns for the
        // value text, so a short entry can give fewer than two elements.
        return data == null ? new int[2] : Helper.String2IntArray(data.value);
    }

    /// <summary>
    /// 看广告领取的金币相当于多少秒的收益（1002 行）
    /// </summary>
    public static int GetAdAddGoldTime()
    {
        TDShopItem data = GetData(1002);
        // int.Parse needs whole-number text within int range. A missing row gives 0, while other
        // text throws.
        return data == null ? 0 : int.Parse(data.value);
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
        
        // Cleared so that parsing again replaces the rows instead of adding to them.
        m_DataCache.Clear();

        DataStreamReader dataR = new DataStreamReader(fileData);
        int rowCount = dataR.GetRowCount();
        int[] fieldIndex =
            dataR.GetFieldIndex(TDShopItem.GetFieldHeadIndex());
        for (int i = 0; i < rowCount; ++i)
        {
			TDShopItem memberInstance = new TDShopItem();
            memberInstance.ReadRow(dataR, fieldIndex);
            OnAddRow(memberInstance);
            memberInstance.Reset();
            CompleteRowAdd(memberInstance);
        }

        Log.i(string.Format("Parse Success TDShopItem"));
    }

    private static void OnAddRow(TDShopItem memberInstance)
    {
		int key = memberInstance.id;
        if(m_DataCache.ContainsKey(key))
        {
            Log.e(string.Format("Invaild,  TDShopItemTable Id already exists {0}", key));
            return;
        }
        // Reached only for an id not seen before in this parse, so the first row with an id is the
        // one GetData returns.
        m_DataCache.Add(key, memberInstance);
    }

    /// <summary>
    /// 查找数据
    /// </summary>
    /// <returns>The data.</returns>
    /// <param name="key">键值.</param>
    public static TDShopItem GetData (int key)
    {
        if(m_DataCache.ContainsKey(key))
        {
            return m_DataCache[key];
        }

        Log.w(string.Format("Can't find key {0} in TDShopItem", key));        
        return null;
    }
}
}
