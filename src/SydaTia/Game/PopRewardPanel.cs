/*
 * Displays a list of rewards, laid out for one to three items around a centre point, and plays
 * their collection when the player confirms. OnPanelOpen takes the List<RewardItem> from args[0]
 * and hands placement to the timer. Each AllcateItem call binds the next preset RewardObj and
 * re-lays out all placed items. On confirm, gold and diamond rewards fly from their item positions
 * through the matching RewardAnimation, while other types are granted at once. Each finished
 * reward counts toward m_CompleteTime, and the panel closes itself when that count reaches the
 * number of placed items.
 */
using System.Collections.Generic;
using System.Linq;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// 礼包类等类型奖励展示页
    /// </summary>
    public class PopRewardPanel : AbstractPanel
    {
        [SerializeField] private Transform m_CenterPos;
        [SerializeField] private Transform m_HideRoot;
        [SerializeField] private Transform m_InitPos;
        [SerializeField] private Button m_ConfirmButton;

        /// <summary>
        /// Indexed by the reward type's enum value and paired with m_EndTransList at the same
        /// index.
        /// </summary>
        [SerializeField] private RewardAnimation[] m_AnimList;
        [SerializeField] private Transform[] m_EndTransList;
        /// <summary>
        /// Preset slots: reward i is shown in slot i.
        /// </summary>
        [SerializeField] private RewardObj[] m_ItemArray;
        /// <summary>
        /// Spacing between items, in local units.
        /// </summary>
        [SerializeField] private float m_StepValue = 150f;
        private List<RewardItem> m_RewardList;
        /// <summary>
        /// Transforms placed during this open. Their count is the number of completions needed
        /// before the panel closes.
        /// </summary>
        private List<Transform> m_ItemObjList = new List<Transform>();
        /// <summary>
        /// Kept in the same order as m_RewardList, which OnConfirmButtonClick relies on to pair
        /// each reward with its object.
        /// </summary>
        private List<RewardObj> m_RWObjList = new List<RewardObj>();
        private const string POOLNAME = "RewardItem";
        private int m_CompleteTime = 0;

        /// <summary>
        /// 按钮初始位置
        /// </summary>
        private Vector3 m_ConfirmBtnInitPos;

        private RewardItemType m_RewardType;

        protected override void OnPanelOpen(params object[] args)
        {
            // With no arguments the panel opens without building any items.
            if (args == null || args.Length == 0)
            {
                return;
            }
            m_RewardList = args[0] as List<RewardItem>;
            m_RewardType = (RewardItemType)m_RewardList.Count;
            InitPanel();

            m_ConfirmButton.enabled = true;//回来禁用
            // Restored after InitPanel has only scheduled placement, so the three-item offset
            // applied later by RefreshItemPoistion is not undone.
            m_ConfirmButton.transform.localPosition = m_ConfirmBtnInitPos;
        }

        protected override void OnOpen()
        {
            // RewardAnimation sends this event when all its pieces have landed, and each event
            // counts as one finished reward.
            RegisterEvent<EventID>(EventID.OnRewardShowAnimCompplete, OnAnimComplete);
        }

        protected override void OnClose()
        {
            // Resets the completion count and returns every slot and animation object to m_InitPos
            // for the next open.
            m_CompleteTime = 0;

            for (int i = 0; i < m_RWObjList.Count; i++)
            {
                m_RWObjList[i].transform.position = m_InitPos.position;
            }
            m_RWObjList.Clear();
          
            for(int i = 0; i < m_AnimList.Length; i++)
            {
                m_AnimList[i].ClearAnim();
                m_AnimList[i].gameObject.SetActive(false);
                m_AnimList[i].transform.position = m_InitPos.position;
            }
        }

        /// <summary>
        /// Closes the panel once completions reach the placed item count. For example, gold,
        /// diamond and a boost need three calls, one of them made directly from ShowAnimation.
        /// </summary>
        private void OnAnimComplete(int key, params object[] param)
        {
            m_CompleteTime++;
            if(m_CompleteTime >= m_ItemObjList.Count)
            {
                CloseSelfPanel();
            }
        }

        protected override void OnUIInit()
        {
            m_ConfirmButton.onClick.AddListener(OnConfirmButtonClick);
            // Captured once as the base position that OnPanelOpen restores and the three-item
            // layout offsets.
            m_ConfirmBtnInitPos = m_ConfirmButton.transform.localPosition;
        }

        private void OnConfirmButtonClick()
        {
            // Disabling the button stops a second click from starting the animations again.
            m_ConfirmButton.enabled = false;
            for (int i = 0; i < m_RWObjList.Count; i++)
            {
                ShowAnimation(m_RewardList[i], m_RWObjList[i].transform.position);
            }
            m_HideRoot.gameObject.SetActive(false);
        }

        private void InitPanel()
        {
            m_ItemObjList.Clear();
            m_HideRoot.gameObject.SetActive(true);
            // AllcateItem reads v as a 1-based index, one call per reward in m_RewardList.
            TMonoSingleton<Timer>.S.Post2Scale(AllcateItem, 0.01f, m_RewardList.Count);
        }
        /// <summary>
        /// 分配item
        /// </summary>
        private void AllcateItem(int v)
        {          
            // v - 1 maps the call number to list indices, so the first call uses slot 0 and reward
            // 0.
            RewardObj rewardObj = m_ItemArray[v - 1];
            if (rewardObj == null)
            {
                return;
            }
            m_RWObjList.Add(rewardObj);
            rewardObj.transform.SetParent(m_CenterPos);
            rewardObj.Init(m_RewardList[v - 1], this);       
            m_ItemObjList.Add(rewardObj.transform);
            // Layout is recomputed after each addition, so placed items shift as the second and
            // third arrive.
            RefreshItemPoistion();
        }

        private void RefreshItemPoistion()
        {
            var count = m_ItemObjList.Count;

            if (count <= 0)
            {
                Log.e("No item found !");
                return;
            }

            Vector3 initPos = Vector3.zero;
            float mid = count / 2;
            if (count == 1)
            {
                initPos = Vector3.zero;
                m_ItemObjList[0].localPosition = initPos;
            }
            else if (count == 2)
            {
                // Two items sit half a step either side of the centre: with m_StepValue 150 they
                // land at x -75 and x 75.
                initPos = -0.5f * m_StepValue * Vector3.right;
                for (int i = 0; i < count; i++)
                {
                    m_ItemObjList[i].localPosition = initPos + m_StepValue * i * Vector3.right;
                }
            }
            else if (count == 3)
            {
                initPos = Vector3.zero;
                // Three items form a triangle: one at the centre and two one step lower, one step
                // left and right, at (-150,-150) and (150,-150). The confirm button drops one step
                // to stay below them.
                Vector3 second = initPos + new Vector3(-m_StepValue, -m_StepValue, 0);
                Vector3 third = initPos + new Vector3(m_StepValue, -m_StepValue, 0);
                m_ItemObjList[0].localPosition = initPos;
                m_ItemObjList[1].localPosition = second;
                m_ItemObjList[2].localPosition = third;
                m_ConfirmButton.transform.localPosition = m_ConfirmBtnInitPos + new Vector3(0, -m_StepValue, 0);
            }
        }

        private void ShowAnimation(RewardItem item, Vector3 pos)
        {
            // typeIndex picks both the animation and its end point, so m_AnimList and
            // m_EndTransList must follow the enum order.
            var typeIndex = (int)item.itemType;

            // 除了金币钻石以外的奖励直接领取
            if (typeIndex >= 2)
            {
                // The reward is granted at once and counted as finished, so the close count still
                // matches the item count.
                item.GetReward();
                OnAnimComplete(0, null);
            }
            else
            {
                // The reused animation object starts at the reward's position and flies to the end
                // transform for its type.
                m_AnimList[typeIndex].gameObject.SetActive(true);
                m_AnimList[typeIndex].transform.position = pos;
                m_AnimList[typeIndex].ShowAnimtion(m_EndTransList[typeIndex].position, item);
            }
        }
    }
}
