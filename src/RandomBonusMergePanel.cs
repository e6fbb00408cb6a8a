/*
 * Shows a bonus merge of two identical ships and lets the player watch a rewarded ad to get a
 * higher-level result instead of the normal next level. OnPanelOpen reads the ship ids and merge
 * targets and calls RefreshUI. RefreshUI resets every widget to its idle state, loads the sprites
 * and starts looping bob tweens. A successful ad animates both current icons into the result icon.
 * The Spine "attack" animation then fires a "texiao" event, which reveals the result, the OK
 * button and the merge particles. OK spawns the bonus ship, while Close or a failed ad spawns only
 * m_NowShipId + 1, and OnClose kills the tweens and destroys the created sprites.
 */
using System.Collections.Generic;
using DG.Tweening;
using SydaTia.Game;
using Ixberex;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Random bonus merge panel.
/// </summary>
public class RandomBonusMergePanel : AbstractPanel
{
    #region Event Handler

    #endregion
    #region UI Widget

    /// <summary>
    /// Receives the panel's own canvas in RefreshUI's delayed callback so it can order its particle
    /// effects against this panel.
    /// </summary>
    [SerializeField] AutoAdjustParticleSortingOrder m_AutoAdjustEffectOrder = null;
    /// <summary>
    /// Its sorting order is set to the panel canvas order plus 5 in RefreshUI's delayed callback.
    /// </summary>
    [SerializeField] private Canvas m_SubCanvas = null;
    [SerializeField] private Image m_RandomShipIcon = null;
    [SerializeField] private Image m_NowImage1 = null;
    [SerializeField] private Image m_NowImage2 = null;
    [SerializeField] private Image m_NextImage = null;
    [SerializeField] private Text m_NowLvText1 = null;
    [SerializeField] private Text m_NowLvText2 = null;
    [SerializeField] private Text m_NextLvText = null;
    [SerializeField] private Text m_TitleText = null;
    [SerializeField] private Text m_SuccessText = null;
    [SerializeField] private Text m_CloseText = null;
    [SerializeField] private Button m_CloseBtn = null;
    [SerializeField] private Button m_AdButton = null;
    [SerializeField] private Button m_OkButton = null;
    [SerializeField] private SkeletonGraphic m_SpineAnim = null;
    /// <summary>
    /// Hidden on every refresh and played only after the Spine event; each child particle renderer
    /// is drawn at the panel canvas order plus 1.
    /// </summary>
    [SerializeField] private ParticleSystem m_MergeEffect = null;
    #endregion

    /// <summary>
    /// Id of the two identical ships being merged; also the base for the plain result m_NowShipId +
    /// 1.
    /// </summary>
    private int m_NowShipId = 0;
    /// <summary>
    /// Bonus result id; its difference from m_NowShipId picks the success text.
    /// </summary>
    private int m_MergedShipId = 0;
    /// <summary>
    /// Target of SpawnMergedBtn in every exit path; a null container means nothing is spawned.
    /// </summary>
    private ShipMergeBtnContainer m_MergeBtnContainer;
    private ShipMergeBtnContainer m_TargetBtnContainer;
    private ShipMergeBtn m_ShipMergeBtn;
    /// <summary>
    /// Rest positions captured in InitWidget and restored by RefreshUI, since both the ad animation
    /// and the bob tweens move these transforms.
    /// </summary>
    private Vector3 m_NowPos1;
    private Vector3 m_NowPos2;
    private Vector3 m_RandomShipPos;
    /// <summary>
    /// Holds the endlessly looping bob sequences so KillBobbing can stop them before a refresh and
    /// on close.
    /// </summary>
    private readonly List<Sequence> m_BobSequences = new List<Sequence>();

    protected override void OnUIInit()
    {
        base.OnUIInit();
        InitWidget();
    }

