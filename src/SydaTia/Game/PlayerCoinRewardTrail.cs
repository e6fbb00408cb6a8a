/*
 * Lists the reward types a trail can stand for; each member's number is fixed so table values map
 * straight onto it, and PlayRewardTrailMgr routes only Diamond differently.
 */
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 奖励飞向顶部栏的轨迹；奖励类型的数值与转盘表、稀有商店表的类型列一致
    /// </summary>
    public class PlayerCoinRewardTrail : MonoBehaviour
    {
        public enum RewardType
        {
            Diamond = 0,
            Gold = 1,
            TP = 2,
            ShipBoost = 3,
            HarborBoost = 4,
            ShipReachHaborRate = 5,
            ShipPackage = 6,
            ToolTelescope = 7,
            ToolBuiltBoat = 8,
            ToolIncomeBoost = 9,
        }
    }
}
