/*
 * Loads the Talent table and turns each row's bar-separated columns into per-level arrays. Parse
 * reads every row through ReadRow and keys it by Id in a cache and a list, where the first row
 * wins on a duplicate Id; Reset then splits the cost, effect and offline strings. Lookups go
 * through GetData by Id, or through GetTalentData by TalentData.TalentType. GetTalentData reads an
 * index that only Init fills and that Parse empties, so Init must follow every Parse.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
using Ixberex.Util;
using System;

namespace SydaTia.Game
{
    /// <summary>
    /// 天赋数值表：天赋ID即 TalentData.TalentType 的值
    /// </summary>
    public class TDTalent
    {
        /// <summary>
        /// 天赋ID
        /// </summary>
        private EInt m_Id = 0;

        /// <summary>
        /// 最大等级
        /// </summary>
        private EInt m_TalentMaxLv = 0;

        /// <summary>
        /// 每级升级花费的TP，| 分隔
        /// </summary>
        private string m_TalentCost;

        /// <summary>
        /// 每级的效果值，| 分隔
        /// </summary>
        private string m_TalentEffect;

        /// <summary>
        /// 每级的离线收益加成，| 分隔（只对离线收益天赋有效，其余为 0）
        /// </summary>
        private string m_NormalOfflineEffect;

        /// <summary>
        /// Reset 里由上面三列拆出的数组，下标是等级 - 1
        /// </summary>
        private int[] m_TalentCostArray;
        private float[] m_TalentEffectArray;
        private float[] m_NormalOfflineEffectArray;


        public TDTalent ()
        {
        }

        /// <summary>
        /// Runs in Parse after OnAddRow, so every row is split once, even a row that was dropped as
        /// a duplicate; for example a TalentEffect of "0.1|0.2|0.5" becomes {0.1, 0.2, 0.5}.
        /// </summary>
        public void Reset()
        {
            m_TalentCostArray = Helper.String2IntArray(m_TalentCost);
            m_TalentEffectArray = String2FloatArray(m_TalentEffect);
            m_NormalOfflineEffectArray = String2FloatArray(m_NormalOfflineEffect);
        }

        public int id
        {
            get { return m_Id; }
        }

        public int talentMaxLv
        {
            get { return m_TalentMaxLv; }
        }

        public int[] talentCost
        {
            get { return m_TalentCostArray; }
        }

        public float[] talentEffect
        {
            get { return m_TalentEffectArray; }
        }

        public float[] normalOfflineEffect
        {
            get { return m_NormalOfflineEffectArray; }
        }

        /// <summary>
        /// 按 | 拆成小数数组，空串得到空数组
        /// </summary>
        private static float[] String2FloatArray(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return new float[0];
            }
            string[] parts = str.Split('|');
            float[] result = new float[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                result[i] = float.Parse(parts[i].Trim(), System.Globalization.CultureInfo.InvariantCulture);
            }
            return result;
        }

        public void ReadRow(DataStreamReader dataR, int[] filedIndex)
        {
            int index = 0;

            while (true)
            {
                index = dataR.MoreFieldOnRow();

                if (index == -1)
                    break;

                // The id and max level are read as ints and the three bar lists as strings. The
                // strings stay unsplit here because Reset splits them after the whole row is read.
                switch (filedIndex[index])
                {
                    case 0:
                        m_Id = dataR.ReadInt();
                        break;
                    case 1:
                        m_TalentMaxLv = dataR.ReadInt();
                        break;
                    case 2:
                        m_TalentCost = dataR.ReadString();
                        break;
                    case 3:
                        m_TalentEffect = dataR.ReadString();
                        break;
                    case 4:
                        m_NormalOfflineEffect = dataR.ReadString();
                        break;

                }
            }

        }

        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> index = new Dictionary<string, int>(5);

            index.Add ("Id", 0);
            index.Add ("TalentMaxLv", 1);
            index.Add ("TalentCost", 2);
            index.Add ("TalentEffect", 3);
            index.Add ("NormalOfflineEffect", 4);
            return index;
        }
    }

public static class TDTalentTable
{
    /// <summary>
    /// Init 建立的天赋类型索引；Parse 会清空它，重新加载后要再调用 Init
    /// </summary>
    private static Dictionary<TalentData.TalentType, TDTalent> m_TalentTypeDic = new Dictionary<TalentData.TalentType, TDTalent>();

    private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Talent");            //不配置表结构了，结构typo太多
    private static Dictionary<int, TDTalent> m_DataCache = new Dictionary<int, TDTalent>();
    private static List<TDTalent> m_DataList = new List<TDTalent>();

    static private void CompleteRowAdd (TDTalent tdData)
    {
    }

    /// <summary>
    /// 按天赋类型建立索引，须在表加载后、读取天赋前调用；表里缺少的天赋由 GetData 记警告
    /// </summary>
    public static void Init()
    {
        m_TalentTypeDic.Clear();
        // Enum.GetValues gives every TalentType, and each one except None is looked up by its
        // numeric value as a table Id. A type with no row is left out of the index, so
        // GetTalentData later returns null for it.
        foreach (TalentData.TalentType type in Enum.GetValues(typeof(TalentData.TalentType)))
        {
            if (type == TalentData.TalentType.None)
            {
                continue;
            }
            TDTalent data = GetData((int)type);
            if (data != null)
            {
                m_TalentTypeDic.Add(type, data);
            }
        }
    }

    public static TDTalent GetTalentData(TalentData.TalentType type)
    {
        TDTalent data;
        // This reads only the index built by Init, never the Id cache, so after a Parse without
        // Init every type misses and logs this warning.
        if (m_TalentTypeDic.TryGetValue(type, out data))
        {
            return data;
        }

        Log.w(string.Format("Can't find talent {0} in TDTalent, call Init first", type));
        return null;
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
        m_TalentTypeDic.Clear();

        DataStreamReader dataR = new DataStreamReader(fileData);
        int rowCount = dataR.GetRowCount();
        int[] fieldIndex =
            dataR.GetFieldIndex(TDTalent.GetFieldHeadIndex());
        for (int i = 0; i < rowCount; ++i)
        {
			TDTalent memberInstance = new TDTalent();
            memberInstance.ReadRow(dataR, fieldIndex);
            OnAddRow(memberInstance);
            memberInstance.Reset();
            CompleteRowAdd(memberInstance);
        }

        Log.i(string.Format("Parse Success TDTalent"));
    }

    private static void OnAddRow(TDTalent memberInstance)
    {
		int key = memberInstance.id;
        // A repeated Id logs an error and the later row is dropped from both collections, so the
        // cache and the list always hold the same rows in file order.
        if(m_DataCache.ContainsKey(key))
        {
            Log.e(string.Format("Invaild,  TDTalentTable Id already exists {0}", key));
            return;
        }
        m_DataCache.Add(key, memberInstance);
        m_DataList.Add(memberInstance);
    }

    /// <summary>
    /// 获取列表
    /// </summary>
    /// <value>列表</value>
    public static List<TDTalent> dataList
    {
        get{ return m_DataList; }
    }

    /// <summary>
    /// 查找数据
    /// </summary>
    /// <returns>The data.</returns>
    /// <param name="key">键值.</param>
    public static TDTalent GetData (int key)
    {
        // A missing Id logs a warning and gives null instead of throwing KeyNotFoundException, so
        // callers have to check for null.
        if(m_DataCache.ContainsKey(key))
        {
            return m_DataCache[key];
        }

        Log.w(string.Format("Can't find key {0} in TDTalent", key));        
        return null;
    }
}
}
