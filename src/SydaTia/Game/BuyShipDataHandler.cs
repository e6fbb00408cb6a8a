using System;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 船只商店的数据和购买：每行一艘当前世界的船，可用金币、钻石或看广告购买，买到的船放进第一个空格子
    /// </summary>
    public class BuyShipDataHandler : TMonoSingleton<BuyShipDataHandler>
    {
        /// <summary>
        /// A ship's gold price is its income this many times, raised for each one bought with
        /// gold.
        /// </summary>
        private const int GOLD_COST_INCOME_TIMES = 20;
        private const float GOLD_COST_RISE = 1.07f;

        /// <summary>
        /// Gold buys ships up to this many levels below the best ship made in the world.
        /// </summary>
        private const int GOLD_BUY_LEVELS_BELOW_MAX = 2;

        public class BuyShipItem
        {
            public int ID;
            public TDShip ShipData;
            public int DiamondCost;
            public bool m_IsLast;

            /// <summary>
            /// The price and whether the ship has been made, as they stand when read.
            /// </summary>
            public long GoldCost
            {
                get { return S.GetGoldCost(ID); }
            }

            public bool LightIcon
            {
                get { return ID <= S.MaxUnlockedShipId; }
            }

            /// <summary>
            /// Gold up to the best gold ship, diamonds up to the best ship made, locked beyond.
            /// </summary>
            public ButtonType GetButtonType
            {
                get
                {
                    if (ID <= S.CanGoldBuyMaxId)
                    {
                        return ButtonType.Gold;
                    }
                    return ID <= S.MaxUnlockedShipId ? ButtonType.Diamond : ButtonType.Locked;
                }
            }
        }

        private int m_AdShipId = -1;

        public int CurrentWorldIndex
        {
            get { return GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex; }
        }

        /// <summary>
        /// The best ship made so far in this world.
        /// </summary>
        public int MaxUnlockedShipId
        {
            get { return GameDataMgr.S.GetShipBoughtData().GetUnlockedShipIdInWorld(); }
        }

        public int CanGoldBuyMaxId
        {
            get { return Mathf.Max(TDShipTable.GetFirstShipIdInWorld(CurrentWorldIndex), MaxUnlockedShipId - GOLD_BUY_LEVELS_BELOW_MAX); }
        }

        /// <summary>
        /// The best ship a free upgrade may make, from the best ship's free-upgrade level.
        /// </summary>
        public int CanFreeUpMaxShipId
        {
            get
            {
                TDShip ship = TDShipTable.GetShipData(MaxUnlockedShipId);
                return CurrentWorldIndex * 1000 + ship.GetDataInWorld(ship.shipFreeUpgradArray, CurrentWorldIndex);
            }
        }

        /// <summary>
        /// The ship a rewarded ad gives for free, -1 when none.
        /// </summary>
        public int AdShipId
        {
            get { return m_AdShipId; }
            set { m_AdShipId = value; }
        }

        /// <summary>
        /// Offers the best gold ship for an ad, when a rewarded ad is ready.
        /// </summary>
        public void CalcLuckyAD()
        {
            m_AdShipId = TSingleton<AdsMgrExtend>.S.CheckAdsIsReady() ? CanGoldBuyMaxId : -1;
        }

        /// <summary>
        /// The row of the list: one a ship of the world, then the trailing row of the next world.
        /// </summary>
        public BuyShipItem GetUIItemData(int index)
        {
            int firstId = TDShipTable.GetFirstShipIdInWorld(CurrentWorldIndex);
            BuyShipItem item = new BuyShipItem();
            item.m_IsLast = index >= TDShipTable.GetWorldShipCount(CurrentWorldIndex);
            item.ID = item.m_IsLast ? TDShipTable.GetLastShipIdInWorld(CurrentWorldIndex) : firstId + index;
            item.ShipData = TDShipTable.GetShipData(item.ID);
            item.DiamondCost = item.ShipData.costDiamond;
            return item;
        }

        /// <summary>
        /// The income times the base rate, up 7% for each bought with gold, down by the build
        /// discount tool and talent.
        /// </summary>
        public long GetGoldCost(int shipId)
        {
            TDShip ship = TDShipTable.GetShipData(shipId);
            ShipBoughtData.ShipBoughtDataItem bought = GameDataMgr.S.GetShipBoughtData().GetShipBoughtByGoldData(CurrentWorldIndex, shipId);
            int count = bought == null ? 0 : (int)bought.shipBoughtCount;
            double cost = ship.GetDataInWorld(ship.incomeArray, CurrentWorldIndex) * GOLD_COST_INCOME_TIMES * Math.Pow(GOLD_COST_RISE, count);
            cost *= (1f - GameDataMgr.S.GetPlayerInfoData().GetBuyshipScale()) * (1f - GameDataMgr.S.GetTalentData().GetBoatDiscountScale());
            return (long)cost;
        }

        public bool OnGoldBuyClick(int shipId)
        {
            long cost = GetGoldCost(shipId);
            if (GameDataMgr.S.GetPlayerInfoData().GetGoldCount() < cost)
            {
                return false;
            }
            int containerIndex;
            if (!TMonoSingleton<ShipMergeBtnContainerMgr>.S.JudgeAndSpawnShipInContainer(shipId, out containerIndex))
            {
                return false;
            }
            TSingleton<EventSystem>.S.Send(EventID.OnAddGoldCount, -cost);
            OnShipBought(shipId, containerIndex, true);
            return true;
        }

        public bool OnDiamondBuyClick(int shipId)
        {
            int cost = TDShipTable.GetShipData(shipId).costDiamond;
            if (GameDataMgr.S.GetPlayerInfoData().m_DiamondCount < cost)
            {
                return false;
            }
            int containerIndex;
            if (!TMonoSingleton<ShipMergeBtnContainerMgr>.S.JudgeAndSpawnShipInContainer(shipId, out containerIndex))
            {
                return false;
            }
            TSingleton<EventSystem>.S.Send(EventID.OnAddDiamondCount, -cost);
            OnShipBought(shipId, containerIndex, false);
            return true;
        }

        /// <summary>
        /// Needs a free slot and a ready rewarded ad; the ship comes when the ad has rewarded.
        /// </summary>
        public bool OnAdBuyClick(int shipId)
        {
            if (TMonoSingleton<ShipMergeBtnContainerMgr>.S.JudgeIsCanPutShip() < 0 || !TSingleton<AdsMgrExtend>.S.CheckAdsIsReady())
            {
                return false;
            }
            AdDisplayer.Builder().SetOnAdShowResultCallback((isShowSuccess, isRewardSuccess, rewardId) =>
            {
                int containerIndex;
                if (isRewardSuccess && TMonoSingleton<ShipMergeBtnContainerMgr>.S.JudgeAndSpawnShipInContainer(shipId, out containerIndex))
                {
                    OnShipBought(shipId, containerIndex, false);
                }
            }).SetForceShow(true).SetPlacementID("ShopReward").Show("BuyShipByAd");
            return true;
        }

        /// <summary>
        /// Records the purchase and shows the new token, which the spawn left hidden; a ship that
        /// a free upgrade can raise is offered one, which replaces the token when taken.
        /// </summary>
        private void OnShipBought(int shipId, int containerIndex, bool isBoughtByGold)
        {
            TSingleton<EventSystem>.S.Send(EventID.OnNewShipBought, CurrentWorldIndex, shipId, 1, containerIndex, isBoughtByGold);
            ShipMergeBtnContainer container = TMonoSingleton<ShipMergeBtnContainerMgr>.S.GetContainerByIndex(containerIndex);
            container.ShipMergeBtn.gameObject.SetActive(true);
            if (shipId + 1 <= CanFreeUpMaxShipId)
            {
                RandomUpPanel panel = (RandomUpPanel)TMonoSingleton<UIMgr>.S.OpenPanel(UIID.RandomUpPanel, shipId);
                panel.AddListener((scale, noUp) =>
                {
                    if (!noUp)
                    {
                        container.CreatShip(shipId + scale);
                    }
                });
            }
        }
    }
}
