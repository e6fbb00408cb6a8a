/*
 * Connects the ad interface to WeSdk. DoAdapterInit picks the platform's app ID, initialises the
 * client and keeps the ad unit ID. IsAdReady and ShowAd then go through one cached AdUnit per ad
 * name, created on first use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WeSdk;
using WeSdk.Common;
using WeSdk.Platforms.iOS;

namespace Ixberex
{
    /// <summary>
    /// WeSdk 广告适配器：用配置里本平台的应用编号初始化 WeSdk，每个广告接口一个广告单元
    /// </summary>
    public class WeSdkAdsAdapter : AbstractSDKAdapter, IAdAdapter
    {
        private readonly Dictionary<string, AdUnit> m_AdUnits = new Dictionary<string, AdUnit>();
        private string m_AdUnitID;

        protected override bool DoAdapterInit(SDKConfig config, SDKAdapterConfig adapterConfig)
        {
            WeSdkAdsConfig weSdkAdsConfig = adapterConfig as WeSdkAdsConfig;
            if (weSdkAdsConfig == null)
            {
                // Returning false reports the adapter as not initialised; the client is not
                // touched.
                return false;
            }
            // Uses the same platform rule as SDKConfig: the iPhone player takes the iOS ID, and
            // everything else takes the Android one.
            string appID = Application.platform == RuntimePlatform.IPhonePlayer ? weSdkAdsConfig.appIDIos : weSdkAdsConfig.appIDAndroid;
            if (string.IsNullOrEmpty(appID) || string.IsNullOrEmpty(config.adUnitID))
            {
                Log.w("WeSdkAdsAdapter: no app or ad unit id for this platform");
                return false;
            }
            // 工程里只有 iOS 的客户端
            IWeSdkClient client = WeSdkClient.Instance;
            client.Init(appID);
            m_AdUnitID = config.adUnitID;
            return true;
        }

        public bool IsAdReady(AdInterface ad)
        {
            return GetAdUnit(ad).isReady;
        }

        public void ShowAd(AdInterface ad, Action<bool, bool> onResult)
        {
            GetAdUnit(ad).Show(onResult);
        }

        private AdUnit GetAdUnit(AdInterface ad)
        {
            AdUnit unit;
            if (!m_AdUnits.TryGetValue(ad.name, out unit))
            {
                // All units share the one ad unit ID, and the first request for a name fixes that
                // unit's rewarded flag.
                unit = new AdUnit(m_AdUnitID, ad.isRewarded);
                m_AdUnits.Add(ad.name, unit);
            }
            return unit;
        }
    }
}
