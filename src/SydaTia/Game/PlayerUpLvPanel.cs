/*
 * Runs the level-up reward popup. Opening it with the new level reads that level's gold, diamond
 * and ship-limit rewards, then shows and places only the reward slots with a positive amount. A
 * chain of coroutines and tweens pops in the title and level, then the intro, then the rewards,
 * and finally the close button, while a skeleton animation plays. Background music pauses for the
 * level-up sound and resumes when it ends. The close button sends the reward events, shows an
 * interstitial ad if one can be built, and closes the panel after the ad reports back or when no
 * ad is shown.
 */
using System.Collections;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using System;

namespace SydaTia.Game
{
    public class PlayerUpLvPanel : AbstractPanel
    {
        private RectTransform m_RectTrsSelf;

        [SerializeField]
        private PlaySkeletonAnim m_PlaySkeletonAnim;
        [SerializeField]
        private RectTransform m_RectTrsTitle;
        [SerializeField]
        private RectTransform m_RectTrsLevel;
        [SerializeField]
        private RectTransform m_RectTrsInTro;
        [SerializeField]
        private RectTransform m_RTrsGold;
        [SerializeField]
        private RectTransform m_RTrsDiamond;
        [SerializeField]
        private RectTransform m_RTrsShipCione;
        [SerializeField]
        private RectTransform m_RTrsDrawBtn;
        [SerializeField]
        private Button m_BtnFx;
        [SerializeField]
        private Text m_TxtGoldAddSum;
        [SerializeField]
        private Text m_TxtDiamondAddSum;
        [SerializeField]
        private Text m_TxtShipCioneAddSum;
        [SerializeField]
        private Text m_TxtLevel;

        [SerializeField]
        private Button m_ShareButton; // 分享按钮

        /// <summary>
        /// This is the level row loaded in SetPanelInfo; CloseSelfBtn reads its rewards again when
        /// the player closes the panel.
        /// </summary>
        private TDLevel m_TDLevel;

        /// <summary>
        /// It stays -1 until the first opening, then holds the level passed in args[0].
        /// </summary>
        private int m_NewPlayerLevel = -1;
        /// <summary>
        /// Counts the reward slots shown, 0 to 3; it decides the slot positions and which scale
        /// sequence the reward pop uses.
        /// </summary>
        private int m_ActiveSum;
        /// <summary>
        /// Scale steps for each pop: the target is set to 0 first, then the loops tween to index 1
        /// (1.25, past full size) and index 2 (back to 1).
        /// </summary>
        private readonly float[] m_PanelScaleChange = new[] { 0f, 1.25f, 1f };
        /// <summary>
        /// Holds the same values as m_PanelScaleChange, so the reward pop looks the same whatever
        /// m_ActiveSum is.
        /// </summary>
        private readonly float[] m_PanelUpDataScaleChange = new[] { 0f, 1.25f, 1f };

        /// <summary>
        /// Horizontal slot positions: the outer pair is used for three rewards, the inner pair for
        /// two and the centre for one.
        /// </summary>
        private readonly int[] m_RectPos = new[] { -230, -170, 0, 170, 230};

        /// <summary>
        /// In seconds, this is both the length of each scale tween and the wait between steps.
        /// </summary>
        private float m_PanelScaleTimeIntervel = 0.2f;
        /// <summary>
        /// Step counter for the close-button pop; it is a field because those steps chain through
        /// tween callbacks instead of a coroutine loop.
        /// </summary>
        private int m_ScaleChangeTimes;
        protected override void OnUIInit()
        {
            m_RectTrsSelf = GetComponent<RectTransform>();

            // The share button is hidden here, and the later scale tweens do not make it active
            // again.
            if (m_ShareButton != null)
            {
                m_ShareButton.gameObject.SetActive(false); 
            }

            base.OnUIInit();
            // Listeners are added once per panel instance and cleared in BeforDestroy.
            RegisterEvent();
        }

