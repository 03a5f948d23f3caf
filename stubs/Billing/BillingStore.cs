// Stand-in for the app store's billing service: nothing can be paid here, so every purchase is
// answered unpaid and nothing counts as bought, except what a test itself marks bought.
using System;
using System.Collections.Generic;

namespace Billing {
    public static class BillingStore {
        private static readonly HashSet<string> boughtByTest = new HashSet<string>();

        public static bool IsPurchased(string productId) => boughtByTest.Contains(productId);

        /// <summary>Answers the purchase, in the log too: never paid.</summary>
        public static void Purchase(string productId, Action<bool> onAnswered) {
            UnityEngine.Debug.Log("Billing: " + productId + " answered unpaid");
            onAnswered?.Invoke(false);
        }

        /// <summary>For a test's own call only: the product counts as bought until Reset.</summary>
        public static void MarkBoughtForTest(string productId) => boughtByTest.Add(productId);

        public static void Reset() => boughtByTest.Clear();
    }
}
