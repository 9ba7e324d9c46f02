/*
 * Connects messenger events to a store billing engine. The messenger consumer subscribes to init,
 * buy, special-offer, piggy-bank, package and purchase payloads, and passes each one to a single
 * billing observer that it creates on the init payload. That observer asks the backend for
 * purchase packages and sends their market ids to the billing interface. When the store reports
 * the products back, it opens whichever purchase, special-offer or piggy-bank dialog was pending.
 * A successful store purchase goes to a network verifier, which posts the receipt to the server;
 * the verification observer reads the response status and consumes the product in the store and,
 * for some statuses, on the server. Store consumption runs through a queue so that one consume
 * call is issued at a time, and the init payload must come before the other payloads because their
 * handlers call into the observer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.BillingPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.TopBarPayloads;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.Unity.Infrastructure.Purchasing;
using cyreno.Unity.Infrastructure.Purchasing.Verification;
using cyreno.Unity.Infrastructure.Purchasing.Verification.Interfaces;
using BRIRENEX.Common.Logger;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Tasks.Timeout;
using UnityEngine;
using BRIRENEX.Common.Serialization;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;

namespace cyreno.SlotsClub.Assets.Billing
{
    /// <summary>
    /// InstantiateOnRegistration asks the messenger to create this consumer itself when the type is
    /// registered; the three positional flags are passed to the attribute unchanged.
    /// </summary>
    [BRIRENEX.Common.Messaging.MessengerConsumer(typeof(SlotsClubBillingManagerRefactor), true, false, true, InstantiateOnRegistration = true)]
    public class SlotsClubBillingManagerRefactor : IMessengerConsumer    
    {
        /// <summary>
        /// Created by InitializeBillingEngine; the other handlers expect it to exist, so
        /// initialization has to come before them.
        /// </summary>
        private SlotsClubBillingObserver _observer;
        /// <summary>
        /// The timeout currently scheduled to end the special sale; it is kept so a newer package
        /// response can cancel it before scheduling another, and it is cleared when it fires.
        /// </summary>
        private TimeoutDelegatePayload _specialSaletimeoutPayload;

        public SlotsClubBillingManagerRefactor()
        {
        }

        /// <summary>
        /// Wires each payload type to its handler on the default messenger; none of the handlers
        /// run until this has been called.
        /// </summary>
        public void Subscribe()
        {
            Messenger.Default.Subscribe<InitBillingEnginePayload>(InitializeBillingEngine);
            Messenger.Default.Subscribe<BuyButtonPayload>(OnBuyButtonPressed);
            Messenger.Default.Subscribe<SpecialOfferRequestPayload>(OnSpecialOfferRequestPayload);
            Messenger.Default.Subscribe<PurchasePackagesObj>(OnPurchasePackagesReceived);
            Messenger.Default.Subscribe<PurchaseRequestPayload>(OnPurchaseRequest);
            Messenger.Default.Subscribe<PiggyBankPackageRequestedPayload>(OnPiggyBankRequestedPayload);
        }

        /// <summary>
        /// Reads the piggy bank product id from the resolved user data and asks the observer to
        /// query the store for just that product; the observer then shows the unlock dialog on the
        /// store's answer instead of a package dialog.
        /// </summary>
        private void OnPiggyBankRequestedPayload(PiggyBankPackageRequestedPayload payload)
        {
            var userData = IocManager.Default.Resolve<IUserData>();            
            var piggyBankObj = userData.PiggyBankObj;

            var productId = piggyBankObj.ProductId;

            _observer.UpdatePiggyBankProductInformation(productId);
        }

        /// <summary>
        /// Ignores repeated init payloads once the engine has reported creation; if an earlier
        /// observer exists but never reached OnBillingCreated, a fresh observer replaces it and
        /// Billing.Create runs again with the new one.
        /// </summary>
        private void InitializeBillingEngine(InitBillingEnginePayload payload)
        {
            if (_observer != null && _observer.IsBillingEngineInitialized)
            {
                return;
            }

            _observer = new SlotsClubBillingObserver();
            global::cyreno.Unity.Infrastructure.Purchasing.Billing.Create(_observer);
        }

        /// <summary>
        /// The buy button only starts the package request; the dialog opens later in
        /// OnProductListReceived, after both the server and the store have answered.
        /// </summary>
        private void OnBuyButtonPressed(BuyButtonPayload payload)
        {
            _observer.RequestRegularPruductsList();
        }

        /// <summary>
        /// The no-more-coins flag is stored on the observer and later passed into the special-offer
        /// dialog payload.
        /// </summary>
        private void OnSpecialOfferRequestPayload(SpecialOfferRequestPayload payload)
        {
            _observer.RequestSpecialOfferProductsList(payload.IsFromNoMoreCoins);
        }

        /// <summary>
        /// Handles the server's package response: a null response, an error text or an
        /// uninitialized engine leads to the error dialog; otherwise it restarts the special sale
        /// timer when needed, copies the sale flag onto each product and hands the packages to the
        /// observer so it can query the store.
        /// </summary>
        private void OnPurchasePackagesReceived(PurchasePackagesObj packages)
        {
            if (packages == null || !_observer.IsBillingEngineInitialized)
            {
                OnPurchasePackagesError();
                return;
            }

            if (!string.IsNullOrEmpty(packages.Error))
            {
                OnPurchasePackagesError();
                return;
            }

            Log("SlotsClubBillingManager: OnPurchasePackagesReceived: updating products list...");

            var configurationManager = IocManager.Default.Resolve<IConfigurationManager>();
            bool isSpecialSale = configurationManager.ConfigurationData.RemoteAppDataConfig.IsSpecialSale;

            // The timer runs only when the remote config marks a special sale and the server sends
            // a positive end time in seconds; for example, a SaleTimeEndSecs of 3600 schedules
            // OnSpecialSaleTimerEnd one hour later, while 0 schedules nothing.
            if (isSpecialSale && packages.Regular.SaleTimeEndSecs > 0)
            {
                // Cancels the previous timer first, so repeated package responses don't leave
                // several timers running to end the same sale.
                if (_specialSaletimeoutPayload != null)
                {
                    var cancelTimePayload = new TimeoutDelegateCancelPayload(_specialSaletimeoutPayload);
                    Messenger.Default.Publish(cancelTimePayload);
                }

                TimeSpan timeDelta = TimeSpan.FromSeconds(packages.Regular.SaleTimeEndSecs);
                _specialSaletimeoutPayload = new TimeoutDelegatePayload(OnSpecialSaleTimerEnd, timeDelta);
                Messenger.Default.Publish(_specialSaletimeoutPayload);
            }

            // Each regular product takes the package-level IsSale flag, overwriting whatever value
            // it held before.
            foreach (var item in packages.Regular.InAppProducts)
            {
                item.IsSale = packages.Regular.IsSale;
            }

            // Stores the packages and sends their market ids to the store; the pending dialog
            // opens in the store's product-list callback.
            _observer.UpdateProductsList(packages);
        }

        /// <summary>
        /// Runs when the special sale timeout fires: it disposes the payload, clears the field so
        /// the next package response schedules a new timer instead of cancelling this one, and asks
        /// the top bar to restore the buy button.
        /// </summary>
        private void OnSpecialSaleTimerEnd()
        {
            _specialSaletimeoutPayload.Dispose();
            _specialSaletimeoutPayload = null;

            Messenger.Default.Publish(new TopBarRestoreBuyButtonPayload());
        }

        /// <summary>
        /// Shows the loader before the store purchase starts; the failure, cancel and verification
        /// callbacks hide it again later.
        /// </summary>
        private void OnPurchaseRequest(PurchaseRequestPayload payload)
        {
            Messenger.Default.Publish(new ShowLoaderPayload(LoaderType.Boxes, true));
            Log(string.Format("SlotsClubBillingManager: OnPurchaseRequest: productId={0}", payload.ProductId));
            _observer.PurchaseProduct(payload.ProductId);
        }

        /// <summary>
        /// Shared error path for package failures: it chooses the message by whether the engine is
        /// initialized, hides the loader shown by the request, and opens a high-priority error
        /// dialog carrying the code 2002.
        /// </summary>
        private void OnPurchasePackagesError()
        {
            var message = "SlotsClubBillingManager:OnPurchasePackagesReceived: Error! Couldn't get packages from the server! ";
            if (!_observer.IsBillingEngineInitialized)
            {
                message = "SlotsClubBillingManager:OnPurchasePackagesReceived: Error! Billing engine is not initialized!";
            }

            Log(message);

            Messenger.Default.Publish(new ShowLoaderPayload(LoaderType.Boxes, false));

            var dialogData = new ErrorOpenDialogPayload(
                DialogPriority.High,
                "Oops",
                "Something went wrong",
                "(2002)",
                "Don’t worry, please try back later.",
                "OK",
                false);

            Messenger.Default.Publish<BaseOpenDialogPayload>(dialogData);
        }

        private void Log(string loggedString)
        {
            BaseLogHelper.LogBillingTrace(loggedString);
        }

        /// <summary>
        /// A pending store consumption: the product id and receipt that are passed back to the
        /// billing interface when this item's turn in the queue comes.
        /// </summary>
        private class ConsumptionItem
        {
            public string ProductId
            {
                get;
                set;
            }

            public string Receipt
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Request builder for the verification process
        /// </summary>
        private class VerificationRequestBuilder : IVerificationRequestBuilder
        {
            /// <summary>
            /// Builds the receipt verification POST: the server request supplies the servlet URL
            /// and ids, the form carries the sandbox flag, receipt and ids, and a parallel text log
            /// records the same fields with the signature masked.
            /// </summary>
            public WWW Build(VerificationItem item, bool isSandbox)
            {
                // Supplies the servlet URL, plus the Uid and Sid that are placed in the form
                // below.
                var req = SlotsClubNetCommandBase.CreateServerRequest("ReceiptVerification");

                var form = new WWWForm();

                var requestProperties = new System.Text.StringBuilder();

                // The invariant culture keeps the boolean text fixed as True or False whatever the
                // device locale is.
                form.AddField("issandbox", isSandbox.ToString(CultureInfo.InvariantCulture));
                requestProperties.Append("issandbox: " + isSandbox.ToString(CultureInfo.InvariantCulture))
                    .Append(Environment.NewLine);

                form.AddField("receipt", item.Receipt);
                requestProperties.Append("receipt: " + item.Receipt)
                    .Append(Environment.NewLine);

                form.AddField("cid", req.Uid);
                requestProperties.Append("cid: " + req.Uid)
                    .Append(Environment.NewLine);

                form.AddField("uid", req.Uid);
                requestProperties.Append("uid: " + req.Uid)
                    .Append(Environment.NewLine);

                // The signature value goes into the form, but asterisks replace it in the log
                // text.
                form.AddField("csig", req.Sid);
                requestProperties.Append("csig: ***")
                    .Append(Environment.NewLine);

                // Passing a form makes WWW send a POST, and the request begins as soon as the
                // object is constructed.
                var www = new WWW(req.Servlet, form);

                string logString = string.Format("#### ReceiptVerification ####\n{0}", requestProperties.ToString());
                Debug.Log(logString);

                return www;
            }
        }

        /// <summary>
        /// Response handler for the verification process
        /// </summary>
        private class VerificationResponseHandler : IVerificationResponseHandler
        {
            /// <summary>
            /// Decides pass or fail from structure alone: an empty response, a parse exception, or
            /// a missing Status or TransactionId fails. Any parsed object that has both fields
            /// counts as Success, even when Status is Error; the verification observer handles that
            /// status separately.
            /// </summary>
            public VerificationResult Handle(string verificationResponse)
            {
                UnityEngine.Debug.Log("**** ReceiptVerification ****");
                UnityEngine.Debug.Log(verificationResponse);
                if (string.IsNullOrEmpty(verificationResponse))
                {
                    return VerificationResult.Failed;
                }

                BillingVerificationResult result;
                try
                {
                    result = JsonSerializer.CreateDataObj<BillingVerificationResult>(verificationResponse);
                }
                catch (Exception e)
                {
                    BaseLogHelper.LogBillingException("Exception at DefaultVerificationResponseHandler", e);
                    return VerificationResult.Failed;
                }

                if (result == null
                    || string.IsNullOrEmpty(result.Status)
                    || string.IsNullOrEmpty(result.TransactionId))
                {
                    return VerificationResult.Failed;
                }


                return VerificationResult.Success;
            }
        }

        /// <summary>
        /// An observer for verification request and verification response
        /// </summary>
        private class SlotsClubVerificationObserver : VerificationObserverBase
        {
            /// <summary>
            /// Back reference used to consume products and to check whether the engine is
            /// initialized.
            /// </summary>
            private SlotsClubBillingObserver _billingObserver;

            public SlotsClubVerificationObserver(SlotsClubBillingObserver billingObserver)
            {
                _billingObserver = billingObserver;
            }

            /// <summary>
            /// Returns true for every server error, so the verifier may retry on any error it
            /// reports here.
            /// </summary>
            public override bool NeedRetry(string serverError)
            {
                return true;
            }
            
            /// <summary>
            /// Routes by the response handler's result: Failed goes straight to the failure path,
            /// while Success is parsed again so its Status can be read.
            /// </summary>
            public override void OnPurchaseVerificationEnd(string verificationResponse, VerificationResult result,
                VerificationItem item)
            {
                if (result == VerificationResult.Failed)
                {
                    HandleVerificationFailed(verificationResponse);
                    return;
                }

                HandleVerificationSuccess(verificationResponse, item);
            }


            /// <summary>
            /// Branches on the parsed Status. Error is treated as a failed verification. Success
            /// and SuccessUncollected consume the product both in the store and on the server by
            /// transaction id. SuccessCollected consumes only in the store and hides the loader.
            /// Any other status does nothing, which also leaves the loader showing.
            /// </summary>
            private void HandleVerificationSuccess(string response, VerificationItem item)
            {
                Log(">>> Verification Success: " + response);

                var verificationResult = ConvertToVerificationResult(response);
                switch (verificationResult.Status)
                {
                    case "Error":                        
                        HandleVerificationFailed(response);
                        break;
                    case "Success":
                    case "SuccessUncollected":
                        // The store consumption is queued first; the server consumption is then
                        // sent on its own, keyed by transaction id rather than receipt.
                        ConsumePackageInStore(item.ProductId, item.Receipt);
                        ConsumePackageOnSlotsClubServer(verificationResult.TransactionId);
                        break;
                    // No server consume call is made on this branch; only the store item is
                    // consumed, and the loader is hidden here because nothing else follows.
                    case "SuccessCollected":
                        ConsumePackageInStore(item.ProductId, item.Receipt);
                        Messenger.Default.Publish(new ShowLoaderPayload(LoaderType.Boxes, false));
                        break;
                    default:
                        break;
                }
            }

            /// <summary>
            /// Goes through the billing observer's queue, so consume calls reach the store one at a
            /// time.
            /// </summary>
            private void ConsumePackageInStore(string productId, string receipt)
            {
                _billingObserver.ConsumeProduct(productId, receipt);
            }

            private void ConsumePackageOnSlotsClubServer(string transactionId)
            {
                Log(">>> ConsumePackageOnSlotsClubServer. TransactionId: " + transactionId);

                PurchasesNetCommand.ConsumePurchaseOnSlotsClubServer(transactionId);
            }

            /// <summary>
            /// Verification could not complete. This hides the loader, reports VerificationError
            /// progress with the message, flushes the trace and error logs to the server, and shows
            /// the 2004 dialog only while the engine is initialized.
            /// </summary>
            public override void OnPurchaseVerificationError(string errorMessage, VerificationError errorType)
            {
                Messenger.Default.Publish(new ShowLoaderPayload(LoaderType.Boxes, false));
                Messenger.Default.Publish(new PurchaseProgressPayload(PurchaseProgressState.VerificationError, null, null, errorMessage));
                Log("Verification errpr: " + errorMessage);

                TraceLogger.Default.SendLogToServer();
                ErrorLogger.Default.SendLogToServer();

                if (!_billingObserver.IsBillingEngineInitialized)
                {
                    return;
                }

                Messenger.Default.Publish<BaseOpenDialogPayload>(
                    new ErrorOpenDialogPayload(
                        DialogPriority.Normal,
                        "Oops",
                        "Something went wrong",
                        "(2004)",
                        "Something went wrong with payment service, Please try again later or contact support.",
                        "OK", false));
            }



            /// <summary>
            /// Same steps as the error path, except that it reports VerificationFailed and uses the
            /// raw response as the message.
            /// </summary>
            private void HandleVerificationFailed(string response)
            {
                Messenger.Default.Publish(new ShowLoaderPayload(LoaderType.Boxes, false));
                Messenger.Default.Publish(new PurchaseProgressPayload(PurchaseProgressState.VerificationFailed, null, null, response));
                Log(">>> Verification failed: " + response);

                TraceLogger.Default.SendLogToServer();
                ErrorLogger.Default.SendLogToServer();

                if (!_billingObserver.IsBillingEngineInitialized)
                {
                    return;
                }

                Messenger.Default.Publish<BaseOpenDialogPayload>(
                    new ErrorOpenDialogPayload(
                        DialogPriority.Normal,
                        "Oops",
                        "Something went wrong",
                        "(2004)",
                        "Something went wrong with payment service, Please try again later or contact support.",
                        "OK", false));

            }

            /// <summary>
            /// Returns the parsed result only when both Status and TransactionId are present; a
            /// parse exception or a missing field gives null.
            /// </summary>
            private BillingVerificationResult ConvertToVerificationResult(string verificationResponse)
            {
                try
                {
                    var result = JsonSerializer.CreateDataObj<BillingVerificationResult>(verificationResponse);

                    if (result == null
                        || string.IsNullOrEmpty(result.Status)
                        || string.IsNullOrEmpty(result.TransactionId))
                    {
                        return null;
                    }

                    return result;
                }
                catch (Exception)
                {
                    return null;
                }
            }

            private void Log(string loggedString)
            {
                BaseLogHelper.LogBillingTrace(loggedString);
            }
        }

        /// <summary>
        /// An observer for the request of purchase process
        /// </summary>
        private class SlotsClubBillingObserver : BillingObserverBase
        {
            /// <summary>
            /// Set only by OnBillingCreated; it backs IsBillingEngineInitialized, which the manager
            /// uses to skip re-initialization and which gates the error dialogs.
            /// </summary>
            private bool _isBillingInitialized;

            /// <summary>
            /// The last packages received from the server; the dialogs opened in
            /// OnProductListReceived are built from them.
            /// </summary>
            private PurchasePackagesObj _lastPurchasePackages;
            /// <summary>
            /// The pending flags record which request the next product-list callback is answering;
            /// that callback clears them after its dialog branches.
            /// </summary>
            private bool _isPurchaseDialogRequestPending = false;
            private bool _isSpecialOfferRequestPending = false;
            private bool _isFromNoMoreCoins;
            private NetworkProductVerifier _verifier;
            private SlotsClubVerificationObserver _verificationObserver;
            /// <summary>
            /// A first-in, first-out queue of products waiting for store consumption;
            /// _isConsumptionInProcess stays true while a consume call is outstanding.
            /// </summary>
            private Queue<ConsumptionItem> _consumptionQueue;
            private bool _isConsumptionInProcess;

            /// <summary>
            /// Set by a piggy bank request; while it is set, the next product-list callback shows
            /// the unlock dialog and skips the package dialogs.
            /// </summary>
            private bool _piggyBankPackagePenging = false;

            /// <summary>
            /// Builds the verification chain: the verification observer calls back into this
            /// instance, and the verifier combines it with the request builder and response handler
            /// defined above.
            /// </summary>
            public SlotsClubBillingObserver() : base()
            {
                _consumptionQueue = new Queue<ConsumptionItem>();
                _verificationObserver = new SlotsClubVerificationObserver(this);
                _verifier = new NetworkProductVerifier(_verificationObserver, new VerificationRequestBuilder(), new VerificationResponseHandler(), 3u, false);
            }

            /// <summary>
            /// Runs the base handling first, then marks the engine usable and broadcasts success.
            /// </summary>
            public override void OnBillingCreated()
            {
                base.OnBillingCreated();

                _isBillingInitialized = true;

                Messenger.Default.Publish(new BillingEngineInitializedPayload(true));
            }

            /// <summary>
            /// Broadcasts failure but leaves _isBillingInitialized false, so a later init payload
            /// creates a new observer.
            /// </summary>
            public override void OnBillingEngineIsNotInitialized()
            {
                base.OnBillingEngineIsNotInitialized();

                Messenger.Default.Publish(new BillingEngineInitializedPayload(false));
            }

            /// <summary>
            /// The store has answered the last UpdateProductList call. A pending piggy bank request
            /// takes precedence; otherwise nothing opens if no packages are stored, and that early
            /// return also leaves the flags set. A buy-button request opens the special purchase
            /// dialog when the remote config marks a special sale, and the regular dialog
            /// otherwise. A special-offer request opens its dialog only if the packages contain a
            /// special offer. If both flags are set, only the purchase dialog opens.
            /// </summary>
            public override void OnProductListReceived(IList<string> productsList)
            {
                base.OnProductListReceived(productsList);

                Messenger.Default.Publish(new ShowLoaderPayload(LoaderType.Boxes, false));

                if (_piggyBankPackagePenging)
                {
                    _piggyBankPackagePenging = false;
                    ShowPiggyBankDialog();
                }
                else
                {
                    if (_lastPurchasePackages == null)
                    {
                        return;
                    }

                    if (_isPurchaseDialogRequestPending)
                    {
                        Log("SlotsClubBillingManager: OnProductListUpdated: Opening purchase dialog...");
                        var configurationManager = IocManager.Default.Resolve<IConfigurationManager>();
                        bool isSpecialSale = configurationManager.ConfigurationData.RemoteAppDataConfig.IsSpecialSale;
                        if (isSpecialSale)
                        {
                            Messenger.Default.Publish<BaseOpenDialogPayload>(new SpecialPurchaseOpenDialogPayload(_lastPurchasePackages, DialogPriority.Normal));
                        }
                        else
                        {
                            Messenger.Default.Publish<BaseOpenDialogPayload>(new PurchaseOpenDialogPayload(_lastPurchasePackages, _isFromNoMoreCoins, DialogPriority.Normal));
                        }
                    }
                    else if (_isSpecialOfferRequestPending && _lastPurchasePackages.HasSpecialOffer)
                    {
                        Log("SlotsClubBillingManager: OnProductListUpdated: Opening Special Offer dialog...");
                        Messenger.Default.Publish<BaseOpenDialogPayload>(new SpecialOfferOpenDialogPayload(_lastPurchasePackages, _isFromNoMoreCoins, DialogPriority.Normal));
                    }
                }

                _piggyBankPackagePenging = false;
                _isFromNoMoreCoins = false;
                _isPurchaseDialogRequestPending = false;
                _isSpecialOfferRequestPending = false;
            }

            /// <summary>
            /// The store purchase failed: this hides the loader, reports PurchaseError, flushes the
            /// logs and shows the 2003 dialog, but only when the engine is initialized.
            /// </summary>
            public override void OnPurchaseFailed(string productId)
            {
                base.OnPurchaseFailed(productId);

                Messenger.Default.Publish(new ShowLoaderPayload(LoaderType.Boxes, false));
                Messenger.Default.Publish(new PurchaseProgressPayload(PurchaseProgressState.PurchaseError, productId));
                Log("Failed for product: " + productId);

                TraceLogger.Default.SendLogToServer();
                ErrorLogger.Default.SendLogToServer();

                if (!IsBillingEngineInitialized)
                {
                    return;
                }

                Messenger.Default.Publish<BaseOpenDialogPayload>(
                    new ErrorOpenDialogPayload(
                        DialogPriority.Normal,
                        "Oops",
                        "Something went wrong",
                        "(2003)",
                        "Something went wrong with payment service, Please try again later or contact support.",
                        "OK", false));
            }

            /// <summary>
            /// A cancellation hides the loader, reports PurchaseCanceled and flushes the logs
            /// without opening any dialog.
            /// </summary>
            public override void OnPurchaseCanceled(string productId)
            {
                base.OnPurchaseCanceled(productId);

                Messenger.Default.Publish(new ShowLoaderPayload(LoaderType.Boxes, false));
                Messenger.Default.Publish(new PurchaseProgressPayload(PurchaseProgressState.PurchaseCanceled, productId));

                TraceLogger.Default.SendLogToServer();
                ErrorLogger.Default.SendLogToServer();

            }

            /// <summary>
            /// Starts server verification of the receipt as a one-item batch; consumption happens
            /// only after verification reports a status that calls for it.
            /// </summary>
            public override void OnPurchaseSucceded(string productId, string receipt)
            {
                base.OnPurchaseSucceded(productId, receipt);
                Debug.Log(">>> SlotsClubBillingObserver::OnPurchaseSucceded()");
                Debug.Log(">>> ProductId: " + productId);
                Debug.Log(">>> Receipt: " + receipt);

                var items = new VerificationItem[] { new VerificationItem(productId, receipt) };
                _verifier.VerifyAsync(items);
            }

            /// <summary>
            /// An owned product follows the same path as a new purchase, so its receipt is verified
            /// and then consumed.
            /// </summary>
            public override void OnProductAlreadyOwned(string productId, string receipt)
            {
                OnPurchaseSucceded(productId, receipt);
            }

            private void ShowPiggyBankDialog()
            {
                Messenger.Default.Publish<BaseOpenDialogPayload>(new UnlockSafeOpenDialogPayload(DialogPriority.Normal, false));
            }

            /// <summary>
            /// Queries the store for the piggy bank product alone and sets the pending flag, so the
            /// callback shows the unlock dialog.
            /// </summary>
            public void UpdatePiggyBankProductInformation(string piggyBankProductId)
            {
                IList<string> productList = new List<string>() { piggyBankProductId };
                _piggyBankPackagePenging = true;
                BillingInterface.UpdateProductList(productList);
            }

            /// <summary>
            /// Caches the packages for the dialog and asks the store about the market id of each
            /// regular product.
            /// </summary>
            public void UpdateProductsList(PurchasePackagesObj packages)
            {
                _lastPurchasePackages = packages;
                var productsList = ExtractProductIdsList(_lastPurchasePackages);
                BillingInterface.UpdateProductList(productsList);
            }

            /// <summary>
            /// Marks a purchase-dialog request as pending, shows the loader, and asks the server
            /// for packages, passing the special-sale flag from the remote config.
            /// </summary>
            public void RequestRegularPruductsList()
            {
                _isPurchaseDialogRequestPending = true;
                Messenger.Default.Publish(new ShowLoaderPayload(LoaderType.Boxes, true));
                Log("SlotsClubBillingManager: OnBuyButtonPressed, requesting purchase packages from php server...");


                var configurationManager = IocManager.Default.Resolve<IConfigurationManager>();
                bool isSpecialSale = configurationManager.ConfigurationData.RemoteAppDataConfig.IsSpecialSale;
                PurchasePackagesNetCommand.RequestPurchasePackages(isSpecialSale);
            }

            /// <summary>
            /// Marks a special-offer request as pending and remembers where it came from, then
            /// requests packages using the overload that takes no argument.
            /// </summary>
            public void RequestSpecialOfferProductsList(bool isFromNoMoreCoins)
            {
                _isSpecialOfferRequestPending = true;
                _isFromNoMoreCoins = isFromNoMoreCoins;
                Messenger.Default.Publish(new ShowLoaderPayload(LoaderType.Boxes, true));
                Log("SlotsClubBillingManager: OnSpecialOfferRequest, requesting purchase packages from php server...");
                PurchasePackagesNetCommand.RequestPurchasePackages();
            }

            public void PurchaseProduct(string productId)
            {
                BillingInterface.PurchaseProduct(productId);
            }

            /// <summary>
            /// Queues the item and starts consumption only when none is in progress; otherwise the
            /// running chain reaches it through the consume callbacks. For example, three purchases
            /// verified back to back give one immediate consume and two queued ones, each started
            /// by the previous OnPurchaseConsumed or OnPurchaseConsumeFailed.
            /// </summary>
            public void ConsumeProduct(string productId, string receipt)
            {
                EnqueueConsumptionItem(productId, receipt);

                if (_isConsumptionInProcess)
                {
                    return;
                }

                ContinueConsumption();
            }

            /// <summary>
            /// A failed consume is not retried; the queue simply moves on to the next item.
            /// </summary>
            public override void OnPurchaseConsumeFailed(string productId)
            {
                ContinueConsumption();
            }

            public override void OnPurchaseConsumed(string productId)
            {
                ContinueConsumption();
            }

            /// <summary>
            /// Collects the MarketId of each regular in-app product in package order; only the
            /// Regular group is read.
            /// </summary>
            private IList<string> ExtractProductIdsList(PurchasePackagesObj packages)
            {
                var productIds = new List<string>();
                packages.Regular.InAppProducts.ForEach(iap => productIds.Add(iap.MarketId));
                return productIds;
            }

            private void Log(string loggedString)
            {
                BaseLogHelper.LogBillingTrace(loggedString);
            }

            private void EnqueueConsumptionItem(string productId, string receipt)
            {
                var consumptionItem = new ConsumptionItem()
                {
                    ProductId = productId,
                    Receipt = receipt
                };

                _consumptionQueue.Enqueue(consumptionItem);
            }

            /// <summary>
            /// Advances the queue. When it is empty, this clears the in-process flag so the next
            /// ConsumeProduct starts directly; otherwise it keeps the flag set and sends the next
            /// item to the store.
            /// </summary>
            private void ContinueConsumption()
            {
                if (_consumptionQueue.Count <= 0)
                {
                    _isConsumptionInProcess = false;
                    return;
                }

                _isConsumptionInProcess = true;

                var item = _consumptionQueue.Dequeue();
                BillingInterface.ConsumeProduct(item.ProductId, item.Receipt);
            }

            public bool IsBillingEngineInitialized
            {
                get { return _isBillingInitialized; }
            }
        }
    }
}
