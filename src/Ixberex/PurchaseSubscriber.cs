using System;
using Billing;

namespace Ixberex
{
    /// <summary>
    /// 商店购买的发起者：向商店发起购买，结果交给监听者
    /// </summary>
    public class PurchaseSubscriber
    {
        private readonly BillingClient m_Client;

        public IPurchaseListener listener { get; private set; }

        public PurchaseSubscriber(IPurchaseListener purchaseListener, BillingClient client)
        {
            listener = purchaseListener;
            m_Client = client;
        }

        /// <summary>
        /// Asks the store; the result comes to the listener, and to the callback if given.
        /// </summary>
        public void MakePurchase(string productId, string productType, Action<bool> callback)
        {
            PurchasesListener purchasesListener = listener as PurchasesListener;
            if (purchasesListener != null && callback != null)
            {
                purchasesListener.AddCallback(productId, callback);
            }
            m_Client.Purchase(productId, productType);
        }
    }
}
