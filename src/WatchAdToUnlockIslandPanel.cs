/*
 * Offers to unlock a harbor by watching a reward ad. The harbor id arrives as the first open
 * argument. The ad button shows an ad when one is ready, and a rewarded view sends
 * OnRotateToTargetPos with a HarborUnlockTip's position if one exists, deducts half the discounted
 * cost, sends the unlocked event and closes the panel. Button listeners are wired in OnUIInit;
 * only the id is set per open.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using SydaTia.Game;

public class WatchAdToUnlockIslandPanel : AbstractPanel
{
    [SerializeField] private Button m_AdButton;
    [SerializeField] private Button m_BgCloseButton;
    [SerializeField] private Button m_CloseButton;
    [SerializeField] private Text m_TitleText;

    /// <summary>
    /// Stays -1 until an open sets it; each open overwrites it.
    /// </summary>
    private int m_HarborId = -1;

    protected override void OnUIInit()
    {
        base.OnUIInit();
        InitWidgets();
    }

    protected override void OnPanelOpen(params object[] args)
    {
        base.OnPanelOpen(args);
        // The first argument must be present and be a boxed int, otherwise this line throws.
        m_HarborId = (int)args[0];
    }

    private void InitWidgets()
    {
        m_TitleText.GetComponent<AutoTranslation>().SetKey("UnlockIslandPanel_Title");

        m_BgCloseButton.onClick.AddListener(() =>
        {
            this.CloseSelfPanel();
        });

        m_CloseButton.onClick.AddListener(() =>
        {
            this.CloseSelfPanel();
        });

        m_AdButton.onClick.AddListener(() =>
        {
            // If no ad is ready the click only logs a warning.
            var rewardAdIsReady = TSingleton<AdsMgrExtend>.S.AdsIsReadyByName();
            if (rewardAdIsReady)
            {
                AdDisplayer.Builder()
                    .SetOnAdShowResultCallback(OnAdFinishedEvent)
                    .SetForceShow(true)
                    .SetPlacementID("ShopReward")
                    .Show("WatchAdToUnlcokIslandPanel");
            }
            else
            {
                Log.w("Reward0 =" + rewardAdIsReady);
            }
        });
    }

    void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
    {
        // Failed or unrewarded views only log the result; nothing is charged and the panel stays
        // open.
        if (isShowSuccess && isRewardSuccess)
        {
            var harborUnlockTip = FindObjectOfType<HarborUnlockTip>();
            if (harborUnlockTip != null)
            {
                this.SendEvent(EventID.OnRotateToTargetPos, harborUnlockTip.transform.position);
            }
            HandleUnlock();
            this.CloseSelfPanel();
        }
        else
        {
            Log.i("isShowSuccess = " + isShowSuccess + "  isRewardSuccess= " + isRewardSuccess + "  rewardID=" + rewardID);
        }
    }

    void HandleUnlock()
    {
        CalculateCost();
        this.SendEvent(EventID.OnHarborUnlocked, m_HarborId);
        DataAnalysisMgr.S.CustomEventLifeCircleSingle("HarborUnlocked:" + m_HarborId);
        // The success panel opens one second later, and only once guide 5 is finished.
        if (TMonoSingleton<GuideMgr>.S.IsGuideFinish(5))
        {
            TMonoSingleton<GameplayMgr>.S.GetComponent<MonoBehaviour>().CallWithDelay(() =>
            {
                TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.HarborUnlockSuccessPanel, null, m_HarborId);
            }, 1.0f);
        }
    }

    void CalculateCost()
    {
        long harborUnlockCost = TDHarborTable.GetHarborUnlockCost(m_HarborId);
        float discount = GameDataMgr.S.GetTalentData().GetIslandUnlockDiscountScale();
        // The cast applies before halving: a cost of 1001 with a 0.1 discount gives 900.9,
        // truncated to 900, then 450 is deducted.
        harborUnlockCost = (long)(harborUnlockCost * (1 - discount)) / 2;

        this.SendEvent(EventID.OnAddGoldCount, -harborUnlockCost);
    }
}
