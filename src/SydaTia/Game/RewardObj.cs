/*
 * Shows one reward slot in PopRewardPanel. Init sets the label from GetRewardStr and switches on
 * only the icon whose index equals the reward type's enum value. DoRewardShowTrail hands the
 * amount, the slot's anchored position and the type to PlayRewardTrailMgr for every type except
 * TP.
 */
using UnityEngine;
using Ixberex;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// 奖励展示方式
    /// </summary>
    public class RewardObj : MonoBehaviour
    {
        [SerializeField] private Image m_ShowIcon;
        [SerializeField] private Text m_CountLabel;
        [SerializeField] private Image[] m_IconList;
        [SerializeField] private Animation[] m_Ani;
        private PopRewardPanel m_ParentsPanel;

        private RewardItem RwItem;
        private int m_Idx;
        public void Init(RewardItem item,PopRewardPanel panel)
        {
            RwItem = item;
            var signStr = TSingleton<DigitMgr>.S.GetShowDigitSignByLength(item.m_Count.ToString().Length);
            var sum = TSingleton<DigitMgr>.S.GetShowDigitSum(item.m_Count);

            m_CountLabel.text = item.GetRewardStr();
            m_Idx = (int)item.itemType;
            var idx = m_Idx;
            // Exactly one icon is active when the type index falls within m_IconList; a larger
            // index leaves every icon hidden.
            for (int i = 0; i < m_IconList.Length; i++)
            {
                if (idx == i)
                {
                    m_IconList[i].gameObject.SetActive(true);
                }
                else
                {
                    m_IconList[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 汇编奖励展示方式
        /// </summary>
        public void DoRewardShowTrail()
        {
            if (RwItem.itemType == PlayerCoinRewardTrail.RewardType.TP)  //领取TP 没有飞行动画
            {
                return;
            }
            if (RwItem.itemType == PlayerCoinRewardTrail.RewardType.Diamond)
            {
                // The trail starts from anchoredPosition3D, the slot's position relative to its
                // anchors, not its world position.
                Vector3 pos = transform.GetComponent<RectTransform>().anchoredPosition3D;
                TSingleton<PlayRewardTrailMgr>.S.PlayCoinRewDardSumTrail(RwItem.m_Count, pos, RwItem.itemType);
            }
            else
            {
                Vector3 pos = transform.GetComponent<RectTransform>().anchoredPosition3D;
                TSingleton<PlayRewardTrailMgr>.S.PlayCoinRewDardSumTrail(RwItem.m_Count, pos, RwItem.itemType);
            }
        }

        public void DoRewardShow()
        {
            
        }
    }
}
