/*
 * Offers to raise one ship by one or two levels, paid with diamonds or with a rewarded ad.
 * OnPanelOpen reads the ship id and decides the step with HandleUpData. It then prices the target
 * with CalcDiamondCost, fills both icons and only then calls InitWidget, which wires the buttons
 * based on the price. Callers subscribe through AddListener and are told (scale, false) after a
 * paid or ad upgrade, or (0, true) when the player closes. OnClose strips the button listeners
 * because every open adds them again.
 */
using DG.Tweening;
using SydaTia.Game;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Random upgrade panel.
/// </summary>
public class RandomUpPanel : AbstractPanel {
    /// <summary>
    /// scale is the number of levels gained, and noUp is true only when the player closed without
    /// upgrading.
    /// </summary>
    public delegate void FreeUpDelegate(int scale, bool noUp);
    #region UI Widget

    [SerializeField] private Image m_NowImage;
    [SerializeField] private Image m_NextImage;
    [SerializeField] private Text m_NowLvText;
    [SerializeField] private Text m_NextLvText;
    [SerializeField] private Text m_TitleText;
    [SerializeField] private Text m_AdText;
    [SerializeField] private Text m_DiamondText;
    [SerializeField] private Text m_CloseText;
    [SerializeField] private Button m_AdButton;
    [SerializeField] private Button m_DiamondButon;
    [SerializeField] private Button m_CloseButton;
    [SerializeField] private Image m_ButtonDisImage;
    [SerializeField] private GameObject m_Effect;

    private int m_ShipId;
    /// <summary>
    /// Either 1 or 2 as set by HandleUpData; used for the target id and passed to the delegate.
    /// </summary>
    private int m_UpScale;
    private int m_FreeUpDiamondCost;

    /// <summary>
    /// Multicast: each AddListener call adds another handler, and nothing in this class removes
    /// them.
    /// </summary>
    private FreeUpDelegate m_FreeUpDelegate;
    #endregion
    protected override void OnUIInit() {
        base.OnUIInit();
    }

    private void CalcDiamondCost(int toUpId)
    {
        // Cost is half the target ship's diamond price, rounded down and capped at 10: a price of
        // 15 costs 7, and 40 gives 20, capped to 10.
        m_FreeUpDiamondCost = Mathf.Min(10, Mathf.FloorToInt(TDShipTable.GetShipData(toUpId).costDiamond * 0.5f));
    }

    private bool CheckButtonEnable()
    {
        // A balance exactly equal to the cost still counts as affordable.
        if(m_FreeUpDiamondCost > GameDataMgr.S.GetPlayerInfoData().m_DiamondCount)
        {
            return false;
        }
        return true;
    }

    private void InitWidget()
    {
        m_TitleText.GetComponent<AutoTranslation>().SetKey("ShipFreeUpgradePanel_Title");
        m_CloseText.GetComponent<AutoTranslation>().SetKey("Panel_TapClose");
        // Affordability is checked once per open, so the diamond button's behaviour stays fixed
        // until the panel closes.
        if (CheckButtonEnable())
        {
            m_DiamondButon.onClick.AddListener(delegate ()
            {
                // Diamonds are deducted, via a negative OnAddDiamondCount event, only when a
                // delegate is registered.
                if (m_FreeUpDelegate != null)
                {
                    m_FreeUpDelegate(m_UpScale, false);
                    EventSystem.S.Send(EventID.OnAddDiamondCount, -m_FreeUpDiamondCost);
                }


                AudioMgr.S.PlaySoundShoot(TDConstTable.QueryString<ConstType>(ConstType.SOUND_BUTTONCLICK, string.Empty));
                // Once guide step 2 is finished, the upgrade animation plays; before that the
                // panel closes at once through UIMgr.
                if (TMonoSingleton<GuideMgr>.S.IsGuideFinish(2))
                {
                    PlayUpShipAnim();
                }
                else
                {
                    UIMgr.S.ClosePanel(this);
                }
                    
            });
        }
        else
        {
            // When unaffordable, the disabled overlay shows, PopButton is turned off and a click
            // only plays the warning sound.
            m_ButtonDisImage.enabled = true;
            m_DiamondButon.GetComponent<PopButton>().enabled = false;
            m_DiamondButon.onClick.AddListener(delegate ()
            {
                AudioMgr.S.PlaySoundShoot(TDConstTable.QueryString<ConstType>(ConstType.SOUND_WARNING, string.Empty));
            });
        }
        
        m_AdButton.onClick.AddListener(delegate
        {
            // Readiness is checked under the name "RandomUp", while the ad itself is shown with
            // the "ShopReward" placement.
            bool isReady = AdsMgrExtend.S.AdsIsReadyByName("RandomUp");

            if (isReady)
            {
                AdDisplayer.Builder().SetOnAdShowResultCallback(OnAdFinishedEvent).SetForceShow(true).SetPlacementID("ShopReward").Show("PlayADInRandomUpPanel");
            }
            else
            {
                Log.w("Reward0 =" + isReady);
            }
            
        });
        // Declining notifies listeners with a scale of 0 and noUp set to true before closing.
        m_CloseButton.onClick.AddListener(delegate ()
        {
            if (m_FreeUpDelegate != null)
            {
                m_FreeUpDelegate(0, true);
            }
            AudioMgr.S.PlaySoundShoot(TDConstTable.QueryString<ConstType>(ConstType.SOUND_BUTTONCLICK, string.Empty));
            CloseSelfPanel();
        });
    }

