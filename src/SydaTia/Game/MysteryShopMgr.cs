/*
 * Schedules the mystery shop to open every three hours of wall-clock time once the player reaches
 * level 6, and builds its offer list. The last show time, in seconds, is kept in player data so
 * the countdown survives restarts. Each show records the new time and schedules the next, so the
 * timer chain keeps itself going.
 */
using Ixberex;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    public class MysteryShopMgr : TSingleton<MysteryShopMgr>
    {
        private long lastShowTicks = -1;

        private List<RewardItem> m_RewardItemList = new List<RewardItem>();

        public override void OnSingletonInit()
        {
            Log.i("[MysteryShopMgr] == > init success");
        }

        public void Init()
        {
            TMonoSingleton<MysteryShopShipPackageMgr>.S.Init();
            InitCheckTime();
            if (GameDataMgr.S.GetPlayerInfoData().Level >= 6)
            {
                CheckForShowMystery();
            }
            else
            {
                // The handler stays registered, but only the upgrade that lands exactly on level 6
                // shows the shop and starts the chain.
                TSingleton<EventSystem>.S.Register((int)EventID.PlayerUpgrade, FirstShowMystery);
            }
        }
        
        private void FirstShowMystery(int key, params object[] param)
        {
            if (GameDataMgr.S.GetPlayerInfoData().Level == 6)
            {
                TSingleton<EventSystem>.S.Send((int)EventID.OnTimeToShowMysteryShop);
                lastShowTicks = Helper.GetCurrentTimeSecond();
                GameDataMgr.S.GetPlayerInfoData().SetLastMysteryShopShowTicks(lastShowTicks);
                CheckForShowMystery();
            }
        }

        private void InitCheckTime()
        {
            lastShowTicks = GameDataMgr.S.GetPlayerInfoData().GetLastMysteryShopShowTicks();
            // With no saved time yet, now is treated as the last show, so the first periodic show
            // comes three hours later.
            if (lastShowTicks <= 0)
            {
                lastShowTicks = Helper.GetCurrentTimeSecond();
                GameDataMgr.S.GetPlayerInfoData().SetLastMysteryShopShowTicks(lastShowTicks);
            }
        }

        private void CheckForShowMystery()
        {
            // Delay until three hours (10800 s) after the last show. Example: shown at 1,000,000
            // and now 1,003,600 gives 7,200 seconds.
            long ticks = lastShowTicks + 10800 - Helper.GetCurrentTimeSecond();
            TMonoSingleton<Timer>.S.Post2Scale((time) => { CheckForShowMysteryTicks(time); }, ticks, 1);
        }

        public void CheckForShowMysteryTicks(int v)
        {
            // Within 30 seconds of launch the show is deferred by 30 seconds and checked again.
            if (Time.realtimeSinceStartup < 30)
            {
                TMonoSingleton<Timer>.S.Post2Scale((time) => { CheckForShowMysteryTicks(time); }, 30, 1);
                return;
            }
            TSingleton<EventSystem>.S.Send((int)EventID.OnTimeToShowMysteryShop);
            lastShowTicks = Helper.GetCurrentTimeSecond();
            GameDataMgr.S.GetPlayerInfoData().SetLastMysteryShopShowTicks(lastShowTicks);
            CheckForShowMystery();
        }

        public List<RewardItem> PrepareItemForShow()
        {
            // The same list is cleared and returned on each call, so a list a caller kept from an
            // earlier call changes with it.
            m_RewardItemList.Clear();
            List<TDRareSelling> itemTypeList = TDRareSellingTable.GetPrepareItemList();
            for (int i = 0; i < itemTypeList.Count; i++)
            {
                long rewardNum = 0;

                // Each row's value is a "min|max" pair of multipliers.
                string[] valueDetail = itemTypeList[i].value.Split('|');
                int randomMulti = RandomHelper.Range(int.Parse(valueDetail[0]), int.Parse(valueDetail[1]) + 1);
                if (itemTypeList[i].itemType == (int)PlayerCoinRewardTrail.RewardType.Gold)
                {
                    // Gold is the multiplier times total ship income per second, with a floor of
                    // 20000. With multiplier 3, income 5000 gives 15000, raised to 20000; income
                    // 10000 gives 30000.
                    rewardNum = (long)Mathf.Clamp(randomMulti * TMonoSingleton<ShipsMgr>.S.GetAllShipIncomePerSec(), 20000f, randomMulti * TMonoSingleton<ShipsMgr>.S.GetAllShipIncomePerSec());
                }
                else
                {
                    rewardNum = randomMulti;
                }
                int shipId = 1000;
                if (itemTypeList[i].itemType == (int)PlayerCoinRewardTrail.RewardType.ShipPackage)
                {
                    rewardNum = 4;
                    // Two ids below the best ship buyable with gold, but not below the first ship
                    // of the current world. Example: best 1010 and first 1005 gives 1008; best
                    // 1006 gives 1004, raised to 1005.
                    shipId = Mathf.Clamp(TMonoSingleton<BuyShipDataHandler>.S.CanGoldBuyMaxId - 2, TDShipTable.GetFirstShipIdInWorld(TMonoSingleton<BuyShipDataHandler>.S.CurrentWorldIndex),
                        TMonoSingleton<BuyShipDataHandler>.S.CanGoldBuyMaxId);
                }
                else
                {
                    shipId = 1000;
                }
                RewardItem rewardItem = new RewardItem((PlayerCoinRewardTrail.RewardType)itemTypeList[i].itemType, rewardNum, 0, shipId);
                m_RewardItemList.Add(rewardItem);
            }
            return m_RewardItemList;
        }
        public void TestMystery()
        {
            PrepareItemForShow();
            TSingleton<EventSystem>.S.Send((int)EventID.OnTimeToShowMysteryShop, m_RewardItemList);
        }
    }

}
