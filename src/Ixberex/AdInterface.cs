/*
 * Wraps one row of the ad config table together with the chosen ad adapter. Readiness requires the
 * row to be enabled, an adapter to be present and the adapter's own check to pass. Cooling is
 * measured in real seconds since the last Show.
 */
using System;
using SydaTia.Game;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 广告接口：广告配置表的一行，经选中的广告适配器检查和展示
    /// </summary>
    public class AdInterface
    {
        private readonly TDAdConfig m_Config;
        private readonly IAdAdapter m_Adapter;
        private readonly float m_CoolingTime;
        /// <summary>
        /// Negative infinity means the first check never reports cooling.
        /// </summary>
        private float m_LastShowTime = float.NegativeInfinity;

        public AdInterface(TDAdConfig config, AdsConfig adsConfig, IAdAdapter adapter)
        {
            m_Config = config;
            m_Adapter = adapter;
            // 激励广告由玩家自己要求，不冷却；插屏广告表里没配冷却时用SDK配置里的冷却
            m_CoolingTime = isRewarded ? 0f : config.coolingTime > 0 ? config.coolingTime : adsConfig.interstitialAdCoolingTime;
        }

        public string name
        {
            get { return m_Config.name; }
        }

        public bool isRewarded
        {
            get { return m_Config.adType == "reward"; }
        }

        /// <summary>
        /// 接口开启、有广告适配器且广告已就绪
        /// </summary>
        public bool isAdReady
        {
            get { return m_Config.isEnable == 1 && m_Adapter != null && m_Adapter.IsAdReady(this); }
        }

        /// <summary>
        /// 距上次展示还不到冷却时间
        /// </summary>
        public bool isCooling
        {
            // Example: cooling time 30, last show at 100 s, now 120 s gives 20 < 30, so the ad is
            // still cooling. A cooling time of 0 never cools.
            get { return Time.realtimeSinceStartup - m_LastShowTime < m_CoolingTime; }
        }

        public void Show(Action<bool, bool> onResult)
        {
            // The time is recorded when the show is requested, not when the result arrives, so
            // cooling starts whatever the outcome.
            m_LastShowTime = Time.realtimeSinceStartup;
            m_Adapter.ShowAd(this, onResult);
        }
    }
}
