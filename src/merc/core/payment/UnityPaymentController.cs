/*
 * Sets up in-app purchasing through Unity IAP and sends each store receipt to a server action
 * before the purchase is confirmed. Setup waits for the first Constants change. It then registers
 * every configured payment item as a consumable with store-specific IDs, and retries failed
 * attempts with growing delays. Once the store is ready, the product list is rebuilt on each
 * Payment change, and the first build resolves _initializedPromise, which PurchaseProduct and
 * GetProducts wait on. A purchase starts in PurchaseProduct and comes back through ProcessPurchase
 * or OnPurchaseFailed, while _isCurrentlyPurchasing blocks a new purchase until the open one ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using mercApp;
using mercApp.core;
using mercApp.core.actions;
using mercApp.core.payment;
using mercApp.models;
using mercApp.models.payment;
using mercApp.prefabs;
using mercApp.utils;
using Newtonsoft.Json;
using prefabs;
using RSG;
using UnityEngine;
using UnityEngine.Purchasing;


namespace merc.core.payment
{
    public class UnityPaymentController : IPaymentController, IStoreListener
    {
        private IStoreController _controller;
        private IExtensionProvider _extensions;
        /// <summary>
        /// Products offered to callers. It stays null until OnPaymentChanged or
        /// SetupCollectionProductFallback fills it, and GetProducts hands out an array copy of it.
        /// </summary>
        private List<ISealPaymentProductModel> _products;

        /// <summary>
        /// Set when PurchaseProduct starts a purchase. It is cleared when the init promise is
        /// rejected, in OnPurchaseFailed, or by the server callback in ProcessPurchase.
        /// </summary>
        private bool _isCurrentlyPurchasing;

        /// <summary>
        /// Resolved on the first product build after IAP initializes and rejected when
        /// OnInitializeFailed gives up. Callers chain on it instead of polling IsInitialized.
        /// </summary>
        private readonly Promise _initializedPromise = new Promise();

        /// <summary>
        /// Store ID prefix for Google Play, Amazon and the Apple App Store; each product ID is
        /// appended after a dot.
        /// </summary>
        private const string COMMON_BUNDLE_ID = "com." + METADATA.APP_COMPANY_NAME + "." + METADATA.APP_NAME_NEW;
        /// <summary>
        /// Same prefix as COMMON_BUNDLE_ID with a "Mac" suffix, used only for Mac App Store IDs.
        /// </summary>
        private const string MAC_BUNDLE_ID = "com." + METADATA.APP_COMPANY_NAME + "." + METADATA.APP_NAME_NEW + "Mac";
        /// <summary>
        /// Counts calls to InitUnityPurchasing. The count sets the retry delay and the retry limit,
        /// and it decides whether a recovery report is sent.
        /// </summary>
        private int _initAttempts;
        
        public UnityPaymentController()
        {
            // Purchasing is configured from the payment items in the constants, so setup waits for
            // the first Constants change.
            Constants.Changed += OnConstantsChanged;
        }

        private void OnConstantsChanged()
        {
            // Unsubscribing first makes this a one-shot handler, so later constant changes do not
            // initialize IAP again.
            Constants.Changed -= OnConstantsChanged;
            // Hooked before IAP initializes, so that a Payment change can still fill _products
            // with bought collections when no store product list exists yet.
            Payment.Changed += SetupCollectionProductFallback;
            
            InitUnityPurchasing();
        }

        private void InitUnityPurchasing()
        {
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            // Every payment item is registered as a consumable. For example, item "coins1" becomes
            // <common prefix>.coins1 on Google Play, Amazon and Apple, and <Mac prefix>.coins1 on
            // the Mac App Store.
            foreach (var item in Models.con.paymentItems)
            {
                builder.AddProduct(item.productID, ProductType.Consumable, new IDs
                {
                    {COMMON_BUNDLE_ID + "." + item.productID, 
                        GooglePlay.Name, 
                        AmazonApps.Name,
                        AppleAppStore.Name},
                    {MAC_BUNDLE_ID + "." + item.productID, MacAppStore.Name},


                });
            }

            // Counted before Initialize so the listener callbacks see the number of this attempt.
            _initAttempts++;
            UnityPurchasing.Initialize(this, builder);
        }

        /// <summary>
        /// Called when Unity IAP is ready to make purchases.
        /// </summary>
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _controller = controller;
            _extensions = extensions;
            App.instance.SetupCulture(true);
			
            // The product list needs _controller.products, so it is built only from Payment
            // changes after this point.
            Payment.Changed += OnPaymentChanged;

            // A count above one means earlier attempts failed, so a recovery report is sent along
            // with the count.
            if (_initAttempts > 1)
            {
                new ReportClientError(new Dictionary<string, string>
                {
                    {"UnityPurchasingInitializeFailed", "SuccessfullyRecovered"},
                    {"Attempts", _initAttempts.ToString()},
                }).Run();
            }
        }
        
        private void OnPaymentChanged()
        {
            Product[] products = _controller.products.all;
            _products = new List<ISealPaymentProductModel>(Models.payment.products.Length);
            foreach (var paymentProduct in Models.payment.products)
            {
                // Each server payment product is matched to a store product by ID. Server products
                // the store does not know are left out, so the list can be shorter than
                // Models.payment.products.
                Product unityProduct = products.FirstOrDefault(p => p.definition.id.Equals(paymentProduct.productID));
                if (unityProduct != null)
                {
                    _products.Add(new UnityPaymentProduct(unityProduct, paymentProduct));
                }
            }
            
            // Resolving only while pending means later Payment changes just rebuild the list and
            // leave the settled promise alone.
            if (_initializedPromise.CurState == PromiseState.Pending)
                _initializedPromise.Resolve();
            
            PaymentOffers.HandleOfferPopup();
        }

        /// <summary>
        /// Called when Unity IAP encounters an unrecoverable initialization error.
        ///
        /// Note that this will not be called if Internet is unavailable; Unity IAP
        /// will attempt initialization until it becomes available.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            new ReportClientError(new Dictionary<string, string>
            {
                {"UnityPurchasingInitializeFailed", error.ToString()},
                {"Attempts", _initAttempts.ToString()},
            }).Run();

            // Gives up when the eleventh attempt fails (count 11 > 10), or at once on AppNotKnown.
            // Rejecting the promise makes GetProducts fail and releases any waiting purchase.
            if (_initAttempts > 10 || error == InitializationFailureReason.AppNotKnown)
            {
                _initializedPromise.Reject(new Exception(error.ToString()));
                return;
            }

            // Otherwise retries after a delay of 60 per attempt so far: 60 after the first
            // failure, 120 after the second, and 600 after the tenth.
            App.promiseTimer.WaitFor(_initAttempts * 60).Then(() => InitUnityPurchasing());
        }

        private void SetupCollectionProductFallback()
        {
            // One-shot: only the first Payment change reaches the fallback.
            Payment.Changed -= SetupCollectionProductFallback;
            
            // A list already built by OnPaymentChanged takes precedence over the fallback.
            if (_products != null)
                return;

            // The fallback holds only bought collection products and no store product, so their
            // localized price is empty.
            PaymentProductModel[] collections = Models.payment.products.Where(p => p is PaymentProductCollectionModel && (p as PaymentProductCollectionModel).IsBought()).ToArray();
            _products = new List<ISealPaymentProductModel>(collections.Length);
            foreach (var collection in collections)
            {
                _products.Add(new UnityPaymentProduct(null, collection));
            }
        }

        public bool IsInitialized()
        {
            // Both pending and rejected read as not initialized.
            return _initializedPromise.CurState == PromiseState.Resolved;
        }
        
        /// <summary>
        /// Pairs a store product, which is null in the fallback list, with the server's payment
        /// product. Every getter except the price reads the server model.
        /// </summary>
        public sealed class UnityPaymentProduct : ISealPaymentProductModel
        {
            private readonly Product _product;
            private readonly PaymentProductModel _paymentProduct;

            public UnityPaymentProduct(Product product, PaymentProductModel paymentProduct)
            {
                _product = product;
                _paymentProduct = paymentProduct;
            }

            string ISealPaymentProductModel.GetProductID()
            {
                return _paymentProduct.productID;
            }

            string ISealPaymentProductModel.GetLocalizedPrice()
            {
                // Without a store product the price is an empty string.
                return _product != null ? _product.metadata.localizedPriceString : string.Empty;
            }

            public string GetIconID()
            {
                return _paymentProduct.iconID;
            }

            public int GetCoins()
            {
                return _paymentProduct.coins;
            }

            public int GetBonus()
            {
                return _paymentProduct.bonus;
            }

            public PaymentLabelType GetPaymentLabelType()
            {
                return _paymentProduct.label;
            }

            public DateTime? GetExpire()
            {
                return _paymentProduct.dtExpire;
            }

            public PaymentProductModel GetProduct()
            {
                return _paymentProduct;
            }

            public bool IsBagProduct()
            {
                return _paymentProduct is PaymentProductWithBagsModel;
            }

            public PaymentProductWithBagsModel GetBagProduct()
            {
                return _paymentProduct as PaymentProductWithBagsModel;
            }

            public bool IsCollectionProduct()
            {
                return _paymentProduct is PaymentProductCollectionModel;
            }

            public PaymentProductCollectionModel GetCollectionProduct()
            {
                return _paymentProduct as PaymentProductCollectionModel;
            }
        }

        public void PurchaseProduct(PaymentProductModel product)
        {
            // A purchase requested while another is open is refused with a dialog, not queued.
            if (_isCurrentlyPurchasing)
            {
                Dialog.Ok(Models.i18n.Get("payment.purchaseActive.title"), Models.i18n.Get("payment.purchaseActive.text"));
                return;
            }

            _isCurrentlyPurchasing = true;
            
            // Waits for initialization. If the promise is rejected, the Catch clears the flag so
            // later purchases are not blocked.
            _initializedPromise.Then(() =>
            {
                // The payload holds the offer ID and the server time in UTC as a string, and it is
                // passed with the purchase request.
                var payload = JsonConvert.SerializeObject(new {product.offerID, date = App.ServerNow.ToUniversalTime().ToString()});
                _controller.InitiatePurchase(product.productID, payload);
            }).Catch(e => _isCurrentlyPurchasing = false).Done();
        }
        
        /// <summary>
        /// Called when a purchase fails.
        /// </summary>
        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            _isCurrentlyPurchasing = false;

            // A cancel by the user ends the purchase quietly, with no report.
            if (reason == PurchaseFailureReason.UserCancelled)
                return;

            string storeCode = "<unknown>";
            string storeError = "<unknown>";
            
            // Store-specific error details come from the transaction history extension when it is
            // present; otherwise both values stay "<unknown>".
            var extension = _extensions.GetExtension<ITransactionHistoryExtensions>();
            if (extension != null)
            {
                storeCode = extension.GetLastStoreSpecificPurchaseErrorCode().ToString();
                var error = extension.GetLastPurchaseFailureDescription();
                if (error != null)
                {
                    storeError = error.message;
                }
            }
            
            new ReportClientError(new Dictionary<string, string>
            {
                {"UnityPurchaseFailed", reason.ToString()},
                {"product", product.definition.id},
                {"storeCode", storeCode},
                {"storeError", storeError},
            }).Run();
            
            Debug.LogError("couldn\'t purchase because of \'" + reason + "\'");
        }

        private sealed class PurchaseReceipt
        {
            /// <summary>
            /// Fields of the Unity IAP unified receipt JSON. JsonConstructor lets Newtonsoft fill
            /// the readonly fields through constructor parameters matched by name.
            /// </summary>
            public readonly string Store;
            public readonly string TransactionID;
            public readonly string Payload;

            [JsonConstructor]
            public PurchaseReceipt(string Store, string TransactionID, string Payload)
            {
                this.Store = Store;
                this.TransactionID = TransactionID;
                this.Payload = Payload;
            }
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
			// Without a receipt there is nothing to send to the server, so the transaction is
			// completed at once.
			if(!e.purchasedProduct.hasReceipt) {
				return PurchaseProcessingResult.Complete;
			}

            // Price and currency go to the server action along with the receipt data.
            decimal localizedPrice = e.purchasedProduct.metadata.localizedPrice;
            string isoCurrencyCode = e.purchasedProduct.metadata.isoCurrencyCode;
            var receipt = JsonConvert.DeserializeObject<PurchaseReceipt>(e.purchasedProduct.receipt);

            // Each store's payload is passed in the form its server action takes. A store name not
            // listed here gets no server call, and the purchase is still returned as pending.
            switch (receipt.Store)
            {
                case AppleAppStore.Name:
                case MacAppStore.Name:
                    // Apple and Mac payloads are sent unchanged. The callback confirms the pending
                    // purchase, releases the purchase lock and reports the sale through
                    // FacebookHelper.
                    new PayApplePayment(receipt.Payload, localizedPrice, isoCurrencyCode).Run(delegate
                    {
                        _controller.ConfirmPendingPurchase(e.purchasedProduct);
                        _isCurrentlyPurchasing = false;
                        FacebookHelper.FirePurchase((float)e.purchasedProduct.metadata.localizedPrice, e.purchasedProduct.metadata.isoCurrencyCode, e.purchasedProduct.definition.id);
                    });
                    break;
                case GooglePlay.Name:
                    // The Google Play payload is itself JSON holding the purchase data and its
                    // signature.
                    var googlePlayReceipt = JsonConvert.DeserializeObject<GooglePlayReceipt>(receipt.Payload);
                    new PayGooglePayment(googlePlayReceipt.json, googlePlayReceipt.signature, localizedPrice, isoCurrencyCode).Run(delegate
                    {
                        _controller.ConfirmPendingPurchase(e.purchasedProduct);
                        _isCurrentlyPurchasing = false;
                        FacebookHelper.FirePurchase((float)e.purchasedProduct.metadata.localizedPrice, e.purchasedProduct.metadata.isoCurrencyCode, e.purchasedProduct.definition.id);
                    });
                    break;
                case AmazonApps.Name:
                    // The Amazon payload is parsed for the user ID and the receipt ID.
                    var amazonReceipt = JsonConvert.DeserializeObject<AmazonReceipt>(receipt.Payload);
                    new PayAmazonPayment(amazonReceipt.userId, amazonReceipt.receiptId, localizedPrice, isoCurrencyCode).Run(delegate
                    {
                        _controller.ConfirmPendingPurchase(e.purchasedProduct);
                        _isCurrentlyPurchasing = false;
                        FacebookHelper.FirePurchase((float)e.purchasedProduct.metadata.localizedPrice, e.purchasedProduct.metadata.isoCurrencyCode, e.purchasedProduct.definition.id);
                    });
                    break;
            }

            // Pending until a server callback confirms the purchase.
            return PurchaseProcessingResult.Pending;
        }

        public IPromise<ISealPaymentProductModel[]> GetProducts()
        {
            // Resolves with a copy of the product list once initialization resolves; a rejected
            // initialization rejects this result too.
            return _initializedPromise.Then(() =>
            {
                var p = new Promise<ISealPaymentProductModel[]>();
                p.Resolve(_products.ToArray());
                return p;
            });
        }
    }
}
