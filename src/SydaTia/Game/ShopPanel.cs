/*
 * Hosts the shop panel, whose three tabs are switched by toggles 0, 1 and 2 for gem, membership
 * and prop. OnUIInit sets each tab's label and runs each tab's Init once. OnPanelOpen attaches the
 * close button and toggle handlers, and OnClose removes them and closes all three tabs. A toggle
 * turning on plays the switch sound, sets the title and opens its tab, and turning off closes it.
 * The close button first tries to show an interstitial ad, while the back key closes at once.
 */
using Ixberex;
using UnityEngine.UI;
using UnityEngine;

namespace SydaTia.Game
{
    public class ShopPanel : AbstractPanel
    {
        [SerializeField, Header("MyFields")]
        private Button m_BtnCloseUI;

        [SerializeField]
        private Toggle[] m_Toggles;

        [SerializeField]
        private Text m_Title;

        [SerializeField]
        private Text m_GemTabText;
        [SerializeField]
        private Text m_MemberTabText;
        [SerializeField]
        private Text m_ProTabText;

        /// <summary>
        /// Each tab's Init runs here, before any toggle handler exists, so every tab is set up
        /// before its first OnTabOpen.
        /// </summary>
        protected override void OnUIInit()
        {
            base.OnUIInit();

            GemTabInit();
            MemberTabInit();
            PropTabInit();
        }

        [SerializeField]
        private ShopGemTab m_GemTab;
        [SerializeField]
        private ShopVipTab m_VipTab;
        [SerializeField]
        private ShopPropTab m_PropTab;
        private void GemTabInit()
        {
            m_GemTabText.GetComponent<AutoTranslation>().SetKey("ShopPanel_GemTab");
            m_GemTab.Init();
        }

        private void MemberTabInit()
        {
            m_MemberTabText.GetComponent<AutoTranslation>().SetKey("ShopPanel_MemberTab");
            m_VipTab.Init();
        }

        private void PropTabInit()
        {
            m_ProTabText.GetComponent<AutoTranslation>().SetKey("ShopPanel_PropTab");
            m_PropTab.Init();
        }

        /// <summary>
        /// Handlers are added on every open and removed in OnClose; without that removal, reopening
        /// would call each handler twice.
        /// </summary>
        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            m_BtnCloseUI.onClick.AddListener(OnClickCloseBtn);

            m_Toggles[0].onValueChanged.AddListener(OnGEMToggleClicked);

            m_Toggles[1].onValueChanged.AddListener(OnVIPToggleClicked);

            m_Toggles[2].onValueChanged.AddListener(OnPROPToggleClicked);
        }

        /// <summary>
        /// Closing every tab lets each one unhook its per-frame countdowns and event registrations,
        /// even when its toggle never turned off.
        /// </summary>
        protected override void OnClose()
        {
            base.OnClose();
            m_BtnCloseUI.onClick.RemoveAllListeners();

            m_Toggles[0].onValueChanged.RemoveAllListeners();

            m_Toggles[1].onValueChanged.RemoveAllListeners();

            m_Toggles[2].onValueChanged.RemoveAllListeners();

            CloseGemTab();
            CloseVipTab();
            ClosePropTab();
        }

        /// <summary>
        /// Closes without the ad that the close button tries, and blocks further back-key handling.
        /// </summary>
        public override BackKeyCodeResult OnBackKeyDown()
        {
            CloseSelfPanel();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }

        /// <summary>
        /// Closes the panel on any ad result, whether or not the ad showed.
        /// </summary>
        private void OnCallBackResult(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            CloseSelfPanel();
        }

        #region Gem Tab
        public void CloseGemTab()
        {
            m_GemTab.OnTabClose();
        }
        #endregion

        #region Vip Tab
        public void CloseVipTab()
        {
            m_VipTab.OnTabClose();
        }
        #endregion

        #region Prop Tab
        public void ClosePropTab()
        {
            m_PropTab.OnTabClose();
        }
        #endregion

        public void OnGEMToggleClicked(bool isOn)
        {
            if (isOn == true)
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_TABSWITCH));

                m_Title.GetComponent<AutoTranslation>().SetKey("ShopPanel_GemTitle");

                m_GemTab.OnTabOpen();

                m_Toggles[0].isOn = true;
            }
            else
            {
                CloseGemTab();
            }
        }

        private void OnVIPToggleClicked(bool isOn)
        {
            if (isOn == true)
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_TABSWITCH));

                m_Title.GetComponent<AutoTranslation>().SetKey("ShopPanel_MemberTab");

                m_VipTab.OnTabOpen();
            }
            else
            {
                m_VipTab.OnTabClose();
            }
        }

        public void OnPROPToggleClicked(bool isOn)
        {
            if (isOn == true)
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_TABSWITCH));

                m_Title.GetComponent<AutoTranslation>().SetKey("ShopPanel_PropTitle");

                m_PropTab.OnTabOpen();

                m_Toggles[2].isOn = true;
            }
            else
            {
                ClosePropTab();
            }
        }

        /// <summary>
        /// When no interstitial builder is available, or the ad code throws, the panel closes at
        /// once; otherwise closing waits for the ad callback.
        /// </summary>
        private void OnClickCloseBtn()
        {
            try
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
                var builder = Ixberex.TSingleton<AdsHelper>.S.GetInterDisplayBuilder();
                if (builder != null)
                {
                    builder.SetOnAdShowResultCallback(OnCallBackResult).SetPlacementID("MainInter").Show("ShopPanelBack");
                }
                else
                {
                    CloseSelfPanel();
                }
            }
            catch (System.Exception e)
            {
                Log.e(e.Message);
                CloseSelfPanel();
            }
        }

        /// <summary>
        /// Setting isOn raises onValueChanged only when the value changes, which runs the matching
        /// handler attached in OnPanelOpen. m_Toggles must have an entry at index.
        /// </summary>
        public void ChangeToggle(int index)
        {
            m_Toggles[index].isOn = true;
        }
    }
}
