/*
 * Fills the reward card of the chest popup. ChestPanel calls Init on open to hide the card and set
 * its title, then calls OnShow once the box has opened to write the formatted sums and run a
 * ping-pong animation on the card.
 */
using SydaTia.Game;
using Ixberex;
using Ixberex.Extension;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class ChestPanelBody : MonoBehaviour
    {
        [SerializeField]
        RectTransform m_RectTrsBody;

        [SerializeField]
        RectTransform m_RectTrsDiamond;

        [SerializeField]
        RectTransform m_RectTrsCoin;

        [SerializeField]
        RectTransform m_RectTrsTP;

        [SerializeField]
        Text m_TextCoinReward;

        [SerializeField]
        Text m_TextDiamondReward;

        [SerializeField]
        Text m_TextTPReward;

        [SerializeField]
        Text m_TitleLabel;

        string m_StrNameChestIcon = string.Empty;

        /// <summary>
        /// Big boxes get the rare title; every other type gets the normal one.
        /// </summary>
        public void Init(TreasureBoxController.BoxType type)
        {

            gameObject.SetActive(false);

            switch (type)
            {
                case TreasureBoxController.BoxType.Big:
                    m_TitleLabel.text = TDLanguageTable.Get("TreasureBoxPanel_TitleRare");
                    break;
                default:
                    m_TitleLabel.text = TDLanguageTable.Get("TreasureBoxPanel_TitleNormal");
                    break;
            }
        }

        public void OnShow(TreasureBoxController.BoxType chestType, int DiamondSum, long coinsSum, int tpSum)
        {
            // Small maps to "ChestSmall", and any other type maps to "ChestBig".
            var chestClassName = chestType == TreasureBoxController.BoxType.Small ? "ChestSmall" : "ChestBig";
            SowRewardInfo(DiamondSum, coinsSum, chestClassName, tpSum);
            UIAnimExtern.PlayPingpong(m_RectTrsBody, 0f, 0.1f, 1.1f, 1);
        }

        /// <summary>
        /// 显示奖励
        /// </summary>
        /// <param name="diamondSum">钻石数值</param>
        /// <param name="coinSum">金币数值</param>
        /// <param name="iconName">Icon名称</param>
        private void SowRewardInfo(int diamondSum, long coinSum, string iconName, int tpSum)
        {
            m_TextDiamondReward.text = TSingleton<DigitMgr>.S.GetShowFormatDigitSumSign(diamondSum);

            // The coin and TP rows are hidden only at exactly 0. The diamond text is always
            // written, and its row is not toggled here.
            if (coinSum == 0)
            {
                m_RectTrsCoin.gameObject.SetActive(false);
            }
            else
            {
                m_RectTrsCoin.gameObject.SetActive(true);
                m_TextCoinReward.text = TSingleton<DigitMgr>.S.GetShowFormatDigitSumSign(coinSum);
            }

            if (tpSum == 0)
            {
                m_RectTrsTP.gameObject.SetActive(false);
            }
            else
            {
                m_RectTrsTP.gameObject.SetActive(true);
                m_TextTPReward.text = TSingleton<DigitMgr>.S.GetShowFormatDigitSumSign(tpSum);
            }
        }
    }
}
