using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Prime31;
using UnityEngine;

namespace Assets.Script.Engine
{
    public class GooglePurchaser : IPurchaser
    {
        private const decimal MEGA = 1000000m;

        private readonly Action<PurchaseParam> m_onSuccess;
        private readonly Action<string, PurchaseFailureReason> m_onFailed;
        private string m_lastTriedProductId;

        private bool isInitialized;
		public Dictionary<string, GoogleSkuInfo> m_skus;
		// store listing

		public GooglePurchaser(Action<PurchaseParam> onSuccess, Action<string, PurchaseFailureReason> onFailed)
        {
            // Listen to all events from the GoogleIABManager so Unity can call the appropriate Actions
            GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
            GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
            GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
            GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
            GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
            GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
            GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
            GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
            GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;

            StaticMonoBehaviour.OnApplicationPauseEvent += OnApplicationPause;

            m_onSuccess = onSuccess;
            m_onFailed = onFailed;

            Init();
        }

        ~GooglePurchaser()
        {
            GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
            GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
            GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
            GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
            GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
            GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
            GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
            GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
            GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;

            StaticMonoBehaviour.OnApplicationPauseEvent -= OnApplicationPause;
        }

        private void Init()
        {
            // turn off automatic signature verification in us in favour of our server
            GoogleIAB.setAutoVerifySignatures(false);

#if UNITY_ANDROID
			// It's recommended that you obfuscate this string or better yet construct it from pieces at runtime!
			// The string is your public key for your app that can be obtained from the Google Play Developer console in the Services & APIs section.
			var base64EncodedPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
			GoogleIAB.init(base64EncodedPublicKey);
#endif
        }

        public bool IsInitialized()
        {
            return isInitialized;
        }

        public void QueryInventory()
        {
#if UNITY_ANDROID
            var allProductIds = ShopTable.GetGoogleProductIDs().ToArray<string>();
            GoogleIAB.queryInventory(allProductIds);
#endif
        }

        private void OnApplicationPause(bool pause)
        {
            // 앱이 pause에서 resume되는 순간 더 이상 구입할 수 없는 아이템은 소진 시켜줘야되서 넣어줌.
            if (pause == false)
            {
                QueryInventory();
            }
        }

        public bool CanBuy(string productId)
        {
            if (m_skus == null || m_skus.ContainsKey(productId) == false)
            {
                return false;
            }

            return true;
        }

        public bool Buy(string productId, string payload)
        {
            if (CanBuy(productId) == false)
            {
                return false;
            }

            m_lastTriedProductId = productId;
#if UNITY_ANDROID
            GoogleIAB.purchaseProduct(productId, payload);
#endif
            return true;
        }

        /// <summary>
        /// 영수증 확인 완료 후 구매 완료 처리
        /// 이 함수는 GooglePlay용
        /// </summary>
        /// <param name="productId"></param>
        public void ConsumeProduct(string productId)
        {
            // 구매 완료 처리
#if UNITY_ANDROID
            GoogleIAB.consumeProduct(productId);
#endif
        }

        /// <summary>
        /// 한 번에 여러개의 아이템을 구매 완료 처리함
        /// </summary>
        /// <param name="productIds"></param>
        public void ConsumeProduct(string[] productIds)
        {
#if UNITY_ANDROID
            GoogleIAB.consumeProducts(productIds);
#endif
        }

        #region Google 측 이벤트 핸들러들

        private void billingSupportedEvent()
        {
            QueryInventory();

            Util.DevLog("billingSupportedEvent");
        }

        private void billingNotSupportedEvent(string error)
        {
            Util.DevLog("billingNotSupportedEvent: " + error);
        }

        private void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
        {
            Util.DevLog(string.Format("queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
            Utils.logObject(purchases);
            Utils.logObject(skus);


			m_skus = skus.ToDictionary(x => x.productId);
			purchases.ForEach(purchaseSucceededEvent);
            isInitialized = true;
		}

        private void queryInventoryFailedEvent(string error)
        {
            Util.DevLog("queryInventoryFailedEvent: " + error);
        }

        private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
        {
            Util.DevLog("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
        }


		private string makeUnityReceipt(GooglePurchase purchase)
		{
			UnityReceipt receipt = new UnityReceipt();
			receipt.Store = "GooglePlay";
			receipt.TransactionID = purchase.orderId ?? string.Empty;
			receipt.Payload = JsonConvert.SerializeObject(new Dictionary<string, string>()
			{
				{ "json", purchase.originalJson },
				{ "signature", purchase.signature }
			});

			Util.DevLogFormat("Payload: {0}", receipt.Payload);

			return JsonConvert.SerializeObject(receipt);
		}

        private void purchaseSucceededEvent(GooglePurchase purchase)
        {
            GoogleSkuInfo skuInfo;
			if (m_skus.TryGetValue(purchase.productId, out skuInfo))
			{
				PurchaseParam param = new PurchaseParam();
				param.productId = purchase.productId;
				param.transactionId = purchase.orderId ?? string.Empty;
				param.receipt = makeUnityReceipt(purchase);
				param.currencyCode = skuInfo.priceCurrencyCode;
				param.price = (skuInfo.priceAmountMicros / MEGA).ToString();

				m_onSuccess(param);

				Util.DevLog("purchaseSucceededEvent: " + purchase);

			}
			else
			{
				Util.DevLog("purchaseSucceededEvent. can not find this in m_skus: " + purchase);
			}
		}

        private void purchaseFailedEvent(string error, int response)
        {
            PurchaseFailureReason reason = PurchaseFailureReason.Unknown;

            m_onFailed(m_lastTriedProductId, reason);

            Util.DevLog("purchaseFailedEvent: " + error + ", response: " + response);
        }

        private void consumePurchaseSucceededEvent(GooglePurchase purchase)
        {
            Util.DevLog("consumePurchaseSucceededEvent: " + purchase);
        }

        private void consumePurchaseFailedEvent(string error)
        {
            Util.DevLog("consumePurchaseFailedEvent: " + error);
        }

        #endregion

        public void FinishTransaction(string productId, string transactionId)
        {
#if UNITY_ANDROID
            this.ConsumeProduct(productId);
#endif
        }

        public void FinishPendingTransactions()
        {
        }
    }
}
