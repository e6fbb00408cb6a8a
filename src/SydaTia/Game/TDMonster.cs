/*
 * Loads the monster value table and supplies spawn intervals, diamond rewards and ad times drawn
 * from it. TDMonsterTable.Parse fills a dictionary by monster id and a list in file order from the
 * raw rows, where ratios and ranges are still strings. Init then converts the rows for two fixed
 * ids into MonsterData objects that hold floats and int arrays. GetMonsterData, GetSpawnInterval,
 * GetDiamondReward and GetExtraAtkTime read only those converted objects, never the raw rows, and
 * fall back to fixed defaults when an id was not converted.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;
using Ixberex.Util;
using System;
using System.Globalization;

namespace SydaTia.Game
{
    /// <summary>
    /// 怪物数值表
    /// </summary>
    public class TDMonster
    {
        /// <summary>
        /// 怪物ID
        /// </summary>
        private EInt m_MonsterID = 0;

        /// <summary>
        /// 怪物类型名
        /// </summary>
        private string m_MonsterType;

        /// <summary>
        /// 怪物血量
        /// </summary>
        private EInt m_BaseHP = 0;

        /// <summary>
        /// 怪多少秒未被击杀攻击船
        /// </summary>
        private EInt m_AtkTime = 0;

        /// <summary>
        /// 血量比例
        /// </summary>
        private string m_HPRatio;

        /// <summary>
        /// 比例衰减
        /// </summary>
        private string m_HPRatioDec;

        /// <summary>
        /// 比例下限
        /// </summary>
        private string m_MinHPRatio;

        /// <summary>
        /// 怪物刷新间隔
        /// </summary>
        private string m_AppearInterval;

        /// <summary>
        /// 怪物停留时间
        /// </summary>
        private EInt m_MonsterStayTime = 0;

        /// <summary>
        /// 基础金币奖励时间
        /// </summary>
        private EInt m_BaseGoldRewardTime = 0;

        /// <summary>
        /// 基础金币奖励比例
        /// </summary>
        private string m_BaseGoldRewordRatio;

        /// <summary>
        /// 钻石奖励
        /// </summary>
        private string m_DiamondReward;

        /// <summary>
        /// 广告可击杀比例
        /// </summary>
        private EInt m_ADLeftHP = 0;

        /// <summary>
        /// 广告给予奖励
        /// </summary>
        private EInt m_ExtraTime = 0;

        public TDMonster ()
        {
        }

        public void Reset()
        {
        }

        /// <summary>
        /// The EInt fields are returned as int and assigned from ReadInt, so the code relies on
        /// EInt converting implicitly in both directions.
        /// </summary>
        public int monsterID
        {
            get { return m_MonsterID; }
        }

        public string monsterType
        {
            get { return m_MonsterType; }
        }

        public int baseHP
        {
            get { return m_BaseHP; }
        }

        public int atkTime
        {
            get { return m_AtkTime; }
        }

        public int baseGoldRewardTime
        {
            get { return m_BaseGoldRewardTime; }
        }
        public string diamondReward
        {
            get { return m_DiamondReward; }
        }

        public string hPRatio
        {
            get { return m_HPRatio; }
        }

        public string hPRatioDec
        {
            get { return m_HPRatioDec; }
        }

        public string minHPRatio
        {
            get { return m_MinHPRatio; }
        }

        public string baseGoldRewordRatio
        {
            get { return m_BaseGoldRewordRatio; }
        }

        public int monsterStayTime
        {
            get { return m_MonsterStayTime; }
        }
        public string appearInterval
        {
            get { return m_AppearInterval; }
        }

        public int aDLeftHP
        {
            get { return m_ADLeftHP; }
        }

        public int extraTime
        {
            get { return m_ExtraTime; }
        }

        /// <summary>
        /// Uses the column-map loop: MoreFieldOnRow gives a column position, or -1 at the end of
        /// the row, and filedIndex maps it to a case number from GetFieldHeadIndex. The ratio and
        /// range columns stay strings here; TDMonsterTable.Init is what converts them.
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
                        m_MonsterID = dataR.ReadInt();
                        break;
                    case 1:
                        m_MonsterType = dataR.ReadString();
                        break;
                    case 2:
                        m_BaseHP = dataR.ReadInt();
                        break;
                    case 3:
                        m_AtkTime = dataR.ReadInt();
                        break;
                    case 4:
                        m_BaseGoldRewardTime = dataR.ReadInt();
                        break;
                    case 5:
                        m_DiamondReward = dataR.ReadString();
                        break;
                    case 6:
                        m_HPRatio = dataR.ReadString();
                        break;
                    case 7:
                        m_HPRatioDec = dataR.ReadString();
                        break;
                    case 8:
                        m_MinHPRatio = dataR.ReadString();
                        break;
                    case 9:
                        m_BaseGoldRewordRatio = dataR.ReadString();
                        break;
                    case 10:
                        m_MonsterStayTime = dataR.ReadInt();
                        break;
                    case 11:
                        m_AppearInterval = dataR.ReadString();
                        break;
                    case 12:
                        m_ADLeftHP = dataR.ReadInt();
                        break;
                    case 13:
                        m_ExtraTime = dataR.ReadInt();
                        break;

                }
            }

        }

        /// <summary>
        /// Fourteen header names mapped to ReadRow's case numbers. A name and its case must change
        /// together, or that column ends up in the wrong field or is not read.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary<string, int> index = new Dictionary<string, int>(14);

            index.Add ("MonsterID", 0);
            index.Add ("MonsterType", 1);
            index.Add ("BaseHP", 2);
            index.Add ("AtkTime", 3);
            index.Add ("BaseGoldRewardTime", 4);
            index.Add ("DiamondReward", 5);
            index.Add ("HPRatio", 6);
            index.Add ("HPRatioDec", 7);
            index.Add ("MinHPRatio", 8);
            index.Add ("BaseGoldRewordRatio", 9);
            index.Add ("MonsterStayTime", 10);
            index.Add ("AppearInterval", 11);
            index.Add ("ADLeftHP", 12);
            index.Add ("ExtraTime", 13);
            return index;
        }
    }

public static class TDMonsterTable
{
    /// <summary>
    /// Parsed copies built by Init. They must be rebuilt by calling Init again after a Reload, and
    /// Init clears them first.
    /// </summary>
    private static List<MonsterData> m_MonsterDataList = new List<MonsterData>();

    private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "Monster");            //不配置表结构了，结构typo太多
    private static Dictionary<int, TDMonster> m_DataCache = new Dictionary<int, TDMonster>();
    private static List<TDMonster> m_DataList = new List<TDMonster>();

    /// <summary>
    /// A converted copy of one TDMonster row, built by Init. The ratio strings become floats, and
    /// the DiamondReward and AppearInterval strings become int arrays, so later lookups parse
    /// nothing. adHPPercent comes from the ADLeftHP column and adExtraTime from ExtraTime.
    /// </summary>
    public class MonsterData
    {
        public int monsterId;
        public int baseHP;
        public int atkTime;
        public int baseGoldRewardTime;
        /// <summary>
        /// Holds the DiamondReward values in column order. GetDiamondReward reads entries 0 and 1
        /// as an inclusive minimum and an exclusive maximum.
        /// </summary>
        public int[] diamondReward;
        public float hpRatio;
        public float hpRatioDec;
        public float minHPRatio;
        public float baseGoldRewardRatio;
        public int monsterStayTime;
        /// <summary>
        /// Holds the AppearInterval values in column order. GetSpawnInterval reads entries 0 and 1
        /// the same way.
        /// </summary>
        public int[] monsterSpawnInterval;
        public int adHPPercent;
        public int adExtraTime;

        public MonsterData()
        {
        }
    }

    /// <summary>
    /// Must run after Parse. It only covers ids 1001 and 1002, and it throws when either id is
    /// missing, because GetData then returns null. float.Parse also throws on an empty or
    /// non-numeric ratio; ratios are read with a point whatever the device's locale.
    /// </summary>
    public static void Init()
    {
        // Clearing first stops a repeated Init from leaving two entries for one id. GetMonsterData
        // would otherwise return whichever of them came first.
        m_MonsterDataList.Clear();
        int totalMonsterCount = 2;
        int monsterStartId = 1001;
		for (int i = 0; i < totalMonsterCount; i++)
		{
			int monsterId = monsterStartId + i;
			TDMonster monsterData = GetData(monsterId);
			MonsterData md = new MonsterData();
			md.atkTime = monsterData.atkTime;
			md.baseGoldRewardRatio = float.Parse(monsterData.baseGoldRewordRatio, CultureInfo.InvariantCulture);
			md.baseGoldRewardTime = monsterData.baseGoldRewardTime;
            md.baseHP = monsterData.baseHP;
			// ParseDiamondReward and ParseSpawnInterval throw on a null cell or a part that is not
			// an integer. An exception here stops Init partway and leaves in the list only the ids
			// converted before it.
			md.diamondReward = ParseDiamondReward (monsterData.diamondReward);
			md.hpRatio = float.Parse(monsterData.hPRatio, CultureInfo.InvariantCulture);
			md.hpRatioDec = float.Parse(monsterData.hPRatioDec, CultureInfo.InvariantCulture);
			md.minHPRatio = float.Parse(monsterData.minHPRatio, CultureInfo.InvariantCulture);
			md.monsterId = monsterData.monsterID;
			md.monsterStayTime = monsterData.monsterStayTime;
			md.monsterSpawnInterval = ParseSpawnInterval(monsterData.appearInterval);
            md.adHPPercent = monsterData.aDLeftHP;
            md.adExtraTime = monsterData.extraTime;
			m_MonsterDataList.Add (md);
		}
    }

    /// <summary>
    /// Linear search over the list that Init last built.
    /// </summary>
    public static MonsterData GetMonsterData(int monsterId)
    {
        // Returns null when Init has not run or did not cover the id. Each caller below turns that
        // null into its own default.
        MonsterData md = null;
        foreach(MonsterData monsterData in m_MonsterDataList)
        {
            if(monsterData.monsterId == monsterId)
            {
                md = monsterData;
                break;
            }
        }
        return md;
    }

    public static int GetExtraAtkTime(int monsterId)
    {
        // Returns the ExtraTime column value, carried in adExtraTime, or 10 when Init did not
        // convert the id.
        MonsterData md = GetMonsterData(monsterId);
        if(md != null)
        {
            return md.adExtraTime;
        }
        return 10; //默认值
    }

    public static int GetSpawnInterval(int monsterId)
    {
       MonsterData md = GetMonsterData(monsterId);
       if(md != null)
       {
           // The array needs at least two entries, or reading index 1 throws
           // IndexOutOfRangeException. UnityEngine.Random.Range with ints includes the minimum and
           // excludes the maximum, so an interval of 60|120 yields 60 to 119, and equal bounds
           // return that bound. An id that was not converted gets 130.
           int[] monsterSpawnInterval = md.monsterSpawnInterval;
           int randomMin = monsterSpawnInterval[0];
           int randomMax = monsterSpawnInterval[1];
           //random interval between min and max
           return UnityEngine.Random.Range(randomMin, randomMax);
       }
       //若未查找到配置表中的数据则采用默认值
       return 130;
    }

    public static int GetDiamondReward(int monsterId)
    {
        MonsterData md = GetMonsterData(monsterId);
        if (md != null)
        {
            // Follows the same two-entry rule and the same exclusive upper bound: a reward of 3|8
            // yields 3 to 7 diamonds. An id that was not converted gets 0.
            int[] reward = md.diamondReward;
            int rewardMin = reward[0];
            int rewardMax = reward[1];
            // random diamond reward between min and max
            return UnityEngine.Random.Range(rewardMin, rewardMax);
        }
        // 若未查找到配置表中的数据则采用默认值
        return 0;
    }

	static int[] ParseDiamondReward(string reward)
	{
		// Splits on '|' and parses each part as an int, so 3|8 becomes [3, 8], and the array
		// length is the number of separators plus one. An empty cell gives one empty part, and
		// int.Parse throws FormatException on it. A null string throws NullReferenceException at
		// Split.
		string[] parts = reward.Split('|');
		int[] numbers = new int[parts.Length];
		for (int i = 0; i < parts.Length; i++) 
		{
			numbers [i] = int.Parse(parts[i]);
		}
		return numbers;
	}

	static int[] ParseSpawnInterval(string spawnInterval)
	{
		// Applies the same split-and-parse rule as ParseDiamondReward to the AppearInterval
		// column, with the same exceptions on empty or non-integer parts.
		string[] parts = spawnInterval.Split('|');
		int[] numbers = new int[parts.Length];
		for (int i = 0; i < parts.Length; i++) 
		{
			numbers [i] = int.Parse(parts[i]);
		}
		return numbers;
	}

    /// <summary>
    /// No per-row step is done for this table; the conversion happens later, in Init.
    /// </summary>
    static private void CompleteRowAdd (TDMonster tdData)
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
        
        // Clears only the raw dictionary and list; m_MonsterDataList is not touched here.
        m_DataCache.Clear();
        m_DataList.Clear();

        DataStreamReader dataR = new DataStreamReader(fileData);
        int rowCount = dataR.GetRowCount();
        int[] fieldIndex =
            dataR.GetFieldIndex(TDMonster.GetFieldHeadIndex());
        for (int i = 0; i < rowCount; ++i)
        {
			TDMonster memberInstance = new TDMonster();
            memberInstance.ReadRow(dataR, fieldIndex);
            // ReadRow must fill monsterID before OnAddRow keys on it. Reset and CompleteRowAdd
            // have empty bodies here.
            OnAddRow(memberInstance);
            memberInstance.Reset();
            CompleteRowAdd(memberInstance);
        }

        Log.i(string.Format("Parse Success TDMonster"));
    }

    private static void OnAddRow(TDMonster memberInstance)
    {
		// A repeated monsterID is logged, and the later row is left out of both collections, so
		// GetData and Init see the first row with that id.
		int key = memberInstance.monsterID;
        if(m_DataCache.ContainsKey(key))
        {
            Log.e(string.Format("Invaild,  TDMonsterTable Id already exists {0}", key));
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
    public static List<TDMonster> dataList
    {
        // Returns the live list that Parse clears and refills, not a copy.
        get{ return m_DataList; }
    }

    /// <summary>
    /// 查找数据
    /// </summary>
    /// <returns>The data.</returns>
    /// <param name="key">键值.</param>
    public static TDMonster GetData (int key)
    {
        if(m_DataCache.ContainsKey(key))
        {
            return m_DataCache[key];
        }

        // A missing key logs a warning and returns null. Init dereferences that result without a
        // check.
        Log.w(string.Format("Can't find key {0} in TDMonster", key));        
        return null;
    }
}
}
