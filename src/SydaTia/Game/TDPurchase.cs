/*
 * Loads the purchase table, one row per product with its id, type, price text and diamond count.
 * TDPurchaseTable.Parse builds a TDPurchase for each row through ReadRow and appends it to a
 * shared static list in file order. There is no key lookup, so callers search the list themselves,
 * and rows with the same product id are all kept. Price stays a string and is never parsed here.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
using Ixberex.Util;
using System;

namespace SydaTia.Game
{
    /// <summary>
    /// 充值表：钻石包和会员订阅的商品
    /// </summary>
    public class TDPurchase
    {
        /// <summary>
        /// 商品编号
        /// </summary>
        private string m_ProductID;

        /// <summary>
        /// 商品类型：inapp 一次性购买，subs 订阅
        /// </summary>
        private string m_ProductType;

        /// <summary>
        /// 显示价格（美元）
        /// </summary>
        private string m_Price;

        /// <summary>
        /// 获得的钻石数
        /// </summary>
        private EInt m_Diamond = (EInt)0;


        public TDPurchase ()
        {
        }

        public void Reset()
        {
        }

        public string productID
        {
            get { return m_ProductID; }
        }

        public string productType
        {
            get { return m_ProductType; }
        }

        public string price
        {
            get { return m_Price; }
        }

        /// <summary>
        /// m_Diamond goes through an explicit cast to int here. ReadRow assigns an int straight
        /// into it.
        /// </summary>
        public int diamond
        {
            get { return (int)m_Diamond; }
        }

        /// <summary>
        /// Reads until MoreFieldOnRow gives -1. Each column's field number comes from filedIndex,
        /// which GetFieldIndex builds from GetFieldHeadIndex. A missing Diamond column leaves the
        /// count at 0, and missing text columns leave null.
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
                        m_ProductID = dataR.ReadString();
                        break;
                    case 2:
                        m_ProductType = dataR.ReadString();
                        break;
                    case 3:
                        m_Price = dataR.ReadString();
                        break;
                    case 4:
                        m_Diamond = dataR.ReadInt();
                        break;

                }
            }

        }

        /// <summary>
        /// Field numbers start at 1 and must equal the case labels in ReadRow. Changing a header
        /// name here changes which file column feeds that field.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> index = new Dictionary<string, int>(4);

            index.Add ("ProductID", 1);
            index.Add ("ProductType", 2);
            index.Add ("Price", 3);
            index.Add ("Diamond", 4);
            return index;
        }
    }

public static class TDPurchaseTable
{

    private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Purchase");            //不配置表结构了，结构typo太多
    private static List<TDPurchase> m_DataList = new List<TDPurchase>();

    static private void CompleteRowAdd (TDPurchase tdData)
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
        
        // Cleared first, so parsing again replaces the product list instead of adding to it.
        m_DataList.Clear();

        DataStreamReader dataR = new DataStreamReader(fileData);
        int rowCount = dataR.GetRowCount();
        int[] fieldIndex =
            dataR.GetFieldIndex(TDPurchase.GetFieldHeadIndex());
        for (int i = 0; i < rowCount; ++i)
        {
			TDPurchase memberInstance = new TDPurchase();
            memberInstance.ReadRow(dataR, fieldIndex);
            OnAddRow(memberInstance);
            memberInstance.Reset();
            CompleteRowAdd(memberInstance);
        }

        Log.i(string.Format("Parse Success TDPurchase"));
    }

    private static void OnAddRow(TDPurchase memberInstance)
    {
        m_DataList.Add(memberInstance);
    }

    /// <summary>
    /// 获取列表
    /// </summary>
    /// <value>列表</value>
    public static List<TDPurchase> dataList
    {
        // Same list object that Parse clears and refills.
        get{ return m_DataList; }
    }
}
}
