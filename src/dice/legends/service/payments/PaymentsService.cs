/*
 * Runs in-app purchases by pairing OpenIAB store billing with a payment server reached through the
 * injected REST service. Activate hooks the billing and consume events and initialises OpenIAB,
 * and Deactivate reverses both. A buy first posts CreateTransaction and passes the returned ticket
 * as the store purchase's payload. It then posts the signed purchase to UpdateTransaction, and
 * once the server answers with a zero result code it consumes the product and raises
 * BuyItemSuccess. RecoveryPurchases queries the store inventory and replays each purchase found
 * through the same update path, counting the replies in _pendingTransactionsCount. Purchase and
 * inventory handlers are attached when a request starts and detached in its first callback.
 */
namespace com.telrania.dice.legends.service.payments
{
    using com.telrania.dice.legends.model.config;
    using com.telrania.dice.legends.model.user.api;
    using com.telrania.dice.legends.service.payments.api;
    using com.telrania.dice.legends.service.payments.dto;
    using com.telrania.dice.legends.util;
    using com.telrania.zonk.king.service.restservice;
    using UnityEngine;
    using System;
    using System.Collections.Generic;

    public class PaymentsService : IPaymentsService
    {
        private const string GooglePublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

        /// <summary>
        /// Raised with true when OpenIAB reports billing support after Activate, and with false,
        /// after logging the error, when it does not.
        /// </summary>
        public event Action<bool> Activated;

        /// <summary>
        /// Raised when an inventory query finds no purchases, or when the reply for the last
        /// recovered purchase arrives, whether that update succeeded or failed.
        /// </summary>
        public event Action RecoveryComplete;

        public event Action BuyItemStart;

        /// <summary>
        /// BuyItemSuccess and BuyItemFailed are raised only through CompletePurchase, so recovered
        /// purchases raise them too, once per update reply.
        /// </summary>
        public event Action BuyItemSuccess;

        public event Action BuyItemFailed;

        [Inject]
        public IPaymentPageModel Model { get; set; }

        [Inject]
        public IRestService Rest { get; set; }

        [Inject]
        public IUserModel UserModel { get; set; }

        /// <summary>
        /// Number of recovered purchases still waiting for the server's answer; zero when no
        /// recovery is running, which is how normal buys are told apart from recovery.
        /// </summary>
        private int _pendingTransactionsCount;

        public PaymentsService()
        {
            
        }
        /// <summary>
        /// The handlers are attached before init so they are already in place when OpenIAB reports
        /// whether billing is supported; Activated follows from that report.
        /// </summary>
        public void Activate()
        {
            OpenIABEventManager.billingSupportedEvent += BillingSupportedEvent;
            OpenIABEventManager.billingNotSupportedEvent += BillingNotSupportedEvent;
            OpenIABEventManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceededEvent;
            OpenIABEventManager.consumePurchaseFailedEvent += ConsumePurchaseFailedEvent;

            // Only the Google store is given a key, taken from the GooglePublicKey constant.
            var options = new OnePF.Options
                          {
                                  storeKeys = new Dictionary<string, string>
                                              {
                                                      {OnePF.OpenIAB_Android.STORE_GOOGLE, GooglePublicKey}
                                              }
                          };
            OnePF.OpenIAB.init(options);
        }

        /// <summary>
        /// Unbinds the store service and detaches the four handlers that Activate attached.
        /// </summary>
        public void Deactivate()
        {
            OnePF.OpenIAB.unbindService();

            OpenIABEventManager.billingSupportedEvent -= BillingSupportedEvent;
            OpenIABEventManager.billingNotSupportedEvent -= BillingNotSupportedEvent;
            OpenIABEventManager.consumePurchaseSucceededEvent -= ConsumePurchaseSucceededEvent;
            OpenIABEventManager.consumePurchaseFailedEvent -= ConsumePurchaseFailedEvent;
        }

