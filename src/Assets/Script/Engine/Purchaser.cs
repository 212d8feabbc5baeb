/*
 * Wraps a store purchaser behind a singleton that stores a payload per product before buying,
 * fills that stored record with the store's success or failure result, and passes it to
 * PurchaseCallback one frame later. BuyProductID writes the payload into pendingPurchaseses and
 * then calls Buy. The store reports back through OnPurchased or OnPurchaseFailed, which rewrite
 * the same record, keyed by product id, and start OnPurchaseResponse. After handling the result,
 * the caller is expected to call ConfirmPurchase, which remembers the transaction, drops the
 * record and finishes the store transaction.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Object = UnityEngine.Object;

namespace Assets.Script.Engine
{
    public class Purchaser
    {
        private IPurchaser m_purchaser;
        public static Purchaser Instance;
        public Action<string, PendingPurchaseData> PurchaseCallback;

       /// <summary>
       /// Keeps only the last confirmed transaction id per product id, so a newer confirmation for
       /// the same product replaces the older one.
       /// </summary>
       private readonly System.Collections.Generic.Dictionary<string, string> m_alreadyProcessedTransactions =
            new System.Collections.Generic.Dictionary<string, string>();
        public PendingPurchases pendingPurchaseses = new PendingPurchases();
        /// <summary>
        /// During construction m_purchaser is still null, so IsInitialized is false and Init always
        /// creates the GooglePurchaser with the two handlers below.
        /// </summary>
        public Purchaser()
        {
            this.Init();
        }
        /// <summary>
        /// Instance stays null until this runs, and later calls keep the existing instance.
        /// </summary>
        public static void InitInstance()
        {
            if (null != Instance)
                return;
            Instance = new Purchaser();
        }


        private void Init()
        {
            if (IsInitialized())
                return;

            m_purchaser = new GooglePurchaser(
                OnPurchased,
                OnPurchaseFailed);
        }

        /// <summary>
        /// Returns false until the purchaser object exists, then uses the purchaser's own state.
        /// </summary>
        public bool IsInitialized()
        {
            if (null == m_purchaser)
                return false;
            return m_purchaser.IsInitialized();
        }
        public void FinishPendingTransactions()
        {
            m_purchaser.FinishPendingTransactions();
        }

        /// <summary>
        /// Returns true only when the purchaser is initialized, CanBuy accepts the product, the
        /// payload is stored and Buy reports true. Every other path, including any caught
        /// exception, returns false. The payload goes to the store as its decimal string, so 42
        /// becomes "42".
        /// </summary>
        public bool BuyProductID(string productId, long payload)
        {
            Util.DevLog("##### ProductID : " + productId);
            try
            {
                // If Purchasing has been initialized ...
                if (IsInitialized())
                {
                    // If the look up found a product for this device's store and that product is ready to be sold ... 
                    if (m_purchaser.CanBuy(productId))
                    {
                        //unity 문서에서는 이부분이 없다. 추가해서 저장했다가 Purchased에서 꺼내 쓰는 방식
                        if (pendingPurchaseses.Set(productId, payload) == false)
                        {
                            // No store call is made if the payload could not be stored, so
                            // OnPurchased always has a record written before the purchase starts.
                            return false;
                        }

                        return m_purchaser.Buy(productId, payload.ToString());


                    }
                    // ... report the product look-up failure situation  
                    Util.DevLog("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
                else
                {
                    Util.DevLog("BuyProductID FAIL. Not initialized.");
                }
                return false;
            }
            catch (Exception e)
            {
                Util.DevLog("BuyProductID: FAIL. Exception during purchase. " + e);
            }
            return false;
        }


        //정상 처리 완료. 아이템 및 재화 지급
        void OnPurchased(PurchaseParam p)
        {
            string backupTransactionId;
            // Returns early only when this exact product and transaction id pair was already
            // passed to ConfirmPurchase. A different transaction id for the same product is
            // processed again.
            if (m_alreadyProcessedTransactions.TryGetValue(p.productId, out backupTransactionId))
            {
                if (string.Equals(backupTransactionId, p.transactionId))
                {
                    return;
                }
            }
            
            // Reads the record stored by BuyProductID, overwrites its result fields and writes it
            // back under the same product id.
            var pendingPurchaseData = pendingPurchaseses.Get(p.productId);
            pendingPurchaseData.purchaseResult.Success = true;
            pendingPurchaseData.purchaseResult.Receipt = p.receipt;
            // PayType is "P" when the transaction id is null or empty, otherwise "C".
            pendingPurchaseData.purchaseResult.PayType = string.IsNullOrEmpty(p.transactionId) ? "P" : "C";
            pendingPurchaseData.purchaseResult.CurrencyCode = p.currencyCode;
            pendingPurchaseData.purchaseResult.PriceString = p.price;
            pendingPurchaseData.transactionId = p.transactionId;

            // A failed write shows an error dialog, but the result is still delivered below.
            if (pendingPurchaseses.Set(p.productId, pendingPurchaseData) == false)
            {
                CreateErrorNoticeDialog(UIStringDatas.StringData.CashBuyErrorSavingFileGotoCs);
            }

            try
            {
                decimal decimalPrice;
                // decimal.TryParse uses the current culture. An unparsable price skips analytics,
                // and an analytics exception is only logged, so neither stops delivery.
                if (decimal.TryParse(p.price, out decimalPrice))
                {
                    SingletonMonoBehaviour<AnalyticsSingleton>.Instance.SendLogEventPurchase(decimalPrice, p.currencyCode, p.price, p.transactionId);
                }
            }
            catch (Exception e)
            {
                Util.DevLogFormat("Exception AnalyticsSingleton.Instance.SendLogEventPurchase: {0}", e);
            }

            Util.DevLogFormat("ProcessPurchase: {0}, {1}", p.productId, pendingPurchaseData.purchaseResult.PayType);

            StaticMonoBehaviour.Instance.StartCoroutine(OnPurchaseResponse(p.productId, pendingPurchaseData));
        }

        /// <summary>
        /// The callback is checked before the one-frame wait. If none is set, nothing is delivered
        /// and the record stays pending until ConfirmPurchase removes it.
        /// </summary>
        IEnumerator OnPurchaseResponse(string productId, PendingPurchaseData data)
        {
            if (PurchaseCallback != null)
            {
                yield return null;
                PurchaseCallback(productId, data);
            }
        }

        /// <summary>
        /// The transaction id is recorded first so that a redelivery to OnPurchased returns early.
        /// Store errors from FinishTransaction are only logged, by which point the pending record
        /// has already been removed.
        /// </summary>
        public void ConfirmPurchase(string productId, string transactionId)
        {
            m_alreadyProcessedTransactions[productId] = transactionId;
            
            pendingPurchaseses.Remove(productId);
            try
            {
                m_purchaser.FinishTransaction(productId, transactionId);
            }
            catch (Exception e)
            {
                Util.DevLogFormat("ConfirmPurchase Exception: {0}", e);
            }
        }

        void OnPurchaseFailed(string productId, PurchaseFailureReason failureReason)
        {
            // An empty product id ends here without touching any record or calling the callback.
            if (string.IsNullOrEmpty(productId))
            {
                return;
            }

            var pendingPurchaseData = pendingPurchaseses.Get(productId);
            // Clears every success field, so a failed record carries only Success false and the
            // reason.
            pendingPurchaseData.purchaseResult.Success = false;
            pendingPurchaseData.purchaseResult.FailureReason = failureReason;
            pendingPurchaseData.purchaseResult.CurrencyCode = string.Empty;
            pendingPurchaseData.purchaseResult.PriceString = string.Empty;
            pendingPurchaseData.purchaseResult.PayType = string.Empty;
            pendingPurchaseData.purchaseResult.Receipt = string.Empty;
            pendingPurchaseData.transactionId = string.Empty;

            // Unlike OnPurchased, a failed write here only logs an error and shows no dialog.
            if (pendingPurchaseses.Set(productId, pendingPurchaseData) == false)
            {
                Debug.LogErrorFormat("OnPurchaseFailed pendingPurchaseses set fail");
            }

            StaticMonoBehaviour.Instance.StartCoroutine(OnPurchaseResponse(productId, pendingPurchaseData));

            Util.DevLog(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", productId, failureReason));
        }

        /// <summary>
        /// Opens a notice with the Error title, a Confirm button and the given message, then raises
        /// its panel depth by one.
        /// </summary>
        public static void CreateErrorNoticeDialog(UIStringDatas.StringData message)
        {
            NormalDialog dialog = Engine.Instance.UIContainer.CreateNoticeDialog(
                        0,
                        UIStringDatas.GetStringData(UIStringDatas.StringData.Error),
                        UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                        UIStringDatas.GetStringData(message)
                    ) as NormalDialog;
            UIPanel panel = dialog.GetComponent<UIPanel>();
            ++panel.depth;
        }
    }
}
