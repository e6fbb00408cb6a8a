/*
 * Builds the ad settings from the social adapter table. Each row's app ID is filed under its
 * platform, and the row for the current platform gives the ad unit ID. adapterConfigs then hands
 * the WeSdk config to whatever initialises adapters, but only while ads are enabled.
 */
using System;
using System.Collections.Generic;
using SydaTia.Game;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// SDK配置：广告开关和冷却、各适配器的配置。应用和广告单元编号来自广告ID适配表（只放测试值）
    /// </summary>
    [Serializable]
    public class SDKConfig
    {
        public AdsConfig adsConfig = new AdsConfig();

        /// <summary>
        /// 当前平台的广告单元编号
        /// </summary>
        public string adUnitID;

        /// <summary>
        /// 要初始化的适配器配置；广告关闭时没有
        /// </summary>
        public List<SDKAdapterConfig> adapterConfigs
        {
            // Returns a new list on every read; it is empty when ads are off or no WeSdk config is
            // set.
            get
            {
                List<SDKAdapterConfig> configs = new List<SDKAdapterConfig>();
                if (adsConfig.isEnable && adsConfig.weSdkAdsConfig != null)
                {
                    configs.Add(adsConfig.weSdkAdsConfig);
                }
                return configs;
            }
        }

        /// <summary>
        /// 表里每行是一个平台（Android / iOS）的应用编号和广告单元编号
        /// </summary>
        public static SDKConfig LoadFromTable()
        {
            SDKConfig config = new SDKConfig();
            WeSdkAdsConfig weSdkAdsConfig = new WeSdkAdsConfig();
            // Any platform other than the iPhone player counts as Android, including the editor.
            string platform = Application.platform == RuntimePlatform.IPhonePlayer ? "iOS" : "Android";
            foreach (TDSocialAdapter row in TDSocialAdapterTable.dataList)
            {
                // When a platform has several rows, the last one wins for both its app ID and its
                // unit ID.
                if (row.platform == "iOS")
                {
                    weSdkAdsConfig.appIDIos = row.appId;
                }
                else if (row.platform == "Android")
                {
                    weSdkAdsConfig.appIDAndroid = row.appId;
                }
                if (row.platform == platform)
                {
                    config.adUnitID = row.unitId;
                }
            }
            config.adsConfig.weSdkAdsConfig = weSdkAdsConfig;
            return config;
        }
    }
}
