/*
 * Loads the global numbers table, in which each row has an integer id and a value stored as text,
 * into a dictionary keyed by id. Each named getter reads one fixed id and parses the text as an
 * int, long or float. A missing id yields 0 with a warning from GetData, while text that does not
 * parse throws. Parse must run before any getter, because until then the dictionary is empty and
 * every getter returns 0.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
using Ixberex.Util;
using System;

namespace SydaTia.Game
{
    /// <summary>
    /// 游戏数值表：按编号读取的全局数值
    /// </summary>
    public class TDGlobalConfig
    {
        /// <summary>
        /// 编号
        /// </summary>
        private EInt m_Id = 0;

        /// <summary>
        /// 配置值
        /// </summary>
        private string m_Value;


        public TDGlobalConfig ()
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
        /// This uses the same loop as the other tables: it reads until MoreFieldOnRow gives -1,
        /// translating column positions through filedIndex. Here the field numbers are 0 for Id and
        /// 2 for Value, matching GetFieldHeadIndex.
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

        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> index = new Dictionary<string, int>(2);

            // These numbers are the case labels in ReadRow; changing one without the other stops
            // that field from loading.
            index.Add ("Id", 0);
            index.Add ("Value", 2);
            return index;
        }
    }

public static class TDGlobalConfigTable
{

    /// <summary>
    /// metaData ties Parse to the table name "GlobalConfig".
    /// </summary>
    private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "GlobalConfig");            //不配置表结构了，结构typo太多
    private static Dictionary<int, TDGlobalConfig> m_DataCache = new Dictionary<int, TDGlobalConfig>();

    static private void CompleteRowAdd (TDGlobalConfig tdData)
    {
    }

    /// <summary>
    /// 新玩家的初始金币
    /// </summary>
    public static long GetInitGold()
    {
        return GetLongValue(1001);
    }

    /// <summary>
    /// 新玩家的初始钻石
    /// </summary>
    public static int GetInitDiamond()
    {
        return GetIntValue(1002);
    }

    /// <summary>
    /// 合并面板的格子数
    /// </summary>
    public static int GetMergeSlotCount()
    {
        return GetIntValue(1020);
    }

    /// <summary>
    /// 望远镜道具：找宝藏加快的百分比
    /// </summary>
    public static int GetToolTelescope()
    {
        return GetIntValue(1003);
    }

    /// <summary>
    /// 望远镜道具一次的时长（秒）
    /// </summary>
    public static int GetToolTelescopeTime()
    {
        return GetIntValue(1004);
    }

    /// <summary>
    /// 折扣器道具：造船打折的百分比
    /// </summary>
    public static int GetToolBuildShip()
    {
        return GetIntValue(1005);
    }

    /// <summary>
    /// 折扣器道具一次的时长（秒）
    /// </summary>
    public static int GetBuildShipTime()
    {
        return GetIntValue(1006);
    }

    /// <summary>
    /// 货币价值道具：船只收益增加的百分比
    /// </summary>
    public static int GetToolCargoValue()
    {
        return GetIntValue(1007);
    }

    /// <summary>
    /// 货币价值道具一次的时长（秒）
    /// </summary>
    public static int GetCargoTime()
    {
        return GetIntValue(1009);
    }

    /// <summary>
    /// 显示离线奖励所需的最短离线时间（秒）
    /// </summary>
    public static int GetOfflineLeastTime()
    {
        return GetIntValue(1010);
    }

    /// <summary>
    /// 三倍领取离线收益花费的钻石
    /// </summary>
    public static float GetTribleOfflineIncomeDiamond()
    {
        return GetFloatValue(1011);
    }

    /// <summary>
    /// 会员每天获得的TP
    /// </summary>
    public static int GetMemberTp()
    {
        return GetIntValue(1012);
    }

    /// <summary>
    /// 会员每天获得的钻石
    /// </summary>
    public static int GetMemberDiamond()
    {
        return GetIntValue(1013);
    }

    /// <summary>
    /// 会员增加的船位数
    /// </summary>
    public static int GetMemberShipPosCount()
    {
        return GetIntValue(1014);
    }

    /// <summary>
    /// 幸运转盘转一次花费的钻石
    /// </summary>
    public static int GetLuckyWheelDiamondCost()
    {
        return GetIntValue(1015);
    }

    /// <summary>
    /// 幸运转盘每天最多转的次数
    /// </summary>
    public static int GetLuckyWheelMaxCount()
    {
        return GetIntValue(1016);
    }

    /// <summary>
    /// 幸运转盘免费次数的冷却时间（小时）
    /// </summary>
    public static int GetLuckyWheelCDTime()
    {
        return GetIntValue(1017);
    }

    /// <summary>
    /// 一份船只加速的时长（秒）
    /// </summary>
    public static int GetShipBoostTime()
    {
        return GetIntValue(1018);
    }

    /// <summary>
    /// 一份码头加速的时长（秒）
    /// </summary>
    public static int GetHarborBoostTime()
    {
        return GetIntValue(1019);
    }

    /// <summary>
    /// Example: a value of "25" gives 25, and a missing row gives 0. Text such as "2.5" throws a
    /// FormatException from int.Parse.
    /// </summary>
    private static int GetIntValue(int id)
    {
        TDGlobalConfig data = GetData(id);
        return data == null ? 0 : int.Parse(data.value);
    }

    private static long GetLongValue(int id)
    {
        // The long parse allows values above the int limit of 2,147,483,647, and a missing row
        // still gives 0.
        TDGlobalConfig data = GetData(id);
        return data == null ? 0 : long.Parse(data.value);
    }

    private static float GetFloatValue(int id)
    {
        TDGlobalConfig data = GetData(id);
        // The invariant culture makes "1.5" read as one and a half on every device, whatever
        // decimal separator the device locale uses.
        return data == null ? 0 : float.Parse(data.value, System.Globalization.CultureInfo.InvariantCulture);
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
        
        // Clearing first lets a reload replace every id.
        m_DataCache.Clear();

        DataStreamReader dataR = new DataStreamReader(fileData);
        int rowCount = dataR.GetRowCount();
        int[] fieldIndex =
            dataR.GetFieldIndex(TDGlobalConfig.GetFieldHeadIndex());
        for (int i = 0; i < rowCount; ++i)
        {
			// Each row is a new object, because the dictionary keeps a reference to it.
			TDGlobalConfig memberInstance = new TDGlobalConfig();
            memberInstance.ReadRow(dataR, fieldIndex);
            OnAddRow(memberInstance);
            memberInstance.Reset();
            CompleteRowAdd(memberInstance);
        }

        Log.i(string.Format("Parse Success TDGlobalConfig"));
    }

    private static void OnAddRow(TDGlobalConfig memberInstance)
    {
		int key = memberInstance.id;
        // A repeated id logs an error and the first row wins; the later one is dropped.
        if(m_DataCache.ContainsKey(key))
        {
            Log.e(string.Format("Invaild,  TDGlobalConfigTable Id already exists {0}", key));
            return;
        }
        m_DataCache.Add(key, memberInstance);
    }

    /// <summary>
    /// 查找数据
    /// </summary>
    /// <returns>The data.</returns>
    /// <param name="key">键值.</param>
    public static TDGlobalConfig GetData (int key)
    {
        // A missing key logs a warning on every call and returns null, which the typed getters
        // turn into 0.
        if(m_DataCache.ContainsKey(key))
        {
            return m_DataCache[key];
        }

        Log.w(string.Format("Can't find key {0} in TDGlobalConfig", key));        
        return null;
    }
}
}
