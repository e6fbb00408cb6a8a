/*
 * Builds the billing objects at startup. The client is created with the listener and then assigned
 * back to it, and both go into a PurchaseSubscriber on PurchaseMgr.
 */
using Billing;

namespace Ixberex
{
    /// <summary>
    /// 内购模块：启动时连接商店，建立购买的 subscriber 和结果监听
    /// </summary>
    public class PurchaseModule : TSingleton<PurchaseModule>
    {
        public void Init()
        {
            PurchasesListener listener = new PurchasesListener();
            BillingClient client = new BillingClient(listener);
            listener.client = client;
            TMonoSingleton<PurchaseMgr>.S.subscriber = new PurchaseSubscriber(listener, client);
        }
    }
}
