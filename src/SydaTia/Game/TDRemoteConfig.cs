using UnityEngine;
using System.Collections.Generic;
using Ixberex;
using Ixberex.Util;
using System;

namespace SydaTia.Game
{
    /// <summary>
    /// 本地远程配置表：取不到远程配置时使用的默认值
    /// </summary>
    public class TDRemoteConfig
    {
        /// <summary>
        /// 编号
        /// </summary>
        private EInt m_Id = (EInt)0;

        /// <summary>
        /// 配置名
        /// </summary>
        private string m_Key;

        /// <summary>
        /// 配置值
        /// </summary>
        private string m_Value;


        public TDRemoteConfig ()
        {
        }

        public void Reset()
        {
        }

        public int id
        {
            get { return (int)m_Id; }
        }

        public string key
        {
            get { return m_Key; }
        }

        public string value
        {
            get { return m_Value; }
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
                        m_Key = dataR.ReadString();
                        break;
                    case 2:
                        m_Value = dataR.ReadString();
                        break;

                }
            }

        }

        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> index = new Dictionary<string, int>(3);

            index.Add ("Id", 0);
            index.Add ("Key", 1);
            index.Add ("Value", 2);
            return index;
        }
    }

public static class TDRemoteConfigTable
{

    private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "RemoteConfig");            //不配置表结构了，结构typo太多
    private static Dictionary<int, TDRemoteConfig> m_DataCache = new Dictionary<int, TDRemoteConfig>();
    private static List<TDRemoteConfig> m_DataList = new List<TDRemoteConfig>();

    static private void CompleteRowAdd (TDRemoteConfig tdData)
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
            dataR.GetFieldIndex(TDRemoteConfig.GetFieldHeadIndex());
        for (int i = 0; i < rowCount; ++i)
        {
			TDRemoteConfig memberInstance = new TDRemoteConfig();
            memberInstance.ReadRow(dataR, fieldIndex);
            OnAddRow(memberInstance);
            memberInstance.Reset();
            CompleteRowAdd(memberInstance);
        }

        Log.i(string.Format("Parse Success TDRemoteConfig"));
    }

    private static void OnAddRow(TDRemoteConfig memberInstance)
    {
		int key = memberInstance.id;
        if(m_DataCache.ContainsKey(key))
        {
            Log.e(string.Format("Invaild,  TDRemoteConfigTable Id already exists {0}", key));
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
    public static List<TDRemoteConfig> dataList
    {
        get{ return m_DataList; }
    }

    /// <summary>
    /// 查找数据
    /// </summary>
    /// <returns>The data.</returns>
    /// <param name="key">键值.</param>
    public static TDRemoteConfig GetData (int key)
    {
        if(m_DataCache.ContainsKey(key))
        {
            return m_DataCache[key];
        }

        Log.w(string.Format("Can't find key {0} in TDRemoteConfig", key));        
        return null;
    }
}
}