    private void InitWidget()
    {
        // Positions are read here once and never updated, so RefreshUI always returns the icons to
        // these spots.
        m_NowPos1 = m_NowImage1.transform.localPosition;
        m_NowPos2 = m_NowImage2.transform.localPosition;
        m_RandomShipPos = m_RandomShipIcon.transform.localPosition;
        m_TitleText.GetComponent<AutoTranslation>().SetKey("SuperMergePanel_Title");
        m_CloseText.GetComponent<AutoTranslation>().SetKey("BattleWinPanel_BtnOK");
        m_CloseBtn.GetComponent<AutoTranslation>().SetKey("Panel_TapClose");
        // Checks readiness, then either shows the ad with its result routed to OnAdFinishedEvent
        // or only logs, leaving the panel open with nothing spawned.
        m_AdButton.onClick.AddListener(delegate
        {
            bool isReady = AdsMgrExtend.S.AdsIsReadyByName(string.Empty);

            if(isReady)
            {
                AdDisplayer.Builder().SetOnAdShowResultCallback(OnAdFinishedEvent).SetForceShow(true).SetPlacementID("ShopReward").Show("PlayADInRandomBonusMergePanel");
            }
            else
            {
                Log.w("Reward0 =" + isReady);
            }
        });
        // OK only becomes visible after the successful ad sequence, so it spawns the bonus id
        // m_MergedShipId.
        m_OkButton.onClick.AddListener(delegate ()
        {
            if (m_MergeBtnContainer != null)
                m_MergeBtnContainer.SpawnMergedBtn(m_MergedShipId, m_ShipMergeBtn, m_TargetBtnContainer, false);
            AudioMgr.S.PlaySoundShoot(TDConstTable.QueryString<ConstType>(ConstType.SOUND_BUTTONCLICK, string.Empty));
            CloseSelfPanel();
        });
        // Closing gives up the bonus and spawns the ordinary next level, e.g. a current id of 1005
        // spawns 1006.
        m_CloseBtn.onClick.AddListener(delegate ()
        {
            if (m_MergeBtnContainer != null)
                m_MergeBtnContainer.SpawnMergedBtn(m_NowShipId + 1, m_ShipMergeBtn, m_TargetBtnContainer, false);
            AudioMgr.S.PlaySoundShoot(TDConstTable.QueryString<ConstType>(ConstType.SOUND_BUTTONCLICK, string.Empty));
            CloseSelfPanel();
        });
    }

