/*
 * Loads the const table of key and value strings and indexes it by enum member. Parse fills a row
 * list and clears the index. InitArrays then matches each member name of an enum to the row with
 * that key, and QueryString reads values through the member's number. The order is Parse, then
 * InitArrays, then queries; until InitArrays runs after a parse, every query returns its default.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
using Ixberex.Util;
using System;

namespace SydaTia.Game
{
    /// <summary>
    /// 常量表：音效、音乐名等常量，Key 是 ConstType 的成员名
    /// </summary>
    public class TDConst
    {
        /// <summary>
        /// 常量名，与 ConstType 的成员名相同
        /// </summary>
        private string m_Key;

        /// <summary>
        /// 常量值
        /// </summary>
        private string m_Value;


        public TDConst ()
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

        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> index = new Dictionary<string, int>(2);

            index.Add ("Key", 1);
            index.Add ("Value", 2);
            return index;
        }
    }

public static class TDConstTable
{
    /// <summary>
    /// InitArrays 建立的索引：下标是枚举成员的值，内容是 Key 为该成员名的行
    /// </summary>
    private static TDConst[] m_EnumRows = new TDConst[0];

    /// <summary>
    /// metaData pairs Parse with the table name "Const".
    /// </summary>
    private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Const");            //不配置表结构了，结构typo太多
    private static List<TDConst> m_DataList = new List<TDConst>();

    static private void CompleteRowAdd (TDConst tdData)
    {
    }

    /// <summary>
    /// 把枚举的每个成员名对应到 Key 相同的行，供 QueryString 按成员取值。表加载（或重新加载）后
    /// 调用；表里没有的成员记一条警告。
    /// </summary>
    public static void InitArrays(Type enumType)
    {
        Array values = Enum.GetValues(enumType);
        int size = 0;
        // The array is sized by the largest member value plus one. Example: members valued 0, 1
        // and 5 give size 6, and slots 2 to 4 stay null.
        foreach (object value in values)
        {
            size = Math.Max(size, Convert.ToInt32(value) + 1);
        }

        m_EnumRows = new TDConst[size];
        foreach (object value in values)
        {
            string name = Enum.GetName(enumType, value);
            // Find returns the first row with the name, so a later row with a duplicate key is
            // never used.
            TDConst data = m_DataList.Find(row => row.key == name);
            if (data == null)
            {
                Log.w(string.Format("Can't find const {0} in TDConst", name));
                continue;
            }
            m_EnumRows[Convert.ToInt32(value)] = data;
        }
    }

    /// <summary>
    /// 按枚举成员取常量值；InitArrays 之前，或表里没有这个成员时，返回 def
    /// </summary>
    public static string QueryString<T>(T key, string def = "") where T : IConvertible
    {
        // The enum member is converted to its number through IConvertible. Example: a member
        // valued 5 reads slot 5, while a number outside the array or an empty slot yields def.
        int index = key.ToInt32(null);
        if (index >= 0 && index < m_EnumRows.Length && m_EnumRows[index] != null)
        {
            return m_EnumRows[index].value;
        }
        return def;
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
        
        m_DataList.Clear();
        // Resetting the index drops rows from the old parse, so InitArrays must be run again after
        // every reload.
        m_EnumRows = new TDConst[0];

        DataStreamReader dataR = new DataStreamReader(fileData);
        int rowCount = dataR.GetRowCount();
        int[] fieldIndex =
            dataR.GetFieldIndex(TDConst.GetFieldHeadIndex());
        for (int i = 0; i < rowCount; ++i)
        {
			TDConst memberInstance = new TDConst();
            memberInstance.ReadRow(dataR, fieldIndex);
            OnAddRow(memberInstance);
            memberInstance.Reset();
            CompleteRowAdd(memberInstance);
        }

        Log.i(string.Format("Parse Success TDConst"));
    }

    private static void OnAddRow(TDConst memberInstance)
    {
        // Rows are kept in file order with no duplicate check; only InitArrays chooses among them.
        m_DataList.Add(memberInstance);
    }
}
}
