// Stand-in for the Android store plug-in (the Java library over Google Play billing that the game reaches through
// JNI): the plug-in and the store are not on these machines. Every purchase answers as cancelled by the user, unless
// a test's own call has marked it paid.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using com.unity3d.player;
using UnityEngine;

namespace AndroidBilling
{
    /// <summary>
    /// The plug-in's calls. It answers as the plug-in does, with UnitySendMessage to the object named at Init: the
    /// method name and one string, delivered on a later frame (never from inside the call). A purchase is paid only
    /// after <see cref="MarkNextPurchasePaid"/>; its answer carries the purchase JSON with the given receipt as the
    /// "signature".
    /// </summary>
    public static class BillingPlugin
    {
        #region Fields

        private static readonly Dictionary<string, Queue<string>> PaidReceipts = new Dictionary<string, Queue<string>>();
        private static readonly List<string> ConsumedReceiptList = new List<string>();

        private static string _callbackObjectName;

        #endregion

        #region Test hooks

        /// <summary>
        /// The next purchase of this product is paid, and the store's receipt for it is <paramref name="receipt"/>
        /// (for instance one that the server stand-in issued as paid). Marks of one product are used in order.
        /// </summary>
        public static void MarkNextPurchasePaid(string productId, string receipt)
        {
            if (string.IsNullOrEmpty(productId) || string.IsNullOrEmpty(receipt))
            {
                throw new ArgumentException("productId and receipt are needed");
            }

            Queue<string> receipts;
            if (!PaidReceipts.TryGetValue(productId, out receipts))
            {
                receipts = new Queue<string>();
                PaidReceipts[productId] = receipts;
            }
            receipts.Enqueue(receipt);
        }

        /// <summary>
        /// The purchases the game consumed, by the receipt it passed, in order.
        /// </summary>
        public static IReadOnlyList<string> ConsumedReceipts
        {
            get { return ConsumedReceiptList.ToArray(); }
        }

        #endregion

        #region Plug-in calls

        /// <summary>
        /// Connects to the store; answers onBillingInitSuccess.
        /// </summary>
        public static void Init(string callbackObjectName)
        {
            Log("init " + callbackObjectName);
            _callbackObjectName = callbackObjectName;
            Send("onBillingInitSuccess", string.Empty);
        }

        /// <summary>
        /// Answers onProductListReceived with a JSON array of the products asked for.
        /// </summary>
        public static void RequestProducts(string[] productIds)
        {
            Log("requestProducts " + string.Join(",", productIds));
            var products = new JsonArray();
            foreach (var productId in productIds)
            {
                products.Add(new JsonObject { ["productId"] = productId });
            }
            Send("onProductListReceived", products.ToJsonString());
        }

        /// <summary>
        /// Answers onPurchaseSucceeded with the purchase JSON when the product was marked paid, else
        /// onPurchaseCancelled with the product id.
        /// </summary>
        public static void Purchase(string productId)
        {
            Queue<string> receipts;
            if (productId == null || !PaidReceipts.TryGetValue(productId, out receipts) || receipts.Count == 0)
            {
                Log("purchase " + productId + ": cancelled by the user");
                Send("onPurchaseCancelled", productId);
                return;
            }

            var receipt = receipts.Dequeue();
            Log("purchase " + productId + ": paid");
            var purchaseData = new JsonObject { ["productId"] = productId, ["purchaseToken"] = receipt };
            var purchase = new JsonObject
            {
                ["productId"] = productId,
                ["json"] = purchaseData.ToJsonString(),
                ["signature"] = receipt,
            };
            Send("onPurchaseSucceeded", purchase.ToJsonString());
        }

        /// <summary>
        /// Answers onPurchaseConsumedSuccessful with the product id.
        /// </summary>
        public static void Consume(string productId, string purchase)
        {
            Log("consume " + productId);
            ConsumedReceiptList.Add(purchase);
            Send("onPurchaseConsumedSuccessful", productId);
        }

        #endregion

        #region Delivery

        /// <summary>
        /// UnitySendMessage to the object named at Init.
        /// </summary>
        private static void Send(string methodName, string argument)
        {
            UnityPlayer.UnitySendMessage(_callbackObjectName, methodName, argument);
        }

        private static void Log(string message)
        {
            Debug.Log("[android billing plug-in] " + message);
        }

        #endregion
    }
}