    /// <summary>
    /// Handles the two ad outcomes: full success plays the reveal animation, while anything else
    /// falls back to the Close behaviour.
    /// </summary>
    private void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
    {
        try
        {
            if (isShowSuccess && isRewardSuccess)
            {
                Transform nowTrans = m_NowImage1.transform;

                // Ad and Close are hidden so neither can be pressed again while the reveal
                // animation runs.
                m_AdButton.gameObject.SetActive(false);
                m_CloseBtn.gameObject.SetActive(false);
                // Both current icons tween in world space to the result icon over 0.8 seconds and
                // hide themselves on arrival.
                nowTrans.DOMove(m_NextImage.transform.position, 0.8f).OnComplete(() =>
                {
                    m_NowImage1.gameObject.SetActive(false);
                });
                m_NowImage2.transform.DOMove(m_NextImage.transform.position, 0.8f).OnComplete(() =>
                {
                    m_NowImage2.gameObject.SetActive(false);
                });

                // Plays "attack" once on track 0; the handler below is attached to this track
                // entry only.
                var trackEntry = m_SpineAnim.AnimationState.SetAnimation(0, "attack", false);
                trackEntry.Event += (entry, e) =>
                {
                    // Only the event named "texiao" triggers the reveal; any other event from the
                    // animation is ignored.
                    if (e.data.name == "texiao")
                    {
                        ShowSuccessText();

                        m_OkButton.gameObject.SetActive(true);
                        m_RandomShipIcon.gameObject.SetActive(false);
                        m_NextImage.gameObject.SetActive(true);
                        // The result icon pops in by scaling from 0.1 to full size over 0.5
                        // seconds.
                        m_NextImage.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                        m_NextImage.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f);

                        this.m_MergeEffect.gameObject.SetActive(true);
                        // The particle sorting order is set before Play so the effect draws above
                        // this panel's canvas.
                        SetParticleEffectOrder();
                        this.m_MergeEffect.Play();
                    }
                };
            }
            else
            {
                // A skipped or unrewarded ad is treated like Close: the plain next level is
                // spawned and the panel shuts.
                if (m_MergeBtnContainer != null)
                    m_MergeBtnContainer.SpawnMergedBtn(m_NowShipId + 1, m_ShipMergeBtn, m_TargetBtnContainer, false);
                CloseSelfPanel();
                Log.i("isShowSuccess = " + isShowSuccess + "  isRewardSuccess= " + isRewardSuccess + "  rewardID=" + rewardID);
            }
        }
        catch (System.Exception e)
        {
            // Any exception is logged and swallowed, so the panel can remain open in whatever
            // state it reached.
            Log.e("Error when OnAdFinishedEvent: " + e.ToString());
        }
    }

    private void HandleAttackEvent(Spine.TrackEntry entry, Spine.Event e)
    {
        
    }

    /// <summary>
    /// Chooses a text key from the level gap. A gap of 2 gives Success, 3 or 4 gives GreatSuccess,
    /// and any other gap, including 1 or 5 and above, gives MiracleSuccess. For example, 1003
    /// merged to 1006 is a gap of 3 and shows GreatSuccess.
    /// </summary>
    private void ShowSuccessText()
    {
        m_SuccessText.gameObject.SetActive(true);
        if (m_MergedShipId - m_NowShipId == 2)
        {
            m_SuccessText.GetComponent<AutoTranslation>().SetKey("SuperMergePanel_ResultSuccess");
        }
        else if (m_MergedShipId - m_NowShipId == 3 || m_MergedShipId - m_NowShipId == 4)
        {
            m_SuccessText.GetComponent<AutoTranslation>().SetKey("SuperMergePanel_ResultGreatSuccess");
        }
        else
        {
            m_SuccessText.GetComponent<AutoTranslation>().SetKey("SuperMergePanel_ResultMiracleSuccess");
        }
    }

    protected override void OnPanelOpen(params object[] args)
    {
        base.OnPanelOpen(args);

        // Expects args in order: [0] int current id, [1] int merged id, [2] and [3] containers,
        // [4] the merge button. Fewer items or a wrong type throws here.
        m_NowShipId = (int)args[0];
        m_MergedShipId = (int)args[1];
        m_MergeBtnContainer = (ShipMergeBtnContainer)args[2];
        m_TargetBtnContainer = (ShipMergeBtnContainer)args[3];
        m_ShipMergeBtn = (ShipMergeBtn)args[4];

        RefreshUI();
    }

    /// <summary>
    /// Gives every particle system under the merge effect, including the root, a renderer order one
    /// above the panel canvas.
    /// </summary>
    private void SetParticleEffectOrder()
    {
        int sortingOrder = GetComponent<Canvas>().sortingOrder;
        ParticleSystem[] particles = this.m_MergeEffect.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in particles)
        {
            ps.GetComponent<Renderer>().sortingOrder = sortingOrder + 1;
        }

    }

    private void RefreshUI()
    {
        // Old sequences are killed before positions are reset; otherwise their relative moves
        // would keep offsetting the restored positions.
        KillBobbing();
        m_NowImage1.transform.localPosition = m_NowPos1;
        m_NowImage2.transform.localPosition = m_NowPos2;
        m_RandomShipIcon.transform.localPosition = m_RandomShipPos;
        m_NowImage1.gameObject.SetActive(true);
        m_NowImage2.gameObject.SetActive(true);
        m_CloseBtn.gameObject.SetActive(true);
        m_SuccessText.gameObject.SetActive(false);
        m_AdButton.gameObject.SetActive(true);
        m_OkButton.gameObject.SetActive(false);
        m_NextImage.gameObject.SetActive(false);
        m_RandomShipIcon.gameObject.SetActive(true);
        m_MergeEffect.gameObject.SetActive(false);


        // The shown level is shipID % 1000, so an id of 2007 displays "Lv:7".
        var shipData = TDShipTable.GetData(m_NowShipId);
        var nextShipData = TDShipTable.GetData(m_MergedShipId);
        m_NowImage1.sprite = GetSpriteByName(shipData.imageAsset);
        m_NowLvText1.text = "Lv:" + shipData.shipID % 1000;
        // Both current slots show the same ship because the merge combines two copies of it.
        m_NowImage2.sprite = GetSpriteByName(shipData.imageAsset);
        m_NowLvText2.text = "Lv:" + shipData.shipID % 1000;
        m_NextImage.sprite = GetSpriteByName(nextShipData.imageAsset);
        m_NextLvText.text = "Lv:" + nextShipData.shipID % 1000;

        // Each current icon bobs 0.1 world units up and back over 0.2 seconds per leg, and the
        // random icon moves twice as far over twice the time.
        var delta = 0.1f;
        var shortDuration = 0.2f;
        var seq = DG.Tweening.DOTween.Sequence();
        seq.Append(m_NowImage1.transform.DOMoveY(delta, shortDuration).SetRelative());
        seq.Append(m_NowImage1.transform.DOMoveY(-delta, shortDuration).SetRelative());
        // -1 loops forever, until KillBobbing.
        seq.SetLoops<DG.Tweening.Sequence>(-1);
        m_BobSequences.Add(seq);


        var seq2 = DG.Tweening.DOTween.Sequence();
        seq2.Append(m_NowImage2.transform.DOMoveY(delta, shortDuration).SetRelative());
        seq2.Append(m_NowImage2.transform.DOMoveY(-delta, shortDuration).SetRelative());
        seq2.SetLoops<DG.Tweening.Sequence>(-1);
        m_BobSequences.Add(seq2);

        var seq3 = DG.Tweening.DOTween.Sequence();
        seq3.Append(m_RandomShipIcon.transform.DOMoveY(delta * 2, shortDuration * 2).SetRelative());
        seq3.Append(m_RandomShipIcon.transform.DOMoveY(-delta * 2, shortDuration * 2).SetRelative());
        seq3.SetLoops<DG.Tweening.Sequence>(-1);
        m_BobSequences.Add(seq3);



        m_AdButton.gameObject.SetActive(true);
        m_OkButton.gameObject.SetActive(false);
        
        m_SuccessText.gameObject.SetActive(false);

        // The sorting work runs in a delayed callback and reads the panel canvas order at that
        // moment, placing the sub canvas 5 above it.
        this.CallWithDelay(() =>
        {
            var canvas = GetComponent<Canvas>();
            int sortingOrder = canvas.sortingOrder;
            m_SubCanvas.sortingOrder = sortingOrder + 5;
            m_AutoAdjustEffectOrder.SetParticleEffectOrder(canvas);
        });

    }

    /// <summary>
    /// Each GetSpriteByName call makes a new Sprite with Sprite.Create, so the three sprites are
    /// destroyed here; the source textures are not.
    /// </summary>
    protected override void OnClose()
    {
        base.OnClose();
        KillBobbing();
        Destroy(m_NowImage1.sprite);
        Destroy(m_NowImage2.sprite);
        Destroy(m_NextImage.sprite);
    }

    /// <summary>
    /// Stops every tracked sequence and empties the list, so a later refresh starts from zero
    /// sequences.
    /// </summary>
    private void KillBobbing()
    {
        foreach (Sequence seq in m_BobSequences)
        {
            seq.Kill();
        }
        m_BobSequences.Clear();
    }

    //获取船图标的函数
    public Sprite GetSpriteByName(string _strIconName)
    {
        // Loads the asset by name, casts it to Texture2D and wraps the whole texture in a new
        // centred sprite before recycling the loader. A non-texture result makes texture null and
        // throws at texture.width.
        ResLoader loader = ResLoader.Allocate("ShipItemResLoader");
        UnityEngine.Object obj = loader.LoadSync(_strIconName);
        Texture2D texture = obj as Texture2D;
        Sprite newSprite = Sprite.Create(texture,
            new Rect(0, 0, texture.width, texture.height),
            new Vector2(0.5f, 0.5f));
        loader.Recycle2Cache();

        return newSprite;
    }
}
