/*
 * A singleton holding the purchase subscriber, null until something assigns it.
 */
namespace Ixberex
{
    /// <summary>
    /// 内购管理：持有向商店发起购买的 subscriber
    /// </summary>
    public class PurchaseMgr : TMonoSingleton<PurchaseMgr>
    {
        public PurchaseSubscriber subscriber { get; set; }
    }
}
