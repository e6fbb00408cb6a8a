/*
 * Handles purchase results. A success grants the product's diamonds from the purchase table and
 * sends OnPurchaseSuccess. Any result then goes to the one callback waiting for that product id.
 * Subscription status asks the billing client about the first subscription product in the table.
 */
using System;
using System.Collections.Generic;
using Billing;
using SydaTia.Game;

namespace Ixberex
{
    /// <summary>
    /// 购买结果的监听：订阅状态由商店查询；购买成功时按充值表发放钻石并发出 OnPurchaseSuccess
    /// </summary>
    public class PurchasesListener : IPurchaseListener
    {
        private readonly Dictionary<string, Action<bool>> m_Callbacks = new Dictionary<string, Action<bool>>();

        public BillingClient client { get; set; }

        /// <summary>
        /// Whether the store reports an active subscription to the subscription product.
        /// </summary>
        public bool HasSubscripted
        {
            get
            {
                TDPurchase subscription = TDPurchaseTable.dataList.Find(p => p.productType == "subs");
                // client must be set before this is read. With no subscription row in the table,
                // the answer is false.
                return subscription != null && client.IsSubscribed(subscription.productID);
            }
        }

        public void AddCallback(string productId, Action<bool> callback)
        {
            // A newer callback for the same product replaces the older one.
            m_Callbacks[productId] = callback;
        }

        public void OnPurchaseResult(string productId, bool success)
        {
            if (success)
            {
                TDPurchase product = TDPurchaseTable.dataList.Find(p => p.productID == productId);
                if (product != null && product.diamond > 0)
                {
                    EventSystem.S.Send(EventID.OnAddDiamondCount, product.diamond);
                }
                EventSystem.S.Send(SDKEventID.OnPurchaseSuccess, productId);
            }
            Action<bool> callback;
            if (m_Callbacks.TryGetValue(productId, out callback))
            {
                // The callback is removed before it is called, so each one runs at most once and
                // may register a new one.
                m_Callbacks.Remove(productId);
                callback(success);
            }
        }
    }
}
