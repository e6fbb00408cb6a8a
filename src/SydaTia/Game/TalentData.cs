/*
 * Holds the player's talent levels and TP balance, and turns each talent's level into its effect
 * value from the talent table. Levels live in a dictionary keyed by the talent id as a string. The
 * effect getters look up a level and read the table entry at level minus 1, returning a fixed
 * value when the talent has never been raised. AddTPCount keeps both the balance and a running
 * total of TP gained, and every method that changes state marks the data dirty.
 */
using System.Collections.Generic;

using Ixberex;

namespace SydaTia.Game
{
	public class TalentData : DataDirtyHandler {

        public class TalentItem {
            public EInt   id;
            public EInt   curLevel;
			public EInt   maxLevel;

			public TalentItem(){}
			public TalentItem(int id,int curLevel,int maxLevel){
				this.id = id;
				this.curLevel = curLevel;
				this.maxLevel = maxLevel;
			}
		}

		/// <summary>
		/// Values are the talent ids: cast to int they form the dictionary keys (BoatIncome becomes
		/// "10003"), and they select the row in TDTalentTable.
		/// </summary>
		public enum TalentType{
			None = 0,
			FindTresureBox = 10001,  //找宝藏时间
			OnlineTP = 10002,        //在线获得TP数
			BoatIncome = 10003,      //船只收益
			OfflineProfit = 10004,   //离线收益
			BoatDiscount	 = 10005,//造船折扣、
			MergeExp = 10006,//船只升级经验
			MergeNoBoat = 10007,//船只满仓免费合并
			AllProfit = 10008,//船只彩绘升级
			MonsterDmg = 10009,//怪物伤害
			MonsterDrop = 10010,//怪物掉落
			BigMonster = 10011,//大怪物

			IslandDiscount = 10012,//解锁房子折扣
			IslandTP = 10013,//岛屿TP收取
			NewGameTP = 10014,//重开TP翻倍
		}

		public int m_TPCount;
        /// <summary>
        /// Sum of the positive amounts passed to AddTPCount; spending never lowers it.
        /// </summary>
        public int m_TPAddTotalCount;

		public Dictionary<string,TalentItem> m_TalentItemDic = new Dictionary<string, TalentItem>();

		public TalentData(){
		}
			
		/// <summary>
		/// Only the TP balance is reset; talent levels and the TP total are kept.
		/// </summary>
		public void SetDefaultValue()
		{
			m_TPCount = 0;
			SetDataDirty ();
		}

        /// <summary>
        /// 获取某天赋等级
        /// 注意：要外部调用时做非null处理，返回0表示此天赋未初始化
        /// </summary>
		public int GetTalentLevel(int talentId){

			var id = talentId.ToString();
			if (m_TalentItemDic.ContainsKey (id)) {
				return m_TalentItemDic [id].curLevel;
			}else{
				return 0;
			}
		}
		/// <summary>
		/// A talent seen for the first time starts at level 1, with its max level taken from the
		/// table; after that each call adds one, capped at that max, so a talent with max 5 at
		/// level 5 stays at 5.
		/// </summary>
		public void AddTalentLevel(int talentId){

			var id = talentId.ToString();
			if (m_TalentItemDic.ContainsKey (id)) {
				TalentItem item = m_TalentItemDic [id];
				item.curLevel += 1;
				if (item.curLevel > item.maxLevel)
					item.curLevel = item.maxLevel;
			}else{
				int maxLevel = GetTalentMaxLevel(talentId);
				TalentItem item = new TalentItem (talentId,1,maxLevel);
				m_TalentItemDic.Add (talentId.ToString(),item);
			}
			SetDataDirty ();
		}
		/// <summary>
		/// Negative values spend TP and cannot push the balance below 0: a balance of 3 with -5
		/// gives 0, and the total stays unchanged.
		/// </summary>
		public void AddTPCount(int value)
		{
			m_TPCount += value;
            if (value > 0) {
                m_TPAddTotalCount += value;
            }

			if (m_TPCount < 0)
				m_TPCount = 0;

			SetDataDirty ();
		}

		/// <summary>
		/// 获取天赋最大等级
		/// </summary>
		private int GetTalentMaxLevel(int talentId)
		{
			var data=TDTalentTable.GetData(talentId);
			return data.talentMaxLv;
		}
		/// <summary>
		/// Returns 1 whatever talents are learned.
		/// </summary>
		public float GetShipSpeedScale()
		{
			return 1;
		}

        /// <summary>
        /// 毫秒
        /// </summary>
		public float GetFindTreasureTime()
		{
            // Unlike GetDeltaScale, an unlearned talent yields -1 rather than 0; level 2 reads
            // talentEffect[1].
            int level = GetTalentLevel((int)TalentType.FindTresureBox);
			if (level <=0)
			{
                return -1;
			}
            return TDTalentTable.GetTalentData(TalentType.FindTresureBox).talentEffect[level - 1];
		}

		/// <summary>
		/// 一分钟产出的TP
		/// </summary>
		public float GetOnlineTPValuePerMinute()
		{
			// Follows the same rule as GetFindTreasureTime: -1 when the talent is unlearned,
			// otherwise the table effect for the current level.
			int level = GetTalentLevel((int)TalentType.OnlineTP);
			if (level <= 0)
			{
				return -1;
			}
			return TDTalentTable.GetTalentData(TalentType.OnlineTP).talentEffect[level - 1];
		}

		public float GetBoatIncomeScale()
		{
			return GetDeltaScale(TalentType.BoatIncome);
		}

		public float GetBoatDiscountScale()
		{
			return GetDeltaScale(TalentType.BoatDiscount);
		}

		public float GetMergeExpScale()
		{
			return GetDeltaScale(TalentType.MergeExp);
		}

		public float GetMergeNoBoatScale()
		{
			return GetDeltaScale(TalentType.MergeNoBoat);
		}

		public float GetAllProfitScale()
		{
			return GetDeltaScale(TalentType.AllProfit);
		}

		public float GetMonsterDmgScale()
		{
			return GetDeltaScale(TalentType.MonsterDmg);
		}

		public float GetMonsterDropScale()
		{
			return GetDeltaScale(TalentType.MonsterDrop);
		}

		public float GetBigMonsterScale()
		{
			return GetDeltaScale(TalentType.BigMonster);
		}

		public float GetIslandUnlockDiscountScale()
		{
			return GetDeltaScale(TalentType.IslandDiscount);
		}

		public float GetIslandTPScale()
		{
			return GetDeltaScale(TalentType.IslandTP);
		}

		public float GetNewGameTPScale()
		{
			return GetDeltaScale(TalentType.NewGameTP);
		}

		/// <summary>
		/// 获取离线收益加成
		/// </summary>
		public float GetNormalOfflineProfitScale()
		{
			// Reads the normalOfflineEffect column instead of talentEffect, and returns 0 while
			// the talent is unlearned.
			int level = GetTalentLevel((int)TalentType.OfflineProfit);
			if (level <= 0)
			{
				return 0;
			}

			return TDTalentTable.GetTalentData(TalentType.OfflineProfit).normalOfflineEffect[level - 1];
		}

		private float GetDeltaScale(TalentType talentType)
		{
			// Shared by every scale getter: level 0 gives 0, and level n gives talentEffect[n -
			// 1], so level 1 reads the first entry.
			int level = GetTalentLevel((int)talentType);
			if (level <=0)
			{
				return 0;
			}
			return TDTalentTable.GetTalentData(talentType).talentEffect[level - 1];
		}
	}
}
