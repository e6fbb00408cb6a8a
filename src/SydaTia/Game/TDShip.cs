/*
 * Loads the ship table, keys ships by shipID and keeps summaries per world, where a ship's world
 * is shipID / 1000. For each row, TDShipTable.Parse runs ReadRow, then OnAddRow, which keeps the
 * first row of each id. Reset then splits the Income and ShipFreeUpgrad strings into arrays. Last,
 * CompleteRowAdd updates the first id, last id and count for that world, and the overall maximum
 * id. All these tables are static and start empty on each Parse.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
using Ixberex.Util;
using System;

namespace SydaTia.Game
{
    /// <summary>
    /// 船数值表：船ID为 世界 * 1000 + 等级，每个世界的船从等级 1 起连续编号
    /// </summary>
    public class TDShip
    {
        /// <summary>
        /// 船ID
        /// </summary>
        private EInt m_ShipID = 0;

        /// <summary>
        /// 船名的文本键
        /// </summary>
        private string m_ShipName;

        /// <summary>
        /// 图标资源名
        /// </summary>
        private string m_ImageAsset;

        /// <summary>
        /// 钻石购买价格
        /// </summary>
        private EInt m_CostDiamond = 0;

        /// <summary>
        /// 收益条显示的百分比
        /// </summary>
        private EInt m_IncomeDisplayPercent = 0;

        /// <summary>
        /// 速度条显示的百分比
        /// </summary>
        private EInt m_SpeedDisplayPercent = 0;

        /// <summary>
        /// 各世界中每秒的收益，| 分隔，第 1 个是世界 1
        /// </summary>
        private string m_Income;

        /// <summary>
        /// 以这艘船为最高解锁船时，各世界免费升级可到达的最高等级，| 分隔
        /// </summary>
        private string m_ShipFreeUpgrad;

        /// <summary>
        /// Reset 里由 Income、ShipFreeUpgrad 拆出的数组，用 GetDataInWorld 按世界取值
        /// </summary>
        public int[] incomeArray;
        /// <summary>
        /// Both arrays stay null until Reset runs; GetDataInWorld treats null or empty as no data.
        /// </summary>
        public int[] shipFreeUpgradArray;


        public TDShip ()
        {
        }

        public void Reset()
        {
            // Parse calls this once per row, after ReadRow has filled m_Income and
            // m_ShipFreeUpgrad. Calling it earlier would pass null strings.
            incomeArray = Helper.String2IntArray(m_Income);
            shipFreeUpgradArray = Helper.String2IntArray(m_ShipFreeUpgrad);
        }

        public int shipID
        {
            get { return m_ShipID; }
        }

        public string shipName
        {
            get { return m_ShipName; }
        }

        public string imageAsset
        {
            get { return m_ImageAsset; }
        }

        public int costDiamond
        {
            get { return m_CostDiamond; }
        }

        public int incomeDisplayPercent
        {
            get { return m_IncomeDisplayPercent; }
        }

        public int speedDisplayPercent
        {
            get { return m_SpeedDisplayPercent; }
        }

        /// <summary>
        /// 取按世界配置的数组中某个世界的值：world 从 1 起，超出数组长度时取最后一个
        /// </summary>
        public T GetDataInWorld<T>(T[] array, int world)
        {
            if (array == null || array.Length == 0)
            {
                Log.w(string.Format("Empty world data in TDShip {0}", shipID));
                return default(T);
            }
            // With incomeArray {10, 20, 30}: world 1 gives index 0, which is 10. World 3 gives 30.
            // World 5 clamps index 4 to 2, giving 30. World 0 or less clamps to index 0, giving
            // 10.
            return array[Mathf.Clamp(world - 1, 0, array.Length - 1)];
        }

        /// <summary>
        /// Reads columns until -1 and maps each through filedIndex to the numbers in
        /// GetFieldHeadIndex. Income and ShipFreeUpgrad stay raw strings here and are split later
        /// in Reset.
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
                        m_ShipID = dataR.ReadInt();
                        break;
                    case 1:
                        m_ShipName = dataR.ReadString();
                        break;
                    case 2:
                        m_ImageAsset = dataR.ReadString();
                        break;
                    case 3:
                        m_CostDiamond = dataR.ReadInt();
                        break;
                    case 4:
                        m_IncomeDisplayPercent = dataR.ReadInt();
                        break;
                    case 5:
                        m_SpeedDisplayPercent = dataR.ReadInt();
                        break;
                    case 6:
                        m_Income = dataR.ReadString();
                        break;
                    case 7:
                        m_ShipFreeUpgrad = dataR.ReadString();
                        break;

                }
            }

        }

        /// <summary>
        /// Field numbers 0 to 7 must equal the case labels in ReadRow. The keys are the header
        /// names GetFieldIndex looks up, with ShipFreeUpgrad spelled as it stands.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> index = new Dictionary<string, int>(8);

            index.Add ("ShipID", 0);
            index.Add ("ShipName", 1);
            index.Add ("ImageAsset", 2);
            index.Add ("CostDiamond", 3);
            index.Add ("IncomeDisplayPercent", 4);
            index.Add ("SpeedDisplayPercent", 5);
            index.Add ("Income", 6);
            index.Add ("ShipFreeUpgrad", 7);
            return index;
        }
    }

public static class TDShipTable
{
    /// <summary>
    /// 按世界（船ID / 1000）统计的首个船ID、最后一个船ID和船的数量
    /// </summary>
    private static Dictionary<int, int> m_WorldFirstShipId = new Dictionary<int, int>();
    private static Dictionary<int, int> m_WorldLastShipId = new Dictionary<int, int>();
    private static Dictionary<int, int> m_WorldShipCount = new Dictionary<int, int>();
    private static int m_MaxShipId = 0;

    private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Ship");            //不配置表结构了，结构typo太多
    private static Dictionary<int, TDShip> m_DataCache = new Dictionary<int, TDShip>();

    static private void CompleteRowAdd (TDShip tdData)
    {
        // 重复ID的行没有加入表，不统计
        if (m_DataCache[tdData.shipID] != tdData)
        {
            return;
        }

        // Example: shipId 2003 gives world 2. If world 2 already holds ships 2001 and 2002, its
        // count becomes 3, its first id stays 2001 and its last id becomes 2003.
        int shipId = tdData.shipID;
        int world = shipId / 1000;
        int count;
        // For a world seen for the first time, TryGetValue leaves count at 0, so the first ship
        // sets the count to 1.
        m_WorldShipCount.TryGetValue(world, out count);
        m_WorldShipCount[world] = count + 1;
        if (!m_WorldFirstShipId.ContainsKey(world) || shipId < m_WorldFirstShipId[world])
        {
            m_WorldFirstShipId[world] = shipId;
        }
        if (!m_WorldLastShipId.ContainsKey(world) || shipId > m_WorldLastShipId[world])
        {
            m_WorldLastShipId[world] = shipId;
        }
        // Starts from 0, so an empty table, or one with only negative ids, leaves this at 0.
        m_MaxShipId = Math.Max(m_MaxShipId, shipId);
    }

    public static TDShip GetShipData(int shipId)
    {
        return GetData(shipId);
    }

    /// <summary>
    /// 世界中的第一艘船（世界从 1 起）；没有这个世界时返回 -1
    /// </summary>
    public static int GetFirstShipIdInWorld(int world)
    {
        if (m_WorldFirstShipId.ContainsKey(world))
        {
            return m_WorldFirstShipId[world];
        }

        Log.w(string.Format("Can't find world {0} in TDShip", world));
        return -1;
    }

    /// <summary>
    /// 世界中的最后一艘船；没有这个世界时返回 -1
    /// </summary>
    public static int GetLastShipIdInWorld(int world)
    {
        if (m_WorldLastShipId.ContainsKey(world))
        {
            return m_WorldLastShipId[world];
        }

        Log.w(string.Format("Can't find world {0} in TDShip", world));
        return -1;
    }

    /// <summary>
    /// 世界中船的数量；没有这个世界时返回 0
    /// </summary>
    public static int GetWorldShipCount(int world)
    {
        // Counts distinct ids only. It equals last id minus first id plus 1 only when the ids in
        // that world have no gaps.
        if (m_WorldShipCount.ContainsKey(world))
        {
            return m_WorldShipCount[world];
        }

        Log.w(string.Format("Can't find world {0} in TDShip", world));
        return 0;
    }

    /// <summary>
    /// 表中最大的船ID
    /// </summary>
    public static int GetMaxShipId()
    {
        return m_MaxShipId;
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
        
        // The cache and all four summaries are reset together; otherwise counts from an earlier
        // parse would mix into the new ones.
        m_DataCache.Clear();
        m_WorldFirstShipId.Clear();
        m_WorldLastShipId.Clear();
        m_WorldShipCount.Clear();
        m_MaxShipId = 0;

        DataStreamReader dataR = new DataStreamReader(fileData);
        int rowCount = dataR.GetRowCount();
        int[] fieldIndex =
            dataR.GetFieldIndex(TDShip.GetFieldHeadIndex());
        for (int i = 0; i < rowCount; ++i)
        {
			TDShip memberInstance = new TDShip();
            memberInstance.ReadRow(dataR, fieldIndex);
            // OnAddRow must run before CompleteRowAdd, which indexes m_DataCache by this ship's id
            // and would throw if the id were absent.
            OnAddRow(memberInstance);
            memberInstance.Reset();
            CompleteRowAdd(memberInstance);
        }

        Log.i(string.Format("Parse Success TDShip"));
    }

    private static void OnAddRow(TDShip memberInstance)
    {
		// With rows 1001, 1002, 1001, the first 1001 stays in the cache and the third row logs an
		// error. CompleteRowAdd then skips the third row, because the cached object is a different
		// instance.
		int key = memberInstance.shipID;
        if(m_DataCache.ContainsKey(key))
        {
            Log.e(string.Format("Invaild,  TDShipTable Id already exists {0}", key));
            return;
        }
        m_DataCache.Add(key, memberInstance);
    }

    /// <summary>
    /// 查找数据
    /// </summary>
    /// <returns>The data.</returns>
    /// <param name="key">键值.</param>
    public static TDShip GetData (int key)
    {
        // A miss logs a warning and returns null; GetShipData does the same lookup.
        if(m_DataCache.ContainsKey(key))
        {
            return m_DataCache[key];
        }

        Log.w(string.Format("Can't find key {0} in TDShip", key));        
        return null;
    }
}
}
