/*
 * Runs the treasure chest reward popup. OnPanelOpen reads the box type and reward sums from its
 * arguments and shows the closed box idling. It makes the close button visible only for small
 * boxes and the ad button only for big ones. Clicking the box plays the opening animation, makes
 * the mask clickable, and 0.6 seconds later OnOpenBox shows ChestPanelBody with the sums. The
 * reward is taken through the close button, a mask click on a small box or a rewarded ad: this
 * plays the reward animations and marks the box collected, and the panel then closes when
 * OnRewardShowAnimCompplete arrives. A mask click on a big box or a failed ad closes the panel
 * without a reward.
 */
using SydaTia.Game;
using Ixberex;
using Ixberex.Extension;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class ChestPanel : AbstractPanel
    {
        [SerializeField]
        ChestPanelBody m_ChestPanelBody = null;

        [SerializeField]
        Button m_BtnClose;

        [SerializeField]
        Button m_BtnMask;

        [SerializeField]
        Button m_BtnAD;

        [SerializeField]
        Transform m_HideRoot;

        [SerializeField]
        RewardAnimation[] m_AnimationList;

        TreasureBoxController.BoxType m_BoxType;

        /// <summary>
        /// These sums are set on open; TP stays 0 unless a fourth argument is given.
        /// </summary>
        int m_AddDiamondSum;
        long m_AddCoinSum;

        int m_AddTpSum;

        [SerializeField]
        Spine.Unity.SkeletonGraphic m_TreasureBoxSpine;
        [SerializeField]
        Button m_BoxBtn;
        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_BtnMask.interactable = false;
            m_BtnMask.onClick.AddListener(() =>
            {
                // Small boxes hand out the reward on a mask click. Any other type closes without a
                // reward.
                switch (m_BoxType)
                {
                    case TreasureBoxController.BoxType.Small:
                        AddReward();
                        CloseCurSelfPanel(true);
                        break;
                    default:
                        CloseCurSelfPanel(false);
                        break;
                }
            });

            m_BtnClose.onClick.AddListener(() =>
                {
                    AddReward();
                    CloseCurSelfPanel(true);
                });

            // 打开广告
            m_BtnAD.onClick.AddListener(() =>
                {
                    // Nothing happens when no ad is ready, so the panel stays open.
                    bool isReadyAd = TSingleton<AdsMgrExtend>.S.AdsIsReadyByName("TreasureBox");
                    if (isReadyAd)
                    {
                        AdDisplayer.Builder()
                            .SetOnAdShowResultCallback(OnAdFinishedEvent)
                            .SetForceShow(true)
                            .SetPlacementID("ShopReward")
                            .Show("PlayADInTreasureBoxPanel");
                    }
                });

            // The box button is disabled and the mask enabled, so the box opens once and the
            // player can then dismiss the panel.
            m_BoxBtn.onClick.AddListener(() =>
            {
                PlayBoxSpineAnim(1);
                m_BoxBtn.interactable = false;
                m_BtnMask.interactable = true;
            });
        }

        /// <summary>
        /// Both the show and the reward must succeed. Otherwise the box is still marked collected,
        /// but no reward is added.
        /// </summary>
        void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            if (isShowSuccess && isRewardSuccess)
            {
                AddReward();
                CloseCurSelfPanel(true);
            }
            else
            {
                CloseCurSelfPanel(false);
            }
        }

        /// <summary>
        /// Sends OnTreasureBoxCollected only with a reward, and calls BoxCollected in both cases.
        /// With a reward, the panel is left open here and closes in ShowComplete when the reward
        /// animation event arrives; without one, it closes at once.
        /// </summary>
        private void CloseCurSelfPanel(bool isGetReward)
        {
            if (isGetReward)
            {
                SendEvent(EventID.OnTreasureBoxCollected, 1);
            }

            TSingleton<TreasureBoxesMgr>.S.BoxCollected();
            if (!isGetReward)
            {
                CloseSelfPanel();
            }
        }

        /// <summary>
        /// Hides m_HideRoot and starts the fly-to-top animations. When TP is in the reward, one
        /// animation starts centred with a diamond item and OnAddTPCount is sent here. Otherwise,
        /// the diamond and gold animations start 100 units right and left and fly toward their
        /// counters in the top panel.
        /// </summary>
        void AddReward()
        {
            m_HideRoot.gameObject.SetActive(false);
            if (m_AddTpSum > 0)
            {
                RewardItem diamondItem = new RewardItem(PlayerCoinRewardTrail.RewardType.Diamond, m_AddDiamondSum, 0, 0);
                m_AnimationList[0].transform.localPosition = Vector3.zero;
                m_AnimationList[0].gameObject.SetActive(true);
                m_AnimationList[0].ShowAnimtion(TSingleton<TopUIPanelMgr>.S.GetTopUIPanel().GetDiamondAddEffEndPos(), diamondItem);
                TSingleton<EventSystem>.S.Send(EventID.OnAddTPCount, m_AddTpSum);
            }
            else
            {
                RewardItem diamondItem = new RewardItem(PlayerCoinRewardTrail.RewardType.Diamond, m_AddDiamondSum, 0, 0);
                RewardItem goldItem = new RewardItem(PlayerCoinRewardTrail.RewardType.Gold, m_AddCoinSum, 0, 0);
                m_AnimationList[0].transform.localPosition = Vector3.right * 100;
                m_AnimationList[1].transform.localPosition = Vector3.right * -100;
                m_AnimationList[0].gameObject.SetActive(true);
                m_AnimationList[1].gameObject.SetActive(true);
                m_AnimationList[0].ShowAnimtion(TSingleton<TopUIPanelMgr>.S.GetTopUIPanel().GetDiamondAddEffEndPos(), diamondItem);
                m_AnimationList[1].ShowAnimtion(TSingleton<TopUIPanelMgr>.S.GetTopUIPanel().GetCoinAddEffEndPos(), goldItem);
            }
        }

        /// <summary>
        /// Sends one add event per positive sum; zero or negative sums send nothing.
        /// </summary>
        private void GetReward()
        {
            if (m_AddCoinSum > 0)
            {
                TSingleton<EventSystem>.S.Send(EventID.OnAddGoldCount, m_AddCoinSum);
            }

            if (m_AddDiamondSum > 0)
            {
                TSingleton<EventSystem>.S.Send(EventID.OnAddDiamondCount, m_AddDiamondSum);
            }

            if (m_AddTpSum > 0)
            {
                TSingleton<EventSystem>.S.Send(EventID.OnAddTPCount, m_AddTpSum);
            }
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            m_HideRoot.gameObject.SetActive(true);

            // The arguments unbox by exact type: args[0] must be a boxed byte, args[1] an int and
            // args[2] a long, or the casts throw InvalidCastException.
            m_BoxType = (TreasureBoxController.BoxType)(byte)args[0];

            m_BtnAD.gameObject.SetActive(m_BoxType == TreasureBoxController.BoxType.Big);
            m_BtnClose.gameObject.SetActive(m_BoxType == TreasureBoxController.BoxType.Small);

            m_AddDiamondSum = (int)args[1];
            m_AddCoinSum = (long)args[2];

            // A fourth argument, an int, is read as TP; with three arguments, TP is 0.
            m_AddTpSum = args.Length == 4 ? (int)args[3] : 0;
            Log.w($"m_AddDiamondSum = {m_AddDiamondSum} m_AddCoinSum= {m_AddCoinSum} m_AddTpSum= {m_AddTpSum}");

            // Init hides the body, and it stays hidden until OnOpenBox.
            m_ChestPanelBody.Init(m_BoxType);
            PlayBoxSpineAnim(0);
        }

        protected override void BeforDestroy()
        {
            base.BeforDestroy();

            m_BtnClose.onClick.RemoveAllListeners();
            m_BtnMask.onClick.RemoveAllListeners();
            m_BtnAD.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Registers the handler on each open; it closes the panel once OnRewardShowAnimCompplete
        /// is sent.
        /// </summary>
        protected override void OnOpen()
        {
            RegisterEvent(EventID.OnRewardShowAnimCompplete, ShowComplete);
        }

        private void ShowComplete(int key, params object[] param)
        {
            CloseSelfPanel();
        }

        /// <summary>
        /// Every animation plays on track 0, so each replaces the one before. 0 loops the idle
        /// animation, 1 plays the opening once and calls OnOpenBox 0.6 seconds later, and 2 loops
        /// the opened state; other values do nothing.
        /// </summary>
        void PlayBoxSpineAnim(int animIndex)
        {
            switch (animIndex)
            {
                case 0:
                    m_TreasureBoxSpine.AnimationState.SetAnimation(0, "bx_idle", true);
                    break;
                case 1:
                    m_TreasureBoxSpine.AnimationState.SetAnimation(0, "bx_open", false);
                    this.CallWithDelay(() => { OnOpenBox(); }, 0.6f);
                    break;
                case 2:
                    m_TreasureBoxSpine.AnimationState.SetAnimation(0, "bx_goon", true);
                    break;
                default:
                    break;
            }
        }

        void OnOpenBox()
        {
            PlayBoxSpineAnim(2);
            m_ChestPanelBody.gameObject.SetActive(true);
            m_ChestPanelBody.OnShow(m_BoxType, m_AddDiamondSum, m_AddCoinSum, m_AddTpSum);
        }
    }
}
