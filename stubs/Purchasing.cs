// Plain stand-in for the app store's billing service: no store is reached and nothing is paid.
// Every purchase is answered unpaid; only a test's own call to AnswerPaid makes it answer paid.
using UnityEngine;

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void ProcessPurchase(string productId);

        void OnPurchaseFailed(string productId);
    }

    public static class Store
    {
        static bool paid;

        public static void AnswerPaid(bool value)
        {
            paid = value;
        }

        public static void InitiatePurchase(string productId, IStoreListener listener)
        {
            Debug.Log(string.Format("Store: {0} {1}", productId, paid ? "paid" : "not paid"));
            if (paid)
            {
                listener.ProcessPurchase(productId);
            }
            else
            {
                listener.OnPurchaseFailed(productId);
            }
        }
    }
}
