using UnityEngine;
using System.Collections.Generic;
using Ixberex;
using Ixberex.Util;
using System;

namespace SydaTia.Game
{
    /// <summary>
    /// 主题配置表
    /// </summary>
    public class TDUIStyle
    {
        /// <summary>
        /// 编号
        /// </summary>
        private EInt m_Id = (EInt)0;

        /// <summary>
        /// 主题名
        /// </summary>
        private string m_Name;

        /// <summary>
        /// 背景颜色（十六进制）
        /// </summary>
        private string m_BgColor;

        /// <summary>
        /// 文字颜色（十六进制）
        /// </summary>
        private string m_TextColor;


        public TDUIStyle ()
        {
        }

        public void Reset()
        {
        }

        public int id
        {
            get { return (int)m_Id; }
        }

        public string name
        {
            get { return m_Name; }
        }

        public string bgColor
        {
            get { return m_BgColor; }
        }

        public string textColor
        {
            get { return m_TextColor; }
        }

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
                        m_Name = dataR.ReadString();
                        break;
                    case 2:
                        m_BgColor = dataR.ReadString();
                        break;
                    case 3:
                        m_TextColor = dataR.ReadString();
                        break;

                }
            }

        }

        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> index = new Dictionary<string, int>(4);

            index.Add ("Id", 0);
            index.Add ("Name", 1);
            index.Add ("BgColor", 2);
            index.Add ("TextColor", 3);
            return index;
        }
    }

public static class TDUIStyleTable
{

    private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "UIStyle");            //不配置表结构了，结构typo太多
    private static Dictionary<int, TDUIStyle> m_DataCache = new Dictionary<int, TDUIStyle>();
    private static List<TDUIStyle> m_DataList = new List<TDUIStyle>();

    static private void CompleteRowAdd (TDUIStyle tdData)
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
        
        m_DataCache.Clear();
        m_DataList.Clear();

        DataStreamReader dataR = new DataStreamReader(fileData);
        int rowCount = dataR.GetRowCount();
        int[] fieldIndex =
            dataR.GetFieldIndex(TDUIStyle.GetFieldHeadIndex());
        for (int i = 0; i < rowCount; ++i)
        {
			TDUIStyle memberInstance = new TDUIStyle();
            memberInstance.ReadRow(dataR, fieldIndex);
            OnAddRow(memberInstance);
            memberInstance.Reset();
            CompleteRowAdd(memberInstance);
        }

        Log.i(string.Format("Parse Success TDUIStyle"));
    }

    private static void OnAddRow(TDUIStyle memberInstance)
    {
		int key = memberInstance.id;
        if(m_DataCache.ContainsKey(key))
        {
            Log.e(string.Format("Invaild,  TDUIStyleTable Id already exists {0}", key));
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
    public static List<TDUIStyle> dataList
    {
        get{ return m_DataList; }
    }

    /// <summary>
    /// 查找数据
    /// </summary>
    /// <returns>The data.</returns>
    /// <param name="key">键值.</param>
    public static TDUIStyle GetData (int key)
    {
        if(m_DataCache.ContainsKey(key))
        {
            return m_DataCache[key];
        }

        Log.w(string.Format("Can't find key {0} in TDUIStyle", key));        
        return null;
    }
}
}
