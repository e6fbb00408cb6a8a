/*
 * Holds the English language table. Parse reads the table bytes row by row into TDLanguage rows,
 * kept in a static cache keyed by Id, and Get looks up text by key. GetFieldHeadIndex maps column
 * headers to field numbers, the reader turns that into a per-column map, and ReadRow uses the map
 * to set Id and Text. The metadata pairs the table name with Parse so a table loader can feed it
 * the file.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
using Ixberex.Util;
using System;

namespace Ixberex
{
    /// <summary>
    /// 语言表（英文）：文本键对应的显示文本
    /// </summary>
    public class TDLanguage
    {
        /// <summary>
        /// 文本键
        /// </summary>
        private string m_Id;

        /// <summary>
        /// 显示文本，{0} 处填入调用方给的数值
        /// </summary>
        private string m_Text;


        public TDLanguage ()
        {
        }

        public void Reset()
        {
        }

        public string id
        {
            get { return m_Id; }
        }

        public string text
        {
            get { return m_Text; }
        }

        /// <summary>
        /// Reads fields until MoreFieldOnRow returns -1. filedIndex maps each column the reader
        /// reports to 0 for Id or 1 for Text; any other number sets nothing.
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
                        m_Id = dataR.ReadString();
                        break;
                    case 1:
                        m_Text = dataR.ReadString();
                        break;

                }
            }

        }

        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            // Header names must match the table's headers exactly, and the numbers must match the
            // cases in ReadRow.
            Dictionary<string, int> index = new Dictionary<string, int>(2);

            index.Add ("Id", 0);
            index.Add ("Text", 1);
            return index;
        }
    }

public static class TDLanguageTable
{

    private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Language_en");            //不配置表结构了，结构typo太多
    private static Dictionary<string, TDLanguage> m_DataCache = new Dictionary<string, TDLanguage>();

    static private void CompleteRowAdd (TDLanguage tdData)
    {
    }

    /// <summary>
    /// 英文语言表的元数据（目前只有英文）
    /// </summary>
    public static TDTableMetaData GetLanguageMetaData()
    {
        return m_MetaData;
    }

    /// <summary>
    /// 取文本键对应的文本；没有这个键时记一条警告并返回键本身
    /// </summary>
    public static string Get(string key)
    {
        TDLanguage data;
        // A null key is not looked up, because Dictionary throws on null; it gets the warning and
        // comes back as null. A missing key comes back as itself, e.g. "BTN_OK" with no such row
        // gives "BTN_OK", so the key shows on screen.
        if (key != null && m_DataCache.TryGetValue(key, out data))
        {
            return data.text;
        }

        Log.w(string.Format("Can't find language key {0}", key));
        return key;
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
        
        // Clearing first makes a second Parse replace the table rather than merge into it.
        m_DataCache.Clear();

        DataStreamReader dataR = new DataStreamReader(fileData);
        int rowCount = dataR.GetRowCount();
        int[] fieldIndex =
            dataR.GetFieldIndex(TDLanguage.GetFieldHeadIndex());
        for (int i = 0; i < rowCount; ++i)
        {
			TDLanguage memberInstance = new TDLanguage();
            memberInstance.ReadRow(dataR, fieldIndex);
            OnAddRow(memberInstance);
            // This runs after the row is cached, so anything Reset changed would change the stored
            // row.
            memberInstance.Reset();
            CompleteRowAdd(memberInstance);
        }

        Log.i(string.Format("Parse Success TDLanguage"));
    }

    private static void OnAddRow(TDLanguage memberInstance)
    {
		string key = memberInstance.id;
        // The first row of an Id wins; later duplicates are logged and dropped. A row without an
        // Id leaves the key null, and ContainsKey throws on a null key.
        if(m_DataCache.ContainsKey(key))
        {
            Log.e(string.Format("Invaild,  TDLanguageTable Id already exists {0}", key));
            return;
        }
        m_DataCache.Add(key, memberInstance);
    }
}
}