        protected override void OnPanelOpen(params object[] args)
        {
            try
            {
                // Stops any opening sequence still running from an earlier opening, so two chains
                // never tween the same elements.
                StopAllCoroutines();
                // Enabled again here because CloseSelfBtn disables it.
                m_BtnFx.interactable = true;
                // args[0] must be a boxed int; any other value throws and is logged below, leaving
                // the panel only partly set up.
                m_NewPlayerLevel = (int)args[0];
                SetPanelInfo();
                // IEPlayAnim starts the skeleton animation and, 0.5 s in, the UI pop chain.
                StartCoroutine("IEPlayAnim");
				TSingleton<MusicMgr>.S.PauseBgMusic();
                // The completion callback of the level-up sound resumes the background music
                // paused just above.
                TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_PLAYERLEVELUP), false, t =>
                {
                    TSingleton<MusicMgr>.S.ResumeBgMusic();
                });
            }
            catch (Exception e)
            {
                Log.e("Error when open PlayerUpLvPanel: "+e);
            }
        }

        private void SetPanelInfo()
        {
            m_TxtLevel.text = m_NewPlayerLevel.ToString();

            m_TDLevel = TDLevelTable.GetData(m_NewPlayerLevel);
            int goldSum = DigitMgr.S.GetShowDigitSum(m_TDLevel.goldReward);
            // Gold goes through DigitMgr's scaled display: the number with thousands separators,
            // then a suffix chosen by how many digits the raw reward has.
            m_TxtGoldAddSum.text = "+" + goldSum.ToString("N0") + DigitMgr.S.GetShowDigitSignByLength(m_TDLevel.goldReward.ToString().Length);
            // diamondReward is a string shown as it is, but SetActiveAndPos and CloseSelfBtn parse
            // it with int.Parse, so it has to hold an integer.
            string diamondSum = m_TDLevel.diamondReward;
            m_TxtDiamondAddSum.text = "+" + diamondSum;
            int shipCioneSum = (int)m_TDLevel.shipLimitReward;
            m_TxtShipCioneAddSum.text = "+" + shipCioneSum;
           
            // The slots are placed and then shrunk to zero before OnPanelOpen starts the
            // coroutines.
            SetActiveAndPos();
            SetInitScaleIsZero();
        }

        private void SetActiveAndPos()
        {
            m_ActiveSum = 0;

            // Each reward with a positive amount is shown and counted; each other reward is
            // hidden.
            if (m_TDLevel.goldReward > 0)
            {
                m_ActiveSum += 1;
                m_RTrsGold.gameObject.SetActive(true);
            }
            else
            {
                m_RTrsGold.gameObject.SetActive(false);
            }
            if (int.Parse(m_TDLevel.diamondReward) > 0)
            {
                m_ActiveSum += 1;
                m_RTrsDiamond.gameObject.SetActive(true);
            }
            else
            {
                m_RTrsDiamond.gameObject.SetActive(false);
            }

            if (m_TDLevel.shipLimitReward > 0)
            {
                m_ActiveSum += 1;
                m_RTrsShipCione.gameObject.SetActive(true);
            }
            else
            {
                m_RTrsShipCione.gameObject.SetActive(false);
            }

            // With three slots, gold sits at -230, diamond at 230 and ship limit at 0. With two,
            // gold is at -170 and diamond at 170; the ship slot takes 170 when gold is shown and
            // -170 when diamond is. With one slot or none, every slot sits at 0.
            m_RTrsGold.localPosition = new Vector3(m_ActiveSum == 3 ? m_RectPos[0] : m_ActiveSum == 2 ? m_RectPos[1] : m_RectPos[2], 0, 0);
            m_RTrsDiamond.localPosition = new Vector3(m_ActiveSum == 3 ? m_RectPos[4] : m_ActiveSum == 2 ? m_RectPos[3] : m_RectPos[2], 0, 0);
            m_RTrsShipCione.localPosition = new Vector3(m_ActiveSum == 2 ? (m_RTrsGold.gameObject.activeSelf ? m_RectPos[3] : m_RectPos[1]) : m_RectPos[2],0,0);
            
        }

        private void SetInitScaleIsZero()
        {
            // Everything starts at zero scale, so nothing shows until its step in the chain pops
            // it in.
            m_RectTrsTitle.localScale = Vector3.zero;
            m_RectTrsLevel.localScale = Vector3.zero;
            m_RectTrsInTro.localScale = Vector3.zero;
            m_RTrsGold.localScale = Vector3.zero;
            m_RTrsDiamond.localScale = Vector3.zero;
            m_RTrsShipCione.localScale = Vector3.zero;
            m_RTrsDrawBtn.localScale = Vector3.zero;

            if (m_ShareButton != null)
            {
                m_ShareButton.transform.localScale = Vector3.zero; 
            }
        }

        private IEnumerator IEPlayAnim()
        {
            float showUiTime = 0.5f;
            // Anim1 plays without looping. After 0.5 s the UI chain starts, and the second wait of
            // 0.733 s brings Anim2 in at 1.233 s from the start.
            m_PlaySkeletonAnim.PlayAnimByType(AnimType.Anim1, false);
            yield return new WaitForSeconds(showUiTime);
            StartCoroutine(nameof(IEOpenUIShow));
            yield return new WaitForSeconds(1.233f - showUiTime);
            m_PlaySkeletonAnim.PlayAnimByType(AnimType.Anim2);
        }

        IEnumerator IEOpenUIShow()
        {
            WaitForSeconds wait = new WaitForSeconds(m_PanelScaleTimeIntervel);
            int scaleChangeTimes = 0;
            // Tweens are killed before each new scale, so a leftover tween from an earlier step or
            // opening cannot fight the new one.
            m_RectTrsTitle.DOKill();
            m_RectTrsLevel.DOKill();
            m_RectTrsTitle.localScale = Vector3.zero;
            m_RectTrsLevel.localScale = Vector3.zero;
            // Length - 1 gives two steps: scale to 1.25 over 0.2 s, wait 0.2 s, scale to 1, wait
            // 0.2 s. The intro pop starts after that.
            while (scaleChangeTimes < m_PanelScaleChange.Length - 1)
            {
                m_RectTrsTitle.DOKill();
                m_RectTrsLevel.DOKill();
                scaleChangeTimes += 1;
                m_RectTrsTitle.DOScale(m_PanelScaleChange[scaleChangeTimes], m_PanelScaleTimeIntervel);
                m_RectTrsLevel.DOScale(m_PanelScaleChange[scaleChangeTimes], m_PanelScaleTimeIntervel);
                yield return wait;
            }
            StartCoroutine(nameof(IEPlayInTroScaleChange));
        }

        /// <summary>
        /// Gives the intro the same two-step pop from zero and then starts the reward pop.
        /// </summary>
        IEnumerator IEPlayInTroScaleChange()
        {
            WaitForSeconds wait = new WaitForSeconds(m_PanelScaleTimeIntervel);
            int scaleChangeTimes = 0;
            m_RectTrsInTro.DOKill();
            m_RectTrsInTro.localScale = Vector3.zero;
            while (scaleChangeTimes < m_PanelScaleChange.Length - 1)
            {
                m_RectTrsInTro.DOKill();
                scaleChangeTimes += 1;
                m_RectTrsInTro.DOScale(m_PanelScaleChange[scaleChangeTimes], m_PanelScaleTimeIntervel);
                yield return wait;
            }
            StartCoroutine(nameof(IEPlayUpDataShowScaleChange));
        }

        IEnumerator IEPlayUpDataShowScaleChange()
        {
            WaitForSeconds wait = new WaitForSeconds(m_PanelScaleTimeIntervel);
            int scaleChangeTimes = 0;
            m_RTrsDiamond.DOKill();
            m_RTrsShipCione.DOKill();
            m_RTrsGold.DOKill();
            m_RTrsDiamond.localScale = Vector3.zero;
            m_RTrsShipCione.localScale = Vector3.zero;
            m_RTrsGold.localScale = Vector3.zero;
            float[] pannelScaleChange = m_ActiveSum == 3 ? m_PanelScaleChange : m_PanelUpDataScaleChange;
            while (scaleChangeTimes < pannelScaleChange.Length - 1)
            {
                m_RTrsDiamond.DOKill();
                m_RTrsShipCione.DOKill();
                m_RTrsGold.DOKill();
                scaleChangeTimes += 1;
                m_RTrsDiamond.DOScale(pannelScaleChange[scaleChangeTimes], m_PanelScaleTimeIntervel);
                m_RTrsShipCione.DOScale(pannelScaleChange[scaleChangeTimes], m_PanelScaleTimeIntervel);
                m_RTrsGold.DOScale(pannelScaleChange[scaleChangeTimes], m_PanelScaleTimeIntervel);
                yield return wait;
            }
            // The close button pops through chained tween callbacks instead of another coroutine.
            SetDrawBtnScaleChange();
        }

        private void SetDrawBtnScaleChange()
        {
            m_ScaleChangeTimes = 0;
            m_RTrsDrawBtn.DOKill();
            m_RTrsDrawBtn.localScale = Vector3.zero;
            DrawBtnScaleChange();
        }

        private void DrawBtnScaleChange()
        {
            // Each call moves to the next step and tweens to it. OnComplete calls again until
            // index 2 is reached, so the button goes 0 to 1.25 to 1 over 0.4 s, and a log line
            // marks the end.
            m_ScaleChangeTimes += 1;
            m_RTrsDrawBtn.DOScale(m_PanelScaleChange[m_ScaleChangeTimes], m_PanelScaleTimeIntervel).OnComplete(() =>
            {
                if (m_ScaleChangeTimes < m_PanelScaleChange.Length - 1)
                {
                    DrawBtnScaleChange();
                }
                else
                {
                    Log.i("   结束   ！！！   结束！！！  结束！！！ ");
                }
            });
           
            if (m_ShareButton != null)
            {
                // The share button follows the same step values but has no completion callback of
                // its own.
                m_ShareButton.transform.DOScale(m_PanelScaleChange[m_ScaleChangeTimes], m_PanelScaleTimeIntervel);
            }
        }

        private void RegisterEvent()
        {
            m_BtnFx.onClick.AddListener(CloseSelfBtn);

			if (null != m_ShareButton)
			{
				m_ShareButton.onClick.AddListener(() => 
				{
                    // Opens an invites view and records a ClickShare analytics event.
                    GetSocialSdk.Ui.GetSocialUi.CreateInvitesView().Show();
                    TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ClickShare");
				});
			}
        }

        void CloseSelfBtn()
        {
			// The ship ratio update and the gold and diamond reward events are sent before any ad,
			// so they go out whether or not an ad is shown.
			TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
			TMonoSingleton<ShipInUseMgr>.S.DealWithBoatSumRetio();
            TSingleton<EventSystem>.S.Send(EventID.OnAddGoldCount, (long)m_TDLevel.goldReward);
            TSingleton<EventSystem>.S.Send(EventID.OnAddDiamondCount, int.Parse(m_TDLevel.diamondReward));    
            TSingleton<EventSystem>.S.Send(EventID.OnOpenRatePanel);
            // The button takes no more taps while the ad runs, so the rewards are granted once.
            m_BtnFx.interactable = false;
            try
            {
                var adBuilder = TSingleton<AdsHelper>.S.GetInterDisplayBuilder();
                // Without an ad builder the panel closes at once; with one, closing waits for
                // OnCallBackResult.
                if (adBuilder != null)
                {
                    adBuilder.SetOnAdShowResultCallback(OnCallBackResult)
                            .SetPlacementID("MainInter")
                            .Show("PlayerLevelUp");
                }
                else
                {
                    CloseSelfPanel();
                }
            }
            catch(Exception e)
            {
                // An exception while building or showing the ad is logged and the panel closes.
                Log.e(e.StackTrace);
                CloseSelfPanel();
            }
        }


        /// <summary>
        /// 广告返回结果
        /// </summary>
        private void OnCallBackResult(bool isShowSuccess,bool isRewardSuccess,string rewardID)
        {
            // The panel closes whatever the show and reward flags report.
            CloseSelfPanel();

        }

		private void UnregisterEvent()
		{
			m_BtnFx.onClick.RemoveAllListeners();
		}

        protected override void BeforDestroy()
        {
            base.BeforDestroy();
            // The base teardown runs first, then the close button's listener added in
            // RegisterEvent is removed.
            UnregisterEvent();
        }
    }
}