    /// <summary>
    /// Only a shown and rewarded ad upgrades and animates; any other result just logs and keeps the
    /// panel open.
    /// </summary>
    private void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
    {
        if (isShowSuccess && isRewardSuccess)
        {
            if (m_FreeUpDelegate != null)
            {
                m_FreeUpDelegate(m_UpScale, false);
            }
            AudioMgr.S.PlaySoundShoot(TDConstTable.QueryString<ConstType>(ConstType.SOUND_BUTTONCLICK, string.Empty));

            PlayUpShipAnim();
        }
        else
        {
            Log.i("isShowSuccess = " + isShowSuccess + "  isRewardSuccess= " + isRewardSuccess + "  rewardID=" +rewardID);
        }
    }

    protected override void OnPanelOpen(params object[] args)
    {
        base.OnPanelOpen(args);

        m_ShipId = (int)args[0];

        var shipData = TDShipTable.GetData(m_ShipId);
        m_NowImage.sprite = GetSpriteByName(shipData.imageAsset);
        m_NowLvText.text = "Lv:" + shipData.shipID % 1000;

        // Must run before the cost and next-ship lookups, since both use m_UpScale.
        HandleUpData();
        
        CalcDiamondCost(m_ShipId + m_UpScale);
        var nextShipData = TDShipTable.GetData(m_ShipId + m_UpScale);
        m_NextImage.sprite = GetSpriteByName(nextShipData.imageAsset);
        m_NextLvText.text = "Lv:" + nextShipData.shipID % 1000;
        m_DiamondText.text = m_FreeUpDiamondCost.ToString();
        // Called after the cost is known because CheckButtonEnable reads m_FreeUpDiamondCost.
        InitWidget();
    }

    /// <summary>
    /// Removing the listeners keeps a reopened panel from stacking a second set of handlers from
    /// InitWidget.
    /// </summary>
    protected override void OnClose()
    {
        base.OnClose();
        m_DiamondButon.onClick.RemoveAllListeners();
        m_AdButton.onClick.RemoveAllListeners();
        m_CloseButton.onClick.RemoveAllListeners();
    }

    public void AddListener(FreeUpDelegate del)
    {
        m_FreeUpDelegate += del;
    }

    void HandleUpData()
    {
        var unloackData = TDShipTable.GetShipData(GameDataMgr.S.GetUnlockedShipIndex());
        var maxUpLevel = unloackData.GetDataInWorld<int>(unloackData.shipFreeUpgradArray,
                            GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex);





        // Chooses a two-level jump when it stays within CanFreeUpMaxShipId: ship 1004 with a max
        // of 1006 gets 2, with a max of 1005 it gets 1.
        m_UpScale = 1;
        if (m_ShipId + 2 <= TMonoSingleton<BuyShipDataHandler>.S.CanFreeUpMaxShipId)
            m_UpScale = 2;
        Log.w("======upgrade scale======" + m_UpScale);
    }

    //获取下一个船图标的函数
    public Sprite GetSpriteByName(string _strIconName)
    {
        // Builds a new sprite from the loaded texture each call, in the same way as the bonus
        // merge panel's loader.
        ResLoader loader = ResLoader.Allocate("ShipItemResLoader");
        UnityEngine.Object obj = loader.LoadSync(_strIconName);
        Texture2D texture = obj as Texture2D;
        Sprite newSprite = Sprite.Create(texture,
            new Rect(0, 0, texture.width, texture.height),
            new Vector2(0.5f, 0.5f));
        loader.Recycle2Cache();

        return newSprite;
    }

    /// <summary>
    /// Hides all buttons, then slides the current icon onto the next icon (0.4s, linear) and hides
    /// it. The next icon pulses to 1.3 and back (0.2s each), then the sound and effect play and the
    /// panel closes after 2 seconds.
    /// </summary>
    private void PlayUpShipAnim()
    {
        m_AdButton.gameObject.SetActive(false);
        m_DiamondButon.gameObject.SetActive(false);
        m_CloseButton.gameObject.SetActive(false);
        DOTween.Sequence().Append(m_NowImage.transform.DOMove(m_NextImage.transform.position, 0.4f).SetEase(Ease.Linear)).AppendCallback(() => {
            m_NowImage.gameObject.SetActive(false);
        }).Append(m_NextImage.transform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.2f)).Append(m_NextImage.transform.DOScale(new Vector3(1f, 1f, 1f), 0.2f)).AppendCallback(()=> {
            AudioMgr.S.PlaySoundShoot(TDConstTable.QueryString<ConstType>(ConstType.SOUND_UNLOCKNSHIP, string.Empty));
            m_Effect.SetActive(true);
        }).AppendInterval(2.0f).AppendCallback(()=> {
            CloseSelfPanel();
        });
    }
}
