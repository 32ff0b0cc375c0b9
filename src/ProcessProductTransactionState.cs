/*
 * Works through the pending product transactions one at a time, sending each through a chain of
 * sub-presentations: an optional product lookup, then a profile refresh for IAP products or a cost
 * confirmation popup for currency purchases, then the purchase request, and, when the result
 * carries purchase info, a validation request with analytics tracking. Every path that leaves a
 * transaction's iteration calls SetCompleted on it with the status that decided the outcome. When
 * the repo has no more pending transactions, the main menu's notifications are refreshed and
 * Resolve ends. CheckTransition then returns to the parent state.
 */
using System.Collections.Generic;
using Lorrorio.Core;
using Lorrorio.IAP;
using Lorrorio.Localization;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Service;
using UnityEngine;

public class ProcessProductTransactionState : PresentationStateImplementation
{
    [SerializeField] private PresentationHostComponent _genericServiceRequestPresentation = null;
    /// <summary>
    /// Hosts every backend call made here (profile load, purchase, validation), each run as
    /// "GenericBackendServiceRequestState" with a request factory parameter.
    /// </summary>
    [SerializeField] private PresentationHostComponent _genericBackendServiceRequestPresentation = null;
    [SerializeField] private PresentationHostComponent _loadProfilePresentation = null;
    [SerializeField] private PresentationHostComponent _genericPopupPresentation = null;
    /// <summary>
    /// After the popup finishes, the name of its presentation's ActiveTarget tells which button
    /// closed it.
    /// </summary>
    [SerializeField] private PresentationHostComponent _confirmationPopupPresentation = null;
    [SerializeField] private PresentationHostComponent _showcasePopupPresentation = null;

    public ProcessProductTransactionState()
    {
    }

