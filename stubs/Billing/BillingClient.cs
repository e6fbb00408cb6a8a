// Stand-in for the billing SDK (app-store purchases and subscriptions). Billing is not rebuilt:
// this client answers not subscribed, and every purchase it is asked for fails (reported to the
// listener on the next frame). Only a test's own call may set testSubscribed or
// testPurchaseSucceeds.
using System.Collections;
using UnityEngine;

namespace Billing
{
    public interface IPurchaseListener
    {
        void OnPurchaseResult(string productId, bool success);
    }

    public class BillingClient
    {
        /// <summary>Test-only: whether the store reports an active subscription.</summary>
        public static bool testSubscribed;

        /// <summary>Test-only: whether purchases go through.</summary>
        public static bool testPurchaseSucceeds;

        private readonly IPurchaseListener m_Listener;

        public BillingClient(IPurchaseListener listener)
        {
            m_Listener = listener;
        }

        public bool IsSubscribed(string productId)
        {
            return testSubscribed;
        }

        public void Purchase(string productId, string productType)
        {
            Debug.Log("Billing: purchase asked for " + productId + " (" + productType + ")");
            new GameObject("BillingRequest").AddComponent<Request>().Begin(this, productId);
        }

        private class Request : MonoBehaviour
        {
            public void Begin(BillingClient client, string productId)
            {
                StartCoroutine(Answer(client, productId));
            }

            private IEnumerator Answer(BillingClient client, string productId)
            {
                yield return null;
                bool success = testPurchaseSucceeds;
                Debug.Log("Billing: purchase of " + productId + (success ? " succeeded" : " failed (unpaid)"));
                client.m_Listener.OnPurchaseResult(productId, success);
                Destroy(gameObject);
            }
        }
    }
}
