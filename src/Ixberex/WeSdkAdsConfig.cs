using System;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// WeSdk 广告适配器配置
    /// </summary>
    [Serializable]
    public class WeSdkAdsConfig : SDKAdapterConfig
    {
        /// <summary>
        /// Android的AppID 
        /// </summary>
        public string appIDAndroid;
        
        /// <summary>
        /// iOS的AppID 
        /// </summary>
        public string appIDIos;
        
        /// <summary>
        /// Must match this adapter's full namespace and class name, or lookup by name finds
        /// nothing.
        /// </summary>
        public override string adapterClassName
        {
            get { return "Ixberex.WeSdkAdsAdapter"; }
        }
    }
}
