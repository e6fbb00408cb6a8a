/*
 * Holds one reward: its type, an amount and, for ship packages, a ship level. GetRewardStr builds
 * the label text that RewardObj shows. GetReward grants the other types by adding to player-data
 * timers or by sending events. Gold and diamond have no case in GetReward; RewardAnimation pays
 * them instead.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class RewardItem
    {
        public PlayerCoinRewardTrail.RewardType itemType;
        public long m_Count;
        public int m_RewardProperty;
        public int m_Level;
        /// <summary>
        /// level is the ship level handed to AddNewShipPack for ShipPackage rewards.
        /// </summary>
        public RewardItem(PlayerCoinRewardTrail.RewardType ty, long count, int proper = 0, int level = 0)        //proper reward properterity ,level for ship level
        {
            m_Count = count;
            itemType = ty;
            m_RewardProperty = proper;
            m_Level = level;
        }

        /// <summary>
        /// 获取用于展示的奖励数字字符
        /// </summary>
        public string GetRewardStr()
        {           
            var rewardStr = string.Empty;
            switch (itemType)
            {
                case PlayerCoinRewardTrail.RewardType.Diamond:
                    rewardStr = "+ " + m_Count.ToString();
                    break;
                case PlayerCoinRewardTrail.RewardType.Gold:
                    rewardStr = "+ " + m_Count.ToString();
                    break;
                case PlayerCoinRewardTrail.RewardType.HarborBoost:
                    // Boosts show total seconds: count 2 with a boost time of 30 gives "+60s".
                    // Because * binds tighter than +, the product is formed before concatenation.
                    rewardStr = "+" + (int)m_Count * TDGlobalConfigTable.GetHarborBoostTime() + "s";
                    break;
                case PlayerCoinRewardTrail.RewardType.ShipBoost:
                    rewardStr = "+" + (int)m_Count * TDGlobalConfigTable.GetShipBoostTime() + "s";
                    break;
                case PlayerCoinRewardTrail.RewardType.ShipReachHaborRate:
                    rewardStr = "x" + m_Count;
                    break;
                case PlayerCoinRewardTrail.RewardType.ShipPackage:
                    rewardStr = "Ship package".ToUpper();
                    break;
                case PlayerCoinRewardTrail.RewardType.TP:
                    rewardStr = "+" + m_Count;
                    break;
                case PlayerCoinRewardTrail.RewardType.ToolBuiltBoat:
                    rewardStr = "x" + m_Count;
                    break;
                case PlayerCoinRewardTrail.RewardType.ToolIncomeBoost:
                    rewardStr = "x" + m_Count;
                    break;
                case PlayerCoinRewardTrail.RewardType.ToolTelescope:
                    rewardStr = "x" + m_Count;
                    break;
            }
            // Types not listed in the switch return an empty string.
            return rewardStr;
        }
        /// <summary>
        /// 获取奖励
        /// </summary>
        public void GetReward()
        {                                   
            // Gold and Diamond have no case here, so calling this for them grants nothing.
            // PopRewardPanel routes them to RewardAnimation instead.
            switch (itemType)
            {
                case PlayerCoinRewardTrail.RewardType.TP:
                    GetTpReward();                  
                    break;
                case PlayerCoinRewardTrail.RewardType.HarborBoost:
                    GetHarborBoostReward();
                    break;
                case PlayerCoinRewardTrail.RewardType.ShipBoost:
                    GetShipBoostReward();
                    break;
                case PlayerCoinRewardTrail.RewardType.ShipReachHaborRate: //加船到岸收益率
                    GetShipReachHarborReward();
                    break;
                case PlayerCoinRewardTrail.RewardType.ShipPackage:
                    // Passes the ship level and the package count.
                    GameDataMgr.S.GetPlayerInfoData().AddNewShipPack(m_Level, (int)m_Count);   //传递的是船的等级，数量                   
                    break;
                case PlayerCoinRewardTrail.RewardType.ToolBuiltBoat:
                    // Each tool adds its configured duration times the count to the matching
                    // player timer; for example, count 3 at 60 per use adds 180.
                    GameDataMgr.S.GetPlayerInfoData().BuyShipDicountTime += TDGlobalConfigTable.GetBuildShipTime() * (int)m_Count;                    
                    break;
                case PlayerCoinRewardTrail.RewardType.ToolTelescope:
                    GameDataMgr.S.GetPlayerInfoData().TreasureToolTime += TDGlobalConfigTable.GetToolTelescopeTime() * (int)m_Count;
                    break;
                case PlayerCoinRewardTrail.RewardType.ToolIncomeBoost:
                    GameDataMgr.S.GetPlayerInfoData().ShipIncomeTime += TDGlobalConfigTable.GetCargoTime() * (int)m_Count;                    
                    break;
            }
        }

        private void GetTpReward()
        {
            // TP is granted through an event carrying the count as an int.
            TSingleton<EventSystem>.S.Send(EventID.OnAddTPCount, (int)m_Count);
            Ixberex.Log.w("======get tp reward=======" + m_Count);
        }
        private void GetHarborBoostReward()
        {
            // Adds count × boost time to the stored harbour boost seconds, then notifies
            // listeners.
            GameDataMgr.S.GetPlayerInfoData().HarborBoostSeconds += (int)m_Count * TDGlobalConfigTable.GetHarborBoostTime();
            Ixberex.Log.w("========get harbor boost reward========"+ (int)m_Count * TDGlobalConfigTable.GetHarborBoostTime());
            TSingleton<EventSystem>.S.Send(EventID.OnHarborX2TimeAdd);
            // FindObjectOfType returns the first active Boost in the loaded scenes. When there is
            // none, only the stored seconds and the event apply.
            Boost boost = UnityEngine.Object.FindObjectOfType<Boost>();
            if (boost != null)
            {
                boost.m_IsHarborBoost = true;
            }
        }
        private void GetShipBoostReward()
        {
            GameDataMgr.S.GetPlayerInfoData().BoostSeconds += (int)m_Count * TDGlobalConfigTable.GetShipBoostTime();
            Ixberex.Log.w("++++++++++++ship boost+++++++++++++");
            TSingleton<EventSystem>.S.Send(EventID.OnSpeedX2TimeAdd, null);
            Boost boost = UnityEngine.Object.FindObjectOfType<Boost>();
            if (boost != null)
            {
                boost.m_IsShipBoost = true;
            }
        }

        private void GetShipReachHarborReward()
        {
            Ixberex.Log.w("=======get ship income reward=======");
            TDLuckyWheel turnTable = TDLuckyWheelTable.GetData(1003);
            // The amount added comes from lucky-wheel row 1003, not from m_Count, so each such
            // reward adds the same value.
            GameDataMgr.S.GetPlayerInfoData().ReachHarborRateTime += turnTable.GetRewardProperty();        
        }
    }
}
