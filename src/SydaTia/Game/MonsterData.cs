/*
 * Holds one monster's stats for a fight, read from the TDMonsterNew row for the highest unlocked
 * ship id. InitData needs the controller's m_MonsterType already set, because Hydra multiplies HP
 * and diamond rewards by 1.5. It reads MonstersMgr.LastMonsterFlee while computing HP and clears
 * it only afterwards. The controller lowers CurHP on each hit; the other values stay fixed until
 * InitData runs again.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class MonsterData : EntityData
    {
        private int m_CurHP;
        private int m_InitHP;
        private int m_AtkTime;
        private int m_StayTime;
        private float rateHydra;
        public TDMonsterNew m_NewMonsterData;
        private MonsterController m_MonsterController;

        public MonsterData(EntityController controller) : base(controller)
        {
            m_MonsterController = (MonsterController)controller;
        }

        public int CurHP
        {
            get
            {
                return m_CurHP;
            }
            set
            {
                m_CurHP = value;
            }
        }

        public int AtkTime
        {
            get
            {
                return m_AtkTime;
            }
            set
            {
                m_AtkTime = value;
            }
        }

        public int StayTime
        {
            get
            {
                return m_StayTime;
            }
        }

        public int InitHP
        {
            get
            {
                return m_InitHP;
            }
        }

        public void InitData()
        {
            m_NewMonsterData = TDMonsterNewTable.GetData(TMonoSingleton<BuyShipDataHandler>.S.MaxUnlockedShipId);
            rateHydra = m_MonsterController.m_MonsterType == MonsterController.MonsterType.Hydra ? 1.5f: 1;
            m_CurHP = CalculateInitHP();
            m_InitHP = m_CurHP;
            m_AtkTime = m_NewMonsterData.atkTime;
            m_StayTime = m_NewMonsterData.monsterStayTime;


            // Cleared after CalculateInitHP has read it, so the flee adjustment affects a single
            // spawn.
            if (TSingleton<MonstersMgr>.S.LastMonsterFlee)
            {
                TSingleton<MonstersMgr>.S.LastMonsterFlee = false;
            }
          
           
        }

        public long GetKilledGoldReward()
        {
            int incomeTime = m_NewMonsterData.baseGoldRewardTime;
            long perSec = TMonoSingleton<ShipsMgr>.S.GetTotalIncomePerSec();
            // Income per second times the table's seconds, e.g. 50 × 60 = 3000.
            return perSec * incomeTime;
        }

        public int GetKilledDiamondReward()
        {
            // Int Random.Range excludes the upper bound; the Hydra result rounds up, so 3 × 1.5 =
            // 4.5 gives 5.
            int rewardCount = Random.Range(m_NewMonsterData.m_DiamondRewardArray[0], m_NewMonsterData.m_DiamondRewardArray[1]);
            return Mathf.CeilToInt(rewardCount* rateHydra);
        }

        public float GetHPPercent()
        {
            // e.g. 30 of 120 HP gives 0.25; the result is clamped to 0..1.
            float percent = (float)m_CurHP / m_InitHP;
            percent = Mathf.Clamp01(percent);
            return percent;
        }

        private int CalculateInitHP()
        {
            float baseHp = 0;

            int shipAtk = m_NewMonsterData.shipAtk;
            int deltaClick = Random.Range(m_NewMonsterData.m_DeltaClickArray[0], m_NewMonsterData.m_DeltaClickArray[1]); 
            // After a flee, the random delta becomes positive: −3 becomes 6 and 5 becomes 3 (ceil
            // of 2.5); otherwise it is kept.
            if (deltaClick < 0)
            {
                deltaClick = TSingleton<MonstersMgr>.S.LastMonsterFlee ? Mathf.CeilToInt(Mathf.Abs(deltaClick) * 2f) : deltaClick;
            }
            else
            {
                deltaClick = TSingleton<MonstersMgr>.S.LastMonsterFlee ? Mathf.CeilToInt(Mathf.Abs(deltaClick) / 2f) : deltaClick;
            }
			 
		    float clickCount =  m_NewMonsterData.clickCount + deltaClick;
            // e.g. shipAtk 10, clickCount 20, delta −3, Octopus: 10 × 17 × 1 = 170 HP, truncated
            // to int.
            baseHp = shipAtk * clickCount * rateHydra;
            Log.w("===delta===" + deltaClick + "=====clickcount====" + m_NewMonsterData.clickCount);
            return (int)baseHp;
       }
    }
}
