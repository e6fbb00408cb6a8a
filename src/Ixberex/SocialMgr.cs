using SydaTia.Game;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 社交管理：评价面板的打开记录，打开商店评价页
    /// </summary>
    public class SocialMgr : TSingleton<SocialMgr>
    {
        private const string KEY_OPEN_RATE_PANEL_COUNT = "OpenRatePanelCount";
        private const string MARKET_URL_KEY = "MarketURL";

        /// <summary>
        /// 评价面板每打开一次记一次
        /// </summary>
        public void RecordOpenRatePanel()
        {
            PlayerPrefs.SetInt(KEY_OPEN_RATE_PANEL_COUNT, PlayerPrefs.GetInt(KEY_OPEN_RATE_PANEL_COUNT, 0) + 1);
        }

        /// <summary>
        /// 商店地址是应用配置表的 MarketURL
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
        }
    }
}
