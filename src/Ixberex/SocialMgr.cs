using SydaTia.Game;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 社交管理：评价面板的打开记录，打开商店评价页（记为已评价），向未评价的玩家求评价
    /// </summary>
    public class SocialMgr : TSingleton<SocialMgr>
    {
        private const string KEY_OPEN_RATE_PANEL_COUNT = "OpenRatePanelCount";
        private const string MARKET_URL_KEY = "MarketURL";
        private const string KEY_HAS_RATE = "HasRate";

        /// <summary>
        /// 评价面板每打开一次记一次
        /// </summary>
        public void RecordOpenRatePanel()
        {
            PlayerPrefs.SetInt(KEY_OPEN_RATE_PANEL_COUNT, PlayerPrefs.GetInt(KEY_OPEN_RATE_PANEL_COUNT, 0) + 1);
        }

        /// <summary>
        /// 商店地址是应用配置表的 MarketURL；打开即记为已评价
        /// </summary>
        public void OpenMarketRatePage()
        {
            TDAppConfig config = TDAppConfigTable.dataList.Find(c => c.key == MARKET_URL_KEY);
            if (config == null)
            {
                Log.w("SocialMgr: no " + MARKET_URL_KEY + " in AppConfig");
                return;
            }
            Application.OpenURL(config.value);
            PlayerPrefs.SetInt(KEY_HAS_RATE, 1);
        }

        /// <summary>
        /// A player who has rated is not asked again; otherwise the rate panel asks the first
        /// time, the star rate panel after that.
        /// </summary>
        public void AskForRate()
        {
            if (PlayerPrefs.GetInt(KEY_HAS_RATE, 0) == 0)
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(PlayerPrefs.GetInt(KEY_OPEN_RATE_PANEL_COUNT, 0) == 0 ? (int)EngineUI.RatePanel : (int)UIID.StarRatePanel);
            }
        }
    }
}
