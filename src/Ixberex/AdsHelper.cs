/*
 * Gives callers a display builder for the main interstitial placement only when that ad can be
 * shown right now, so null means the caller should skip the ad.
 */
namespace Ixberex
{
    /// <summary>
    /// 广告辅助：插屏广告
    /// </summary>
    public class AdsHelper : TSingleton<AdsHelper>
    {
        private const string INTER_PLACEMENT_ID = "MainInter";

        /// <summary>
        /// 插屏就绪且不在冷却时返回展示它的 Builder，否则为 null（调用处直接关闭面板）
        /// </summary>
        public AdDisplayer.AdDisplayerBuilder GetInterDisplayBuilder()
        {
            AdInterface ad = AdsMgr.S.GetAdInterfaceByPlacement(INTER_PLACEMENT_ID);
            if (ad == null || !ad.isAdReady || ad.isCooling)
            {
                return null;
            }
            // The builder carries no callback and no force flag. Show checks readiness and cooling
            // again.
            return AdDisplayer.Builder().SetPlacementID(INTER_PLACEMENT_ID);
        }
    }
}
