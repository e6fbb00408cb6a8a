using System;

namespace Ixberex
{
    /// <summary>
    /// 广告适配器：替广告接口检查和展示广告
    /// </summary>
    public interface IAdAdapter : ISDKAdapter
    {
        bool IsAdReady(AdInterface ad);

        /// <summary>
        /// onResult(是否展示, 是否发奖励) 在广告结束时调用
        /// </summary>
        void ShowAd(AdInterface ad, Action<bool, bool> onResult);
    }
}
