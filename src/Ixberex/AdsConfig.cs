/*
 * Serializable ad settings: an on/off switch, SDK account data, and cooling times for interstitial
 * and rewarded ads.
 */
using System;
using UnityEngine;

namespace Ixberex
{
    [Serializable]
    public class AdsConfig
    {
        // 广告SDK账户相关
        public WeSdkAdsConfig weSdkAdsConfig;

        public bool isEnable = true;

        public float interstitialAdCoolingTime = 30;
        public float rewardedVideoAdCoolingTime = 30;
    }
}
