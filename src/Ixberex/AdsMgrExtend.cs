/*
 * Answers whether the rewarded video interface named by the constant is ready. A named variant
 * also logs the answer.
 */
namespace Ixberex
{
    /// <summary>
    /// 广告扩展：激励视频是否就绪
    /// </summary>
    public class AdsMgrExtend : TSingleton<AdsMgrExtend>
    {
        private const string REWARD_AD_NAME = "Reward0";

        public bool CheckAdsIsReady()
        {
            AdInterface ad = AdsMgr.S.GetAdInterface(REWARD_AD_NAME);
            // This is false when the interface is missing, not only when its ad is not loaded.
            return ad != null && ad.isAdReady;
        }

        /// <summary>
        /// name 是调用处的名字，只记进日志；是否就绪看激励视频接口
        /// </summary>
        public bool AdsIsReadyByName(string name = "")
        {
            bool isReady = CheckAdsIsReady();
            Log.i("AdsIsReadyByName " + name + ": " + isReady);
            return isReady;
        }
    }
}