        /// <summary>
        /// The outcome arrives in QueryInventorySucceededEvent or QueryInventoryFailedEvent, and
        /// each of them detaches both handlers, so one query is handled once.
        /// </summary>
        public void RecoveryPurchases()
        {
            OpenIABEventManager.queryInventorySucceededEvent += QueryInventorySucceededEvent;
            OpenIABEventManager.queryInventoryFailedEvent += QueryInventoryFailedEvent;

            OnePF.OpenIAB.queryInventory();
        }

        private void QueryInventorySucceededEvent(OnePF.Inventory inventory)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Payments, "Query inventory succeeded: " + inventory);

            OpenIABEventManager.queryInventorySucceededEvent -= QueryInventorySucceededEvent;
            OpenIABEventManager.queryInventoryFailedEvent -= QueryInventoryFailedEvent;

            // Purchases already accepted by the server were consumed in UpdateTransactionComplete,
            // so the ones found here are replayed to the server.
            var purchases = inventory.GetAllPurchases();
            // With nothing to recover, RecoveryComplete fires at once and the counter stays zero.
            if (purchases.Count == 0)
            {
                if (null != RecoveryComplete) RecoveryComplete();
                
                return;
            }

            DlLogger.LogWarning(DlLogger.LogCategory.Payments,
                                "Uncompleted transactions Count: " + string.Format("{0}", purchases.Count));
            StartRecovery(purchases);
        }

        private void StartRecovery(List<OnePF.Purchase> products)
        {
            // The count is set before any update is posted, so every reply, however fast, sees a
            // nonzero counter and is treated as recovery. For three purchases it starts at 3, and
            // the third reply takes it to 0 and raises RecoveryComplete.
            _pendingTransactionsCount = products.Count;

            foreach (var product in products)
            {
                DlLogger.LogWarning(DlLogger.LogCategory.Payments,
                                    "Recovery product: " + string.Format("{0}", product.Sku));
                // Passing true sends recovery=true to the server; the replies still go through
                // CompletePurchase like a normal buy.
                UpdateTransaction(product, true);
            }
        }

        /// <summary>
        /// A failed query only logs and detaches; it raises neither RecoveryComplete nor any buy
        /// event.
        /// </summary>
        private void QueryInventoryFailedEvent(string error)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Payments, "QueryInventoryFailedEvent: " + error);

            OpenIABEventManager.queryInventorySucceededEvent -= QueryInventorySucceededEvent;
            OpenIABEventManager.queryInventoryFailedEvent -= QueryInventoryFailedEvent;
        }

        /// <summary>
        /// Asks the server for the payment page of the current user and session; FillPaymentPage
        /// receives the reply.
        /// </summary>
        public void GetPaymentPage()
        {
            CApiConfig config = RuntimeConfig.NetworkConfig.GetServiceConfig<CApiConfig>();
            string url = config.GetRequestUrl(CApiConfig.RequestType.GetPaymentPage);
            Dictionary<string, string> parameters = new Dictionary<string, string>()
	                                                             {
	                                                                     {"userId", UserModel.UserId.ToString()},
	                                                                     {"sessionId", UserModel.SessionId.ToString()},
	                                                                     {"paymentPageType", "1"}
	                                                             };
            Rest.Post(url, parameters, FillPaymentPage);
        }

        private void FillPaymentPage(WWW www)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                DlLogger.LogInfo(DlLogger.LogCategory.Payments,
                                 "WWW PP response Ok!: " + string.Format("{0}, {1}", www.url, www.text));

                // ExtractResult reads resultCode and hands the result object to
                // GetPaymentPageResponse.Extract; the result code is not checked here.
                GetPaymentPageResponse paymentPage = BaseJsonDto.ExtractResult<GetPaymentPageResponse>(www.text);

                // A reply without a payment page leaves the model's page as it was.
                if (paymentPage.PaymentPage != null) Model.SetPaymentPage(paymentPage);
            }
            else
            {
                // Errors are logged through Unity's Debug rather than DlLogger, and the model is
                // left untouched.
                Debug.LogError(string.Format("WWW PP response Error: {0}; {1}; {2}", www.url, www.error, www.text));
            }
        }

        /// <summary>
        /// Starting point of a buy; its outcome is reported through BuyItemSuccess or
        /// BuyItemFailed.
        /// </summary>
        public void BuyCostItem(CostItem item)
        {
            CreateTransaction(item);
        }

        private void CreateTransaction(CostItem costItem)
        {
            CApiConfig config = RuntimeConfig.NetworkConfig.GetServiceConfig<CApiConfig>();
            string url = config.GetRequestUrl(CApiConfig.RequestType.CreateTransaction);

            // The server transaction ties the user and session to the model's current
            // PaymentPageId and the chosen item's OptionId.
            Dictionary<string, string> parameters = new Dictionary<string, string>()
	                                                             {
	                                                                     {"userId", UserModel.UserId.ToString()},
	                                                                     {"sessionId", UserModel.SessionId.ToString()},
	                                                                     {"paymentPageId", Model.PaymentPageId.ToString()},
	                                                                     {"paymentOptionId", costItem.OptionId.ToString()},
	                                                                     {"transactionSourceTypeId", "9"}
	                                                             };

            // The lambda captures the cost item so the reply handler still knows which SKU to buy
            // from the store.
            Rest.Post(url, parameters, www => CreateTransactionComplete(www, costItem));
        }

        private void CreateTransactionComplete(WWW www, CostItem costItem)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                CreateTransactionResponse response = BaseJsonDto.ExtractResult<CreateTransactionResponse>(www.text);
                // A nonzero result code ends the buy with BuyItemFailed; only zero goes on to the
                // store.
                if (response.ResultCode != 0)
                {
                    CompletePurchase(false, string.Format("Payent server error: {0}, {1}, {2}", www.url,
					                                      response.ResultCode, response.Status));
                    return;
                }
                else
                {
                    // The long ticket becomes the purchase's developer payload as text, so 4711
                    // becomes "4711", and a reply lacking transactionTicket gives "-1". The store
                    // hands it back as DeveloperPayload, which UpdateTransaction sends as
                    // transactionTicket.
                    PurchaseProduct(costItem.Sku, response.TransactionTicket.ToString());
                }
            }
            else
            {
                // A transport error from the REST call fails the buy without contacting the store.
                CompletePurchase(false,
				                 string.Format("Payment Server is unavailable: {0}, {1}", www.url,
												           www.error));
            }
        }

        /// <summary>
        /// Handlers are attached just before the store call and removed in whichever of them fires
        /// first.
        /// </summary>
        private void PurchaseProduct(string sku, string payload)
        {
            OpenIABEventManager.purchaseSucceededEvent += PurchaseSucceededEvent;
            OpenIABEventManager.purchaseFailedEvent += PurchaseFailedEvent;

			OnePF.OpenIAB.purchaseProduct(sku, payload);
        }

        private void PurchaseSucceededEvent(OnePF.Purchase purchase)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Payments, "PurchaseSucceededEvent: " + purchase);

            OpenIABEventManager.purchaseSucceededEvent -= PurchaseSucceededEvent;
            OpenIABEventManager.purchaseFailedEvent -= PurchaseFailedEvent;
            // The server must confirm the purchase before the product is consumed; that happens in
            // UpdateTransactionComplete.
            UpdateTransaction(purchase);
        }

        /// <summary>
        /// Reports a store purchase to the server with its signed JSON and signature.
        /// transactionTicket is taken from the purchase's developer payload, so a recovered
        /// purchase carries the payload it was bought with.
        /// </summary>
        private void UpdateTransaction(OnePF.Purchase purchase, bool recovery = false)
        {
            CApiConfig config = RuntimeConfig.NetworkConfig.GetServiceConfig<CApiConfig>();
            string url = config.GetRequestUrl(CApiConfig.RequestType.UpdateTransaction);

            // recovery is sent as true or false, lowered from bool.ToString's True or False.
            Dictionary<string, string> parameters = new Dictionary<string, string>()
	                                                             {
	                                                                     {"transactionTicket", purchase.DeveloperPayload},
	                                                                     {"userId", UserModel.UserId.ToString()},
	                                                                     {"sessionId", UserModel.SessionId.ToString()},
	                                                                     {"paymentMethodId", "8"},
	                                                                     {
	                                                                             "recovery",
	                                                                             recovery.ToString().ToLower()
	                                                                     },
	                                                                     {"apiVersion", "2.0"},
	                                                                     {"signedData", purchase.OriginalJson},
	                                                                     {"signature", purchase.Signature}
	                                                             };

            // The purchase is captured so it can be consumed once the server accepts it.
            Rest.Post(url, parameters, www => UpdateTransactionComplete(www, purchase));
        }

        private void PurchaseFailedEvent(int errorCode, string errorMessage)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Payments, "PurchaseFailedEvent: " +
                             string.Format("{0} - {1}", errorCode, errorMessage));

            OpenIABEventManager.purchaseSucceededEvent -= PurchaseSucceededEvent;
            OpenIABEventManager.purchaseFailedEvent -= PurchaseFailedEvent;
            CompletePurchase(false, errorMessage);
        }

        /// <summary>
        /// Handles the three outcomes of an update: transport error, nonzero result code, or
        /// success. In each case a running recovery counts down by one. The &gt; 0 check keeps the
        /// counter from going negative after a normal buy, where it sits at zero. Example: with the
        /// counter at 1, a failed reply takes it to 0 and raises RecoveryComplete.
        /// </summary>
        private void UpdateTransactionComplete(WWW www, OnePF.Purchase purchase)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                UpdateTransactionResponse response = BaseJsonDto.ExtractResult<UpdateTransactionResponse>(www.text);
                if (response.ResultCode != 0)
                {
                    CompletePurchase(false, "Update Transaction Error: " + response.Status);
                    if (_pendingTransactionsCount > 0 && --_pendingTransactionsCount == 0 && null != RecoveryComplete)
                        RecoveryComplete();
                    return;
                }
                else
                {
                    DlLogger.LogInfo(DlLogger.LogCategory.Payments, "Update Transaction Ok!: " + www.text);
                    // The product is consumed only after the server has accepted the purchase, so
                    // an unconfirmed purchase stays in the store inventory where RecoveryPurchases
                    // can find it. The consume result reaches only the logging handlers.
                    OnePF.OpenIAB.consumeProduct(purchase);
                    CompletePurchase(true);

                    // A zero counter means this was a normal buy, so there is nothing to count
                    // down.
                    if (_pendingTransactionsCount == 0)
                        return;

                    // RecoveryComplete fires once, when the last recovered purchase has been
                    // answered. A purchase that fails its update counts down as well.
                    if (--_pendingTransactionsCount == 0 && null != RecoveryComplete)
                        RecoveryComplete();
                }
            }
            else
            {
                CompletePurchase(false, "Payment Server Updating Transaction Error: " + www.error);
                if (_pendingTransactionsCount > 0 && --_pendingTransactionsCount == 0 && null != RecoveryComplete)
                    RecoveryComplete();
            }
        }

        /// <summary>
        /// Single exit for every buy and recovered update; on failure the message is logged before
        /// BuyItemFailed is raised.
        /// </summary>
        private void CompletePurchase(bool success, string errorMessage = "")
        {
            if (success)
            {
                if (null != BuyItemSuccess) BuyItemSuccess();
            }
            else
            {
                DlLogger.LogError(DlLogger.LogCategory.Payments, errorMessage);
                if (null != BuyItemFailed) BuyItemFailed();
            }
        }

        private void BillingSupportedEvent()
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Payments, "BillingSupportedEvent");
            if (null != Activated) Activated(true);
        }

        private void BillingNotSupportedEvent(string error)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Payments, "BillingNotSupportedEvent: " + error);

            if (null != Activated) Activated(false);
        }

        /// <summary>
        /// Consume results are only logged; no event is raised either way.
        /// </summary>
        private void ConsumePurchaseSucceededEvent(OnePF.Purchase purchase)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Payments, "ConsumePurchaseSucceededEvent: " + purchase);
        }

        private void ConsumePurchaseFailedEvent(string error)
        {
            DlLogger.LogError(DlLogger.LogCategory.Payments, "ConsumePurchaseFailedEvent: " + error);
        }
    }
}