    /// <summary>
    /// Each pass of the outer loop yields Ready and then handles transactions. SetBreak ends the
    /// pass, either after the repo is drained or early when a profile refresh fails.
    /// </summary>
    public override IEnumerator<FlowExecutionStatus> Resolve()
    {
        var status = new FlowExecutionStatus();

        while (true)
        {
            yield return status.SetReady();

            var productTransactionRepo = ApplicationContextProxy.ProductTransactionRepo;
            ProductTransaction productTransaction;
            // Keeps pulling transactions until the repo reports none pending. A transaction that
            // is not completed could be returned again by the next call.
            while (productTransactionRepo.GetNextPendingProductTransaction(out productTransaction))
            {
                var product = productTransaction.Product;
                // If the transaction has no Product attached, it is fetched by ProductId. The
                // enumerator is stepped once per frame, and its final Current holds the result.
                if (product == null)
                {
                    var getProduct = NetworkPurchaseService.GetProductById(productTransaction.ProductId);
                    while (getProduct.MoveNext())
                    {
                        yield return status.SetWaitFrame();
                    }

                    product = getProduct.Current.Payload;
                }

                // IAP products refresh the profile before buying. On an error, the transaction is
                // completed with that error and the whole pass breaks, so any other pending
                // transactions wait for a later run of this state.
                if (product.IsIAP)
                {
                    IServiceRequestFactory profileRequestFactory =
                        ServiceRequestFactory.CreateFactory((ProfileService.LoadProfile));

                    var profileRun = RunSubPresentation.Create(_genericBackendServiceRequestPresentation)
                        .AddParameter("RequestFactory", profileRequestFactory)
                        .AddParameter("Text", Localization.GetString("Service_Profile_Retrieve"))
                        .Run("GenericBackendServiceRequestState");
                    yield return status.SetWait(profileRun);

                    var profileServiceRequestStatus =
                        profileRun.Current.GetData<ServiceRequestStatus>("ServiceRequestStatus");
                    if (profileServiceRequestStatus.State == ServiceRequestStatusState.Error)
                    {
                        productTransaction.SetCompleted(profileServiceRequestStatus);
                        // restart        
                        yield return status.SetBreak();
                    }
                }
                else if (product.XpReward == 0 &&
                         (product.SoftCurrencyPrice > 0 || product.HardCurrencyPrice > 0 ||
                          product.EliteCurrencyPrice > 0))
                {
                    // Reached only for non-IAP products with zero XpReward and at least one
                    // positive currency price. XP purchases and free products go straight to the
                    // purchase request.
                    string productName = product.Name;
                    // Picks the string shown in the confirmation text, which is looked up through
                    // Localization.GetString. Special packs keep product.Name, decks use a fixed
                    // key, and other products use the first planeswalker's name when one is found.
                    // Otherwise product.Name is kept.
                    if (!product.IsSpecialPack)
                    {
                        if (product.IsDeck)
                        {
                            productName = "General_Deck_Custom";
                        }
                        else
                        {
                            var planeswalkerIds = product.PlaneswalkerIds;
                            if (planeswalkerIds != null && planeswalkerIds.Count > 0)
                            {
                                var planeswalkerEntity = ApplicationContextProxy.StaticDatabaseLocator
                                    .Get<IPlaneswalkerDatabase>()
                                    .GetPlaneswalker(planeswalkerIds[0]);
                                if (planeswalkerEntity != null)
                                {
                                    var planeswalkerData = planeswalkerEntity.GetComponent<PlaneswalkerData>();
                                    productName = planeswalkerData.Name;
                                }
                            }
                        }
                    }

                    // Cost and currency follow the same priority: Elite, then Hard, then Soft. For
                    // example, Elite 0, Hard 50 and Soft 200 shows 50 in Hard currency.
                    var confirmRun = RunSubPresentation.Create(_confirmationPopupPresentation)
                        .AddParameter("Title", Localization.GetString("General_Confirmation_Title"))
                        .AddParameter("Desc",
                            string.Format(Localization.GetString("General_Confirmation_Text"),
                                Localization.GetString(productName)))
                        .AddParameter("Cost", product.EliteCurrencyPrice > 0
                            ? product.EliteCurrencyPrice
                            : product.HardCurrencyPrice > 0
                                ? product.HardCurrencyPrice
                                : product.SoftCurrencyPrice)
                        .AddParameter("Currency", product.EliteCurrencyPrice > 0
                            ? CurrencyType.Elite
                            : product.HardCurrencyPrice > 0
                                ? CurrencyType.Hard
                                : CurrencyType.Soft)
                        .Run("ConfirmationPopupState");
                    yield return status.SetWait(confirmRun);

                    // Any exit other than the Confirm target counts as a cancel. The transaction
                    // is completed as canceled, and the loop moves on to the next pending
                    // transaction without purchasing.
                    if (_confirmationPopupPresentation.Presentation.ActiveTargetName !=
                        ConfirmationPopupEvents.Confirm.ToString())
                    {
                        productTransaction.SetCompleted(ServiceRequestStatus.UserCanceld);
                        continue;
                    }
                }

                // The lambda captures product and the transaction, so the purchase call is made
                // only when the sub-presentation invokes the factory.
                IServiceRequestFactory requestFactory =
                    ServiceRequestFactory.CreateFactory(() =>
                        NetworkPurchaseService.PurchaseProduct(product, productTransaction.Id,
                            productTransaction.Quantity, productTransaction.PlaneswalkerId));
                // XP-reward products get their own progress text. AllowCancelOnError lets the user
                // abandon the request after a failure, which yields the UserCanceled branch below.
                var run = RunSubPresentation.Create(_genericBackendServiceRequestPresentation)
                    .AddParameter("RequestFactory", requestFactory)
                    .AddParameter("Text",
                        product.XpReward > 0
                            ? Localization.GetString("Service_Purchase_PurchaseExperience")
                            : Localization.GetString("Service_Purchase_PurchaseProduct"))
                    .AddParameter("AllowCancelOnError", true)
                    .Run("GenericBackendServiceRequestState");
                yield return status.SetWait(run);
                    
                var serviceRequestStatus = run.Current.GetData<ServiceRequestStatus>("ServiceRequestStatus");
                // A 409 from the purchase request is treated as a completed purchase. The profile
                // is reloaded so the client picks up the existing result.
                if (serviceRequestStatus.State == ServiceRequestStatusState.Error &&
                    serviceRequestStatus.Error.StatusCode == 409)
                {
                    // 409 Entity already exists
                    // refresh the profile anyway
                    productTransaction.SetCompleted(ServiceRequestStatus.Success);
                    IServiceRequestFactory profileRequestFactory =
                        ServiceRequestFactory.CreateFactory(ProfileService.LoadProfile);
                    var profileRun = RunSubPresentation.Create(_genericBackendServiceRequestPresentation)
                        .AddParameter("RequestFactory", profileRequestFactory)
                        .AddParameter("Text", Localization.GetString("Service_Profile_Retrieve"))
                        .Run("GenericBackendServiceRequestState");
                    yield return status.SetWait(profileRun);
                }
                else if (serviceRequestStatus.State == ServiceRequestStatusState.Success)
                {
                    PurchaseInfo purchaseInfo = serviceRequestStatus.Payload as PurchaseInfo;
                    // Validation runs when the payload is a PurchaseInfo, or on Android for IAP
                    // products even if it is not. In that case purchaseInfo is null when passed to
                    // ValidatePurchase.
                    if (purchaseInfo != null ||
                        Application.platform == RuntimePlatform.Android && product.IsIAP)
                    {
                        // On iOS, the receipt is recorded in ApplePurchases and saved before
                        // validation. It is saved again after validation, whatever the validation
                        // result.
                        if (Application.platform == RuntimePlatform.IPhonePlayer)
                        {
                            ApplicationContextProxy.ApplePurchases.Initialize();
                            var applePurchaseInfo = (purchaseInfo as ApplePurchaseInfo);
                            if (applePurchaseInfo != null)
                            {
                                ApplicationContextProxy.ApplePurchases.AddPurchase(applePurchaseInfo.Sku,
                                    applePurchaseInfo.Receipt);
                                ApplicationContextProxy.ApplePurchases.Save();
                            }
                        }

                        // validate purchase information
                        IServiceRequestFactory requestValidationFactory =
                            ServiceRequestFactory.CreateFactory(() =>
                                NetworkPurchaseService.ValidatePurchase(product, purchaseInfo, false));
                        // Passes 409 as TreatErrorAsSuccess, with the value handed to the request
                        // state. The 409 check below still handles that status code if it comes
                        // back as an error.
                        var runValidate = RunSubPresentation.Create(_genericBackendServiceRequestPresentation)
                            .AddParameter("RequestFactory", requestValidationFactory)
                            .AddParameter("Text", Localization.GetString("Service_Purchase_Validation"))
                            .AddParameter("AllowCancelOnError", true)
                            .AddParameter("TreatErrorAsSuccess", 409)
                            .Run("GenericBackendServiceRequestState");
                        yield return status.SetWait(runValidate);

                        var serviceValidateRequestStatus =
                            runValidate.Current.GetData<ServiceRequestStatus>("ServiceRequestStatus");
                        // Tracking happens on every validation outcome, with a success flag.
                        // Special packs are tracked a second time with their reward amounts.
                        SingletonBehaviour<MixpanelManager>.Instance.TrackPurchaseIAP(product.Sku, product.HardCurrencyReward,
                            serviceValidateRequestStatus.State == ServiceRequestStatusState.Success,
                            product.RevenuePrice);

                        if (product.IsSpecialPack)
                        {
                            SingletonBehaviour<MixpanelManager>.Instance.TrackPurchaseCustomPack(product.Sku,
                                serviceValidateRequestStatus.State == ServiceRequestStatusState.Success,
                                product.SoftCurrencyReward, product.HardCurrencyReward, product.EliteCurrencyReward,
                                product.RevenuePrice);
                        }

                        if (Application.platform == RuntimePlatform.IPhonePlayer)
                        {
                            ApplicationContextProxy.ApplePurchases.Save();
                        }

                        // A 409 on validation is recorded as success and followed by a profile
                        // reload, the same handling as a 409 on the purchase itself.
                        if (serviceValidateRequestStatus.State == ServiceRequestStatusState.Error &&
                            serviceValidateRequestStatus.Error.StatusCode == 409)
                        {
                            // 409 Entity already exists
                            // refresh the profile anyway, we got our iap
                            productTransaction.SetCompleted(ServiceRequestStatus.Success);
                            IServiceRequestFactory profileRequestFactory =
                                ServiceRequestFactory.CreateFactory(ProfileService.LoadProfile);
                            var profileRun = RunSubPresentation.Create(_genericBackendServiceRequestPresentation)
                                .AddParameter("RequestFactory", profileRequestFactory)
                                .AddParameter("Text", Localization.GetString("Service_Profile_Retrieve"))
                                .Run("GenericBackendServiceRequestState");
                            yield return status.SetWait(profileRun);
                        }
                        else
                        {
                            // Otherwise the validation status decides the outcome, whether success
                            // or error.
                            productTransaction.SetCompleted(serviceValidateRequestStatus);
                            if (serviceValidateRequestStatus.State == ServiceRequestStatusState.Success)
                            {
                                // A successful validation whose result is AlreadyOwned shows a
                                // restored-purchase popup. This popup runs on the application-wide
                                // generic popup host, not the serialized field.
                                var pResult = serviceValidateRequestStatus.Payload as PurchaseResult;
                                if (pResult.Result == Lorrorio.GST.ResultStatus.AlreadyOwned)
                                {
                                    var restoreFeedback = RunSubPresentation
                                        .Create(ApplicationContextProxy.GenericPopupPresentation)
                                        .AddParameter("Layout", "ErrorRetry")
                                        .AddParameter("Title", Localization.GetString("Purchase_Restored_Title"))
                                        .AddParameter("Desc", Localization.GetString("Purchase_Restored_Text"))
                                        .AddParameter("Button0", Localization.GetString("General_OkButton"))
                                        .Run("GenericPopupState");
                                    yield return status.SetWait(restoreFeedback);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A successful purchase with no purchase info, outside the Android IAP
                        // case, is completed with the purchase status and needs no validation.
                        productTransaction.SetCompleted(serviceRequestStatus);
                    }
                }
                else if (serviceRequestStatus.State == ServiceRequestStatusState.UserCanceled)
                {
                    // A canceled purchase is recorded, then an info popup tells the user.
                    productTransaction.SetCompleted(serviceRequestStatus);

                    var canceledError = RunSubPresentation.Create(_genericPopupPresentation)
                        .AddParameter("Layout", "InfoPopup")
                        .AddParameter("Title", Localization.GetString("Purchase_Product_Canceled_Title").ToUpper())
                        .AddParameter("Desc", Localization.GetString("Purchase_Product_Canceled_Description"))
                        .Run("GenericPopupState");
                    yield return status.SetWait(canceledError);
                }
                else
                {
                    // Any other state, such as an error other than 409, is recorded as the
                    // transaction's result.
                    productTransaction.SetCompleted(serviceRequestStatus);
                }
            }

            // Runs once the repo is drained, so the main menu, if it is loaded, reflects the
            // finished transactions.
            var mainMenu = Object.FindObjectOfType<UGUIMainMenuView>();
            if (mainMenu != null)
            {
                mainMenu.UpdateNotifications();
            }

            yield return status.SetBreak();
        }
    }

    /// <summary>
    /// Returns to the parent state as soon as it is checked, then breaks.
    /// </summary>
    public override IEnumerator<FlowExecutionStatus> CheckTransition()
    {
        var status = new FlowExecutionStatus();
        var relativeTarget = new RelativeTarget();

        while (true)
        {
            yield return status.SetReady();
            relativeTarget.SetPath(fromTopOfStack: false, Presentation.StatesGuid, "..");
            yield return status.SetReturn(relativeTarget);
            yield return status.SetBreak();
        }
    }
}
