/*
 * Runs the shop's membership tab. Init fills localized labels with member bonus values from the
 * global config and wires the terms and privacy buttons to open web pages. Opening the tab adds
 * the subscribe click handler and registers for the pause-change and subscribe events; closing
 * removes them, and m_IsOpen keeps a repeated open from registering twice. A subscribe click
 * starts a purchase through the purchase manager unless the player already has a subscription.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using SydaTia.Game;
using DG.Tweening;

[System.Serializable]
public class ShopVipTab : TabBase
{
    [SerializeField]
    Button m_SubscripteBtn;
    [SerializeField]
    Text m_AddTpText;

    [SerializeField]
    Text m_ShipPlaceText;

    [SerializeField]
    Text m_OfflineRewardText;
    [SerializeField]
    Text m_OnlineIncomeText;
    [SerializeField]
    Text m_GetDiamondText;

    [SerializeField]
    Text m_SubscripFreeText;
    [SerializeField]
    Text m_SubscripText;
    [SerializeField]
    Text m_RemoveAdText;
    [SerializeField]
    Text m_SubscripteDesText;
    [SerializeField]
    Text m_TermOfUseText;
    [SerializeField]
    Text m_PrivatePoliceText;
    [SerializeField]
    Button m_TermBtn;
    [SerializeField]
    Button m_PrivateBtn;

    /// <summary>
    /// Set by OnTabOpen and cleared by OnTabClose, so handlers are added only once per open.
    /// </summary>
    bool m_IsOpen; 

    public override void Init()
    {
        base.Init();
        InitWidget();
    }

    /// <summary>
    /// Runs once from Init, so the link listeners added here stay for the tab's lifetime. The
    /// subscribe button, unlike these, is wired on each open.
    /// </summary>
    private void InitWidget()
    {
        m_AddTpText.GetComponent<AutoTranslation>().SetKeyValue("MemberPanel_TPText", TDGlobalConfigTable.GetMemberTp());

        m_ShipPlaceText.GetComponent<AutoTranslation>().SetKeyValue("MemberPanel_ShipCapacityText", TDGlobalConfigTable.GetMemberShipPosCount());
 

        m_SubscripText.GetComponent<AutoTranslation>().SetKey("Subscription_ButtonTextLine2");
        m_SubscripFreeText.GetComponent<AutoTranslation>().SetKey("MemberPanel_Button");

        m_GetDiamondText.GetComponent<AutoTranslation>().SetKeyValue("MemberPanel_DiamondText", TDGlobalConfigTable.GetMemberDiamond());

        m_OfflineRewardText.GetComponent<AutoTranslation>().SetKey("MemberPanel_OfflineText");
        m_OnlineIncomeText.GetComponent<AutoTranslation>().SetKey("MemberPanel_OnlineText");


        m_SubscripteDesText.GetComponent<AutoTranslation>().SetKey("Subscription_DetailText");
        // A "\n" written in the text becomes a line break.
        m_SubscripteDesText.text = m_SubscripteDesText.text.Replace("\\n", "\n");
        m_RemoveAdText.GetComponent<AutoTranslation>().SetKey("Subscription_RemoveADText");
        m_TermOfUseText.GetComponent<AutoTranslation>().SetKey("Subscription_TermofUseText");
        m_PrivatePoliceText.GetComponent<AutoTranslation>().SetKey("Subscription_PrivatePolicyText");

        m_TermBtn.onClick.AddListener(()=> 
        {
            this.OpenLink("https://policies.example/terms-of-use.html");
        });

        m_PrivateBtn.onClick.AddListener(() =>
        {
            this.OpenLink("https://policies.example/privacy-policy.html");
        });
        UpdateUI();
    }

    private void OpenLink(string url)
    {
        Application.OpenURL(url);
    }



    private void UpdateUI()
    {
    }

    /// <summary>
    /// Both the pause change and the subscribe event refresh the UI. The refresh after subscribing
    /// goes through GameDataMgr.CallWithDelay rather than running at once.
    /// </summary>
    private void HandleEvent(int eventid, params object[] param)
    {
        if ((EngineEventID)eventid == EngineEventID.OnAfterApplicationPauseChange)
        {
            UpdateUI();
        }

        if ((EventID)eventid == EventID.DoSubscripte)
        {
            GameDataMgr.S.CallWithDelay(() =>
            {
                UpdateUI();
            }, -1f);
        }
    }

    public override void OnTabOpen()
    {
        base.OnTabOpen();
        if (!m_IsOpen)
        {
            m_IsOpen = true;
        }
        else
        {
            return;
        }
        m_SubscripteBtn.onClick.AddListener(OnSubscripteBtnClick);
        Ixberex.TSingleton<Ixberex.EventSystem>.S.Register(Ixberex.EngineEventID.OnAfterApplicationPauseChange, HandleEvent);
        Ixberex.TSingleton<Ixberex.EventSystem>.S.Register(EventID.DoSubscripte, HandleEvent);
    }

    /// <summary>
    /// Removes what OnTabOpen added, which the next open adds again.
    /// </summary>
    public override void OnTabClose()
    {
        base.OnTabClose();
        m_IsOpen = false;
        m_SubscripteBtn.onClick.RemoveAllListeners();
        Ixberex.TSingleton<Ixberex.EventSystem>.S.UnRegister(Ixberex.EngineEventID.OnAfterApplicationPauseChange, HandleEvent);
        Ixberex.TSingleton<Ixberex.EventSystem>.S.UnRegister(EventID.DoSubscripte, HandleEvent);
    }

    public override void OnPanelClose()
    {
        base.OnPanelClose();
    }

    /// <summary>
    /// UpdateUI runs before the subscription check. An existing subscription ends the click there;
    /// otherwise a purchase is requested with the subs type and a null third argument.
    /// </summary>
    void OnSubscripteBtnClick()
    {
        Log.w("--------click subs--------");
        UpdateUI();

        if (TMonoSingleton<SubscripteMgr>.S.GetHasSubscripted())
            return;

        TMonoSingleton<Ixberex.PurchaseMgr>.S.subscriber.MakePurchase("YOUR_SUBSCRIPTION_PRODUCT_ID", "subs", null);
    }
}
