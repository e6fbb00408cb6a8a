/*
 * Shows one lucky wheel segment's reward as a text label. SetReward keeps the table row and writes
 * text built from its reward type and value.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class WheelNode : MonoBehaviour
    {
        [SerializeField]
        private Text m_RewardText;
        [SerializeField]
        private Image m_RewardImage;
        [SerializeField]
        private Image m_BgImage;

        private TDLuckyWheel m_Data;

        public void SetReward(ResLoader loader, TDLuckyWheel data)
        {
            m_Data = data;
            m_RewardText.text = GetNodeStr(data);
        }

       private string GetNodeStr(TDLuckyWheel data)
        {
            // The row's integer type is read as a reward type. Any type not matched below gives an
            // empty label.
            PlayerCoinRewardTrail.RewardType type = (PlayerCoinRewardTrail.RewardType)data.type;
            switch (type)
            {
                case PlayerCoinRewardTrail.RewardType.Diamond:
                    return "+" + data.GetRewardValue();
                case PlayerCoinRewardTrail.RewardType.ShipReachHaborRate:
                    return "x" + data.GetRewardValue();
                case PlayerCoinRewardTrail.RewardType.ShipBoost:
                    // Boost rewards are counted in units that are multiplied by the configured
                    // boost time. For example, a value of 2 with a boost time of 30 gives "+60s".
                    return  "+" +data.GetRewardValue()*TDGlobalConfigTable.GetShipBoostTime()+"s";
                case PlayerCoinRewardTrail.RewardType.HarborBoost:
                    return "+" + data.GetRewardValue() * TDGlobalConfigTable.GetHarborBoostTime() + "s"; 
                default:
                    return string.Empty;
            }       
        }

    }

}
