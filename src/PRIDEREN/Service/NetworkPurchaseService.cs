/*
 * Runs product purchases, receipt validation, reward claims and booster crafting as coroutines
 * that yield IServiceRequestStatus values until a store callback or server promise moves a local
 * status out of Active. PurchaseProduct either opens the native store prompt for products with a
 * SKU or buys directly through the backend. ValidatePurchase then sends the receipt to the backend
 * through a branch chosen by a build flag or the runtime platform. Every accepted server reply
 * passes through FinishSuccessPurchase, which writes profile and inventory into ProfileService and
 * builds a PurchaseResult. On Android, unvalidated Google transactions are kept in a JSON file so
 * they can be sent again later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lorrorio.Core;
using Lorrorio.GST;
using Lorrorio.IAP;
using Lorrorio.Localization;
using Lorrorio.Unity.BuildTools;
using Magic.Backend;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Utilities;
using PRIDEREN.Service.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;


namespace PRIDEREN.Service
{
	// Emulate any of the purchase services. Its function is to prompt the purchase of the item, and rewarding after successful validation
    [LocalTestSupported]
    [LocalTestParamString("FakeReceipt", "The fake receipt to simulate purchases in Editor")]
    [LocalTestParamString("FakeData", "Data to purchase in Google. When empty, uses Apple instead.")]
    public class NetworkPurchaseService : BasePurchaseService
    {
        /// <summary>
        /// Set by the store purchase callback and reset at the start of every PurchaseProduct call.
        /// Because it is static, every PurchaseProduct coroutine in flight shares the same flag.
        /// </summary>
        private static bool ReturnedFromPurchase;
        /// <summary>
        /// These database properties are not cached. Each access asks the static locator again, so
        /// they always return whatever instance it currently holds.
        /// </summary>
        private static IProductDatabase ProductDatabase { get { return ApplicationContextProxy.StaticDatabaseLocator.Get<IProductDatabase>(); } }
        private static IIAPDatabase IapDatabase { get { return ApplicationContextProxy.StaticDatabaseLocator.Get<IIAPDatabase>(); } }
        private static IBoxDatabase BoxDatabase { get { return ApplicationContextProxy.StaticDatabaseLocator.Get<IBoxDatabase>(); } }
        private static IBoosterDatabase BoosterDatabase { get { return ApplicationContextProxy.StaticDatabaseLocator.Get<IBoosterDatabase>(); } }

        /// <summary>
        /// Location of the JSON list of Google purchases that the backend has not yet confirmed.
        /// Only ValidatePurchase reads and rewrites this file.
        /// </summary>
        private static string GetAndroidTransactionPath()
        {
            return Path.Combine(Application.persistentDataPath, "googletransaction.bytes");
        }

        //*/////////////////////////////////////////////////////////////
        // Purchase Prompt
        //*/////////////////////////////////////////////////////////////

        // Prompt the user with IAB
        public static IEnumerator<IServiceRequestStatus> PurchaseProduct(Product product, string transactionId, int quantity = 1, string planeswalkerId = "")
        {
            // The caller has to step this coroutine until it ends, and the last status it yields
            // is the outcome. A successful store purchase only returns the PurchaseInfo, and
            // nothing is rewarded at that point. A backend purchase returns a finished
            // PurchaseResult.
            var status = ServiceRequestStatus.Active;

            // store platform is confirm after validation
            ReturnedFromPurchase = false;

            // A non-empty SKU means the product is bought through the platform store. An empty SKU
            // sends it to the backend instead. transactionId, quantity and planeswalkerId are only
            // used on the backend path.
            if (!string.IsNullOrEmpty(product.Sku))
            {

                // User may not even be ready to enter a transaction?
                PurchaseService.Instance.Initialize(resultStatus =>
                {
                    // Any initialization result other than Success becomes the same
                    // localization-key error that a failed purchase produces.
                    if (resultStatus == ResultStatus.Success)
                        status = ServiceRequestStatus.Success;
                    else
                        status = ServiceRequestStatus.CreateError("Service_Purchase_PurchaseProductError");
                });
                while (status.IsActive) yield return status;
                // If store initialization fails, the coroutine ends here and no purchase prompt is
                // shown.
                if (status.State == ServiceRequestStatusState.Error)
                {
                    yield return status;
                    yield break;
                }

                // Trigger the purchase prompt
                status = ServiceRequestStatus.Active;

                var bSkipStorePurchase = false;

                // Builds that use the store host skip the native prompt. They report success with
                // a PurchaseInfo holding only the SKU, which the store-host branch of
                // ValidatePurchase later sends for validation.
                if ( Lorrorio.Unity.BuildTools.BuildInfo.UseStoreHostId )
                {
                    bSkipStorePurchase = true;
                }

                if (bSkipStorePurchase)
                {
                    status = ServiceRequestStatus.CreateSuccess(new PurchaseInfo()
                    {
                        Sku = product.Sku,
                    });

                    ReturnedFromPurchase = true;
                }
                else
                {
                    // Stays empty for an ordinary purchase. It is only filled when a user with an
                    // active VIP plan buys a plan product of a different VIP type. For example, if
                    // the current plan is type A and the product rewards type B, the SKU of the
                    // current A plan is passed as the one to replace. If both are the same type,
                    // it stays empty.
                    string skuToSwap = string.Empty;

                    // handle google plan downgrades
                    if (product.IsPlanProduct() && ApplicationContextProxy.UserProfile.Vip.IsActive())
                    {
                        VipPlan vipPlanRewarded = product.GetVipPlanReward();
                        VipPlan userVipPlan = ApplicationContextProxy.UserProfile.Vip.GetVipPlan();
                        if((vipPlanRewarded.GetVipType() != userVipPlan.GetVipType()))
                        {
                            // The SKU comes from the ProductIAPCostData component on the entity
                            // behind the user's current plan.
                            skuToSwap = userVipPlan.GetProductEntity().GetComponent<ProductIAPCostData>().Sku;
                        }
                    }

                    // AlreadyOwned is treated like Success and keeps the returned info, so the
                    // caller can still validate the purchase. Cancelling is kept separate from
                    // errors so the caller can tell the two apart.
                    PurchaseService.Instance.Purchase(product.Sku, (resultStatus, info) =>
                    {
                        switch (resultStatus)
                        {
                            case ResultStatus.Success:
                                status = ServiceRequestStatus.CreateSuccess(info);
                                break;
                            case ResultStatus.UserCancelled:
                                status = ServiceRequestStatus.CreateUserCanceled();
                                break;
                            case ResultStatus.AlreadyOwned:
                                status = ServiceRequestStatus.CreateSuccess(info);
                                break;
                            default:
                                status = ServiceRequestStatus.CreateError("Service_Purchase_PurchaseProductError");
                                break;
                        }

                        // The flag is set after status in every branch. This ends the wait loop
                        // below once the store has answered.
                        ReturnedFromPurchase = true;
                    }, string.Empty, skuToSwap);
                }

                while (status.IsActive && !ReturnedFromPurchase) yield return status;

                if (status.IsActive) yield return status;

                // finished processing ui event
                if (status.State == ServiceRequestStatusState.Error ||
                    status.State == ServiceRequestStatusState.UserCanceled ||
                    (ReturnedFromPurchase && status.IsActive))
                {
                    // Errors and cancellations end the coroutine here, so the failed status is the
                    // last value the caller sees.
                    yield return status;
                    yield break;
                }
                // On success, the yielded status carries the store's PurchaseInfo. The caller is
                // expected to pass that info to ValidatePurchase.
                yield return status;
            }
            else // purchase handled by the backend
            {
                // Buy the product through the backend
                status = ServiceRequestStatus.Active;
                // Only the promise callbacks below change status, so the wait loop keeps yielding
                // Active until the backend answers.
                var promise = ApplicationContextProxy.Backend.StoreBuy(product.Id, transactionId, quantity, planeswalkerId);
                promise.AddFulfilled(payload =>
                {
                    // The reply is applied to the local profile before success is reported, so
                    // anyone reading the final status finds the profile already updated.
                    PurchaseResult purchaseResult = FinishSuccessPurchase(payload, product);
                    
                    status = ServiceRequestStatus.CreateSuccess(purchaseResult);
                    
                    // Analytic stuff
                SingletonBehaviour<MixpanelManager>.Instance.TrackPurchaseProduct(
                    product.MixpanelTracker, 
                    product.SoftCurrencyPrice,
                    product.HardCurrencyPrice,
                    product.EliteCurrencyPrice,
                    product.BasicCurrencyReward,
                    product.IsDeck ? "Deck_Slot" : null);
                });
                // A failed backend purchase is logged as a warning, and the failure reason becomes
                // the error status.
                promise.AddFailed(reason =>
                {
                    Debug.LogWarning(reason);
                    status = ServiceRequestStatus.CreateError(reason);
                });
                while (status.IsActive) yield return status;

                yield return status;
            }
            yield return status;
        }

        /// <summary>
        /// Order of steps: the server profile is set first, then the server inventory is converted,
        /// stored in ProfileService and used as the result's Items. Product currency rewards are
        /// added only when a product is given. Bonus currency from the reward logs is then added to
        /// the same result. For example, a product with soft reward 100 and a logged soft bonus of
        /// 50 leads to AddSoftCurrency(100) followed by AddSoftCurrency(50).
        /// </summary>
        public static PurchaseResult FinishSuccessPurchase(MagicContext payload, Product product)
        {
            ProfileService.SetProfile(payload.Profile);
            var items = NetworkSerializationUtilities.ConvertServerItemsToInfoItems(
                payload.Inventory);
            ProfileService.UpdateInventory(items);

            // The same converted items object goes to both ProfileService and the result.
            var purchResult = new PurchaseResult();
            purchResult.Items = items;
            if (product != null)
            {
                AddCurrencyRewardsFromProduct(purchResult, product);
            }

            // This runs even when product is null, so bonus currency from the logs is always
            // collected.
            AddCurrencyRewardsFromPayload(purchResult, payload);
            // The raw server reply stays attached so callers can read fields that the result does
            // not copy.
            purchResult.Payload = payload;

            return purchResult;
        }


        /// <summary>
        /// Use this for cases where the total count of all rewards of a tupe are known. Eg. Payment for XP.
        /// For cases where only the bonus reward is known, Use AddCurrencyRewardsFromPayload instead.
        /// </summary>
        /// <param name="pResult">result object to populate</param>
        /// <param name="pProduct">IAP Product reward</param>
        private static void AddCurrencyRewardsFromProduct(PurchaseResult pResult, Product pProduct)
        {
            // All four amounts are added unconditionally, including zeros.
            pResult.AddEliteCurrency(pProduct.EliteCurrencyReward);
            pResult.AddHardCurrency(pProduct.HardCurrencyReward);
            pResult.AddSoftCurrency(pProduct.SoftCurrencyReward);
            pResult.AddBasicCurrency(pProduct.BasicCurrencyReward);
        }


        /// <summary>
        /// Use this for cases where only the bonus reward is known. Eg. Completing an on board quest that grants 50% gold, server logs "base" and "bonus" gold
        /// For cases where the total reward is known, Use AddCurrencyRewardsFromProduct instead.
        /// </summary>
        /// <param name="pResult">result object to populate</param>
        /// <param name="pMagicContext">Server response with rewards log</param>
        private static void AddCurrencyRewardsFromPayload(PurchaseResult pResult, MagicContext pMagicContext)
        {
            // The set lasts across all objective logs in the payload, so each RewardId and
            // RewardType pair is summed at most once per call. A later log holding the same pair
            // is skipped entirely.
            HashSet<string> setProcessed = new HashSet<string>();
            // Worked example for one log list: [bonus soft X 10, base soft X 5, bonus soft X 20].
            // At i=0 the key is new, and scanning forward adds 5 and 20 to give 35. At i=2 the key
            // is already in the set, so it is skipped. The result gets AddSoftCurrency(35) once.
            foreach (ObjectiveRewardLog oLog in pMagicContext.ObjectiveRewardLogList)
            {
                var rewardLogList = oLog.RewardLogList;
                for (var i = 0; i < rewardLogList.Count; ++i)
                {
                    var oRewardLog = rewardLogList[i];
                    // Only a bonus entry of a currency type can start a group. Non-bonus entries
                    // count only if they appear after such an entry in the same list.
                    if(oRewardLog.IsBonus && GameUtility.IsCurrencyReward(oRewardLog.RewardType))
                    {
                        string sRewardId = oRewardLog.RewardId;
                        // Concatenating the id with the enum's name makes the same id under two
                        // currency types count as two separate groups.
                        string sProcessedKey = sRewardId + oRewardLog.RewardType;
                        //Check if we already process and add this reward
                        if (setProcessed.Add(sProcessedKey))
                        {
                            int dRewardAmount = oRewardLog.Amount;
                            // The scan only looks forward, and it matches on type and id whether
                            // or not the entry is a bonus. Matching entries that come before the
                            // first bonus entry are never counted.
                            for(int j = i+1; j < rewardLogList.Count; j++)
                            {
                                var oRewardBasedLog = rewardLogList[j];
                                if(oRewardBasedLog.RewardType == oRewardLog.RewardType && oRewardBasedLog.RewardId == sRewardId)
                                {
                                    //add up the values of the same bonus rewards (eg.  same way runes rewards for ship boosts are created)
                                    dRewardAmount += oRewardBasedLog.Amount;
                                }
                            }
                            // A sum of zero or less adds nothing, so negative log amounts cannot
                            // lower the result.
                            if(dRewardAmount > 0)
                            {
                                switch (oRewardLog.RewardType)
                                {
                                    case RewardType.CurrencySoft:
                                        //Replaces adding Soft Bonus reward
                                        pResult.AddSoftCurrency(dRewardAmount);
                                        break;
                                    case RewardType.CurrencyHard:
                                        //Replaces adding Hard Bonus reward
                                        pResult.AddHardCurrency(dRewardAmount);
                                        break;
                                    case RewardType.CurrencyElite:
                                        //Replaces adding Elite Bonus reward
                                        pResult.AddEliteCurrency(dRewardAmount);
                                        break;
                                    case RewardType.CurrencyBasic:
                                        //Replaces adding Basic Bonus reward
                                        pResult.AddBasicCurrency(dRewardAmount);
                                        break;
                                    default:
                                        //Another bonus reward not a currency. Do nothing
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }

        //*/////////////////////////////////////////////////////////////
        // Purchase Validation
        //*/////////////////////////////////////////////////////////////

        // Validate purchase with backend
        public static IEnumerator<IServiceRequestStatus> ValidatePurchase(Product product, PurchaseInfo purchaseInfo, bool bManualRestore = false)
        {
            // The branch is chosen in this order: store-host build flag, iPhone, Android, then
            // desktop players. bManualRestore switches each backend call to its restore endpoint.
            // On Android it also stops the local transaction file from being changed.
            var status = ServiceRequestStatus.Active;
            // Assigned by whichever branch runs. Each branch then waits until one of its callbacks
            // replaces status.
            Magic.Backend.Backend.ServerPromise<MagicContext> promise = null;

            bool bUseOktStore = Lorrorio.Unity.BuildTools.BuildInfo.UseStoreHostId;
            if ( bUseOktStore )
            {
                // Filled from the store host's response. It is then passed on as the receipt for
                // the backend.
                string sReceipt = string.Empty;
                // Consumable is the default route. Plan products switch to the subscription route
                // below.
                string sRoute = "/api/oktstore/consumable";
                WWWForm form = new WWWForm();
                form.AddField("product_id", purchaseInfo.Sku);
                form.AddField("owner_id", ApplicationContextProxy.UserProfile.ProfileId);

                // subscription product validation
                bool subscriptionProduct = product.IsPlanProduct();
                if (subscriptionProduct)
                {
                    VipPlan vipPlan = product.GetVipPlanReward();
                    // Falls back to 1 when the product rewards no VIP plan.
                    int nDuration = 1;
                    if (vipPlan != null)
                    {
                        nDuration = vipPlan.GetDuration();
                    }

                    UnityEngine.Debug.Log("OktStore Subscription IAP : Validate with backend.");
                    form.AddField("duration", nDuration);
                    form.AddField("auto_renew", "1");

                    sRoute = "/api/oktstore/subscription";
                }

                string sOktStoreServer = Lorrorio.Unity.BuildTools.BuildInfo.StoreHostId;
                // The request URL is the build's store host followed by the chosen route.
                UnityWebRequest www = UnityWebRequest.Post(sOktStoreServer + sRoute, form);

                www.SetRequestHeader("encoding", "raw");
                // While the request runs, the coroutine yields null items, so whatever steps it
                // must accept null entries.
                www.Send();
                while( !www.isDone ) yield return null;
                
                // On a network error, status becomes an error and no backend promise is created.
                // The wait loop below then exits at once.
                if(www.isError)
                {
                    status = ServiceRequestStatus.CreateError(www.error);
                }
                else
                {
                    // Unity's JsonUtility parses the response. Its data field is forwarded as the
                    // receipt.
                    OktStoreResponse oktRponse = JsonUtility.FromJson<OktStoreResponse>(www.downloadHandler.text);
                    sReceipt = oktRponse.data;

                    // A manual restore calls the restore endpoint, and a normal purchase calls the
                    // regular one. Both take the same receipt.
                    if ( bManualRestore )
                    {
                        promise = ApplicationContextProxy.Backend.StoreRestoreSolmevio(sReceipt);
                    }
                    else
                    {
                        promise = ApplicationContextProxy.Backend.StoreSolmevio(sReceipt);
                    }

                    promise.AddFulfilled((payload) =>
                    {
                        PurchaseResult purchaseResult = FinishSuccessPurchase(payload, product);
                        purchaseResult.Result = ResultStatus.Success;

                        // Revenue is only tracked after the backend has accepted the receipt.
                        SingletonBehaviour<AppsFlyerManager>.Instance.TrackRevenue(product.RevenuePrice);

                        status = ServiceRequestStatus.CreateSuccess(purchaseResult);
                    });

                    promise.AddFailed((reason) =>
                    {
                        status = ServiceRequestStatus.CreateError(reason);
                    });
                }
                while(status.IsActive) yield return status;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer) // Use Apple Server
            {
                // Apple plugin is used by service but still needs to be initialized
                ApplicationContextProxy.ApplePurchases.Initialize();

                // An as-cast, so PurchaseInfo of any other type gives null here.
                ApplePurchaseInfo applePurchaseInfo = purchaseInfo as ApplePurchaseInfo;
                if(bManualRestore)
                {
                    promise = ApplicationContextProxy.Backend.StoreRestoreApple(applePurchaseInfo.Receipt);
                }
                else
                {
                    promise = ApplicationContextProxy.Backend.StoreApple(applePurchaseInfo.Receipt);
                }
                // Only after the backend has credited the purchase is the receipt consumed in the
                // Apple plugin and saved.
                promise.AddFulfilled((payload) =>
                {
                    PurchaseResult purchaseResult = FinishSuccessPurchase(payload, product);
                    purchaseResult.Result = ResultStatus.Success;

                    SingletonBehaviour<AppsFlyerManager>.Instance.TrackRevenue(product.RevenuePrice);

                    // mark as consumed at the apple store
                    ApplicationContextProxy.ApplePurchases.ConsumePurchase(applePurchaseInfo.Sku, applePurchaseInfo.Receipt);
                    ApplicationContextProxy.ApplePurchases.Save();

                    status = ServiceRequestStatus.CreateSuccess(purchaseResult);
                });

                promise.AddFailed((reason) =>
                {
                    // For an HTTP 409 Conflict reply, the receipt is also consumed and saved
                    // locally. The status still becomes an error.
                    if (reason.StatusCode == 409)
                    {
                        // mark as consumed at the apple store
                        ApplicationContextProxy.ApplePurchases.ConsumePurchase(applePurchaseInfo.Sku, applePurchaseInfo.Receipt);
                        ApplicationContextProxy.ApplePurchases.Save();
                    }
                    status = ServiceRequestStatus.CreateError(reason);
                });

                while(status.IsActive) yield return status;
            }
            else if (Application.platform == RuntimePlatform.Android) // Use Google Server
            {
                // Starts empty when the file is missing. Text that fails to parse is logged and
                // replaced with an empty list, and that list overwrites the file at the next
                // write.
                List<GooglePurchaseInfo> storedTransaction = new List<GooglePurchaseInfo>();
                if (File.Exists(GetAndroidTransactionPath()))
                {
                    string fileData = File.ReadAllText(GetAndroidTransactionPath());

                    try
                    {
                        storedTransaction = JsonConvert.DeserializeObject<List<GooglePurchaseInfo>>(fileData);
                    }
                    catch (Exception e)
                    {
                        Debug.Log(fileData);
                        Debug.LogError(e);
                        storedTransaction = new List<GooglePurchaseInfo>();
                    }
                }
                
                // True only when no PurchaseInfo was passed and a stored transaction is reused.
                // That makes a successful result report AlreadyOwned.
                var bRestoringPurchase = false;
                GooglePurchaseInfo googlePurchaseInfo = null;
                // Normal Purchase Flow
                if(purchaseInfo != null)
                {
                    // An as-cast, so a non-Google PurchaseInfo becomes null and leads to the error
                    // below.
                    googlePurchaseInfo = purchaseInfo as GooglePurchaseInfo;
                }
                else 
                {
                    // Restore instead
                    if (storedTransaction.Count > 0)
                    {
                        Debug.Log("NULL purchase info. Initializing with last incompleteTransaction");
                        // Restores the newest stored transaction, which is the last one in the
                        // list. Older entries stay in the file.
                        googlePurchaseInfo = storedTransaction[storedTransaction.Count - 1];
                        bRestoringPurchase = true;
                        // Query from the IAB what data to restore
                        bool bInventoryRetrieved = false;
                        Debug.Log("querying inventory");
                        // The coroutine waits for the inventory query callback. Its result is only
                        // logged and does not change googlePurchaseInfo.
                        PurchaseService.Instance.QueryInventory(new string[] {googlePurchaseInfo.Sku}, (queryResult, products, purchases) =>
                        {
                            Debug.Log("inventory queried with success: "+queryResult);
                            bInventoryRetrieved = true;
                        });
                        while(!bInventoryRetrieved) yield return status;
                    }
                }
                // With no info passed and nothing stored, there is nothing to send, so a localized
                // error ends the coroutine.
                if (googlePurchaseInfo == null)
                {
                    Debug.LogError("NULL PurchaseInfo. No incompleteTransaction found locally. Must get purchases from IAB plugin. UserID: " + ApplicationContextProxy.UserProfile.ProfileId);
                    status = ServiceRequestStatus.CreateError(Localization.GetString("Service_Purchase_ConsumeProductError"));
                    yield return status;
                    yield break;
                }
                else
                {
                    // this shouldnt happen, since backend idempotency, but just in case
                    bool bAlreadyStored = false;
                    // Duplicates are found by Token. Entries with a null Token never match.
                    foreach(var each in storedTransaction)
                    {
                        if(each.Token != null && each.Token.Equals(googlePurchaseInfo.Token))
                        {
                            bAlreadyStored = true;
                            break;
                        }
                    }
                    if(bAlreadyStored)
                    {
                        Debug.Log($"[NetworkPurchaseService] token {googlePurchaseInfo.Token} already stored.");
                    }
                    else
                    if(!bManualRestore)
                    {
                        Debug.Log("storedTransaction.Add: sku="+googlePurchaseInfo.Sku);
                        storedTransaction.Add(googlePurchaseInfo);
                        File.WriteAllText(GetAndroidTransactionPath(), JsonConvert.SerializeObject(storedTransaction));
                    }
                }
                
                Debug.Log("pre consume : storedTransaction count : " + storedTransaction.Count);

                // Plan products are not consumed. Everything else is consumed in the store before
                // the backend sees it.
                var bConsume = true;
                if(product.IsPlanProduct())
                {
                    bConsume = false;
                }

                // Trigger the consume prompt
                if ( bConsume )
                {
                    Debug.Log("Google IAP : Consume product");

                    // On success, the consumed purchase info replaces googlePurchaseInfo. Its
                    // OriginalJson and Signature are what get sent to the backend.
                    PurchaseService.Instance.ConsumeProduct(product.Sku, (resultStatus, consumedPurchaseInfo) =>
                    {
                        if (resultStatus == ResultStatus.Success)
                        {
                            status = ServiceRequestStatus.Success;
                            googlePurchaseInfo = consumedPurchaseInfo as GooglePurchaseInfo;
                        }
                        else
                            status = ServiceRequestStatus.CreateError(Localization.GetString("Service_Purchase_ConsumeProductError"));
                    });
                    while(status.IsActive) yield return status;
                    // A failed consume stops the coroutine before validation, and the transaction
                    // stays in the file.
                    if (status.State == ServiceRequestStatusState.Error)
                    {
                        Debug.Log("Google IAP : error on Consume product");
                        yield return status;
                        yield break;
                    }

                    Debug.Log("Google IAP : Consume successful. Validate with backend.");
                }
                else
                {
                    Debug.Log("Google IAP : SKIP Consume product");
                    Debug.Log("googlePurchaseInfo.OriginalJson = " + googlePurchaseInfo.OriginalJson);
                    Debug.Log("googlePurchaseInfo.Signature = " + googlePurchaseInfo.Signature);
                }

                // The consume step left status at Success, so it is reset here. Otherwise the wait
                // loop would not wait for the backend.
                status = ServiceRequestStatus.Active;
                if ( bManualRestore )
                {
                    promise = ApplicationContextProxy.Backend.StoreRestoreGoogle(googlePurchaseInfo.OriginalJson, googlePurchaseInfo.Signature);
                }
                else
                {
                    promise = ApplicationContextProxy.Backend.StoreGoogle(googlePurchaseInfo.OriginalJson, googlePurchaseInfo.Signature);
                }
                // On success, a normal purchase removes every stored entry with the same token and
                // rewrites the file. On failure the entry stays, so a later call can send it
                // again.
                promise.AddFulfilled((payload) =>
                {
                    Debug.Log("backend validation sucessful");
                    // transaction is validated, remove from local store
                    if(!bManualRestore)
                    {
                        storedTransaction.RemoveAll((pPurchase) => {
                            return pPurchase.Token != null && pPurchase.Token.Equals(googlePurchaseInfo.Token);});
                        Debug.Log("final : storedTransaction count : " + storedTransaction.Count);
                        File.WriteAllText(GetAndroidTransactionPath(), JsonConvert.SerializeObject(storedTransaction));
                    }

                    PurchaseResult purchaseResult = FinishSuccessPurchase(payload, product);
                    SingletonBehaviour<AppsFlyerManager>.Instance.TrackRevenue(product.RevenuePrice);

                    // restored purchases are reported as already owned
                    purchaseResult.Result = bRestoringPurchase ? Lorrorio.GST.ResultStatus.AlreadyOwned : Lorrorio.GST.ResultStatus.Success;
                    
                    status = ServiceRequestStatus.CreateSuccess(purchaseResult);
                });

                promise.AddFailed((reason) =>
                {
                    status = ServiceRequestStatus.CreateError(reason);
                });

                while (status.IsActive) yield return status;
            }
            else if ( Application.platform == RuntimePlatform.OSXPlayer ||
                      Application.platform == RuntimePlatform.WindowsPlayer )
            {
                // Desktop players use the local-test settings on this type. An empty FakeData
                // sends FakeReceipt to the Apple endpoint. A non-empty FakeData sends FakeData
                // with FakeReceipt to the Google endpoint.
                var bFakeReceipt = ServiceLocalUtilities.IsUsingLocalTest(typeof(NetworkPurchaseService));
                if (bFakeReceipt)
                {
                    string sData = ServiceLocalUtilities.GetLocalTestParamString(typeof(NetworkPurchaseService), "FakeData");
                    string sReceipt = ServiceLocalUtilities.GetLocalTestParamString(typeof(NetworkPurchaseService), "FakeReceipt");

                    if (string.IsNullOrEmpty(sData) == true)
                    {
                        promise = ApplicationContextProxy.Backend.StoreApple(sReceipt);
                    }
                    else
                    {
                        promise = ApplicationContextProxy.Backend.StoreGoogle(sData, sReceipt);
                    }

                    promise.AddFulfilled((payload) =>
                    {
                        PurchaseResult purchaseResult = FinishSuccessPurchase(payload, product);
                        purchaseResult.Result = ResultStatus.Success;

                        status = ServiceRequestStatus.CreateSuccess(purchaseResult);
                    });

                    promise.AddFailed((reason) =>
                    {
                        // A 409 reply is handled the same as any other failure here.
                        if (reason.StatusCode == 409)
                        {
                        }
                        status = ServiceRequestStatus.CreateError(reason);
                    });

                    while (status.IsActive) yield return status;
                }
                else
                {
                    // Local Mode shortcut. Give User rewards and backend awareness of user owning boxes
                    // Local box give false rewards until backend has a way to detect running local. then it as not owning, and give rewards
                    PurchaseResult purchaseResult = new PurchaseResult();

                    // Claimable reward cannot be dynamically added, add manually
                    foreach (RewardData reward in product.GetRewards())
                    {
                        // Only ClaimableReward entries are turned into ClaimableRewardInfo, with
                        // StaticId taken from the reward's ProductId. Items is created lazily, so
                        // it stays null when the product has no such reward.
                        if (reward.RewardType == RewardType.ClaimableReward)
                        {
                            ClaimableRewardInfo claimData = new ClaimableRewardInfo();
                            claimData.StaticId = reward.ProductId;
                            //required for PurchaseResult
                            if (purchaseResult.Items == null)
                            {
                                purchaseResult.Items = new InfoItems();
                            }
                            purchaseResult.Items.ClaimableRewards.Add(claimData);
                        }
                    }
                   
                    // The product's four currency rewards are added the same way as in
                    // FinishSuccessPurchase.
                    AddCurrencyRewardsFromProduct(purchaseResult, product);

                    purchaseResult.Result = ResultStatus.Success;

                    status = ServiceRequestStatus.CreateSuccess(purchaseResult);
                }
            }
            yield return status;
        }

        // Complete a transaction box purchase when it was cancel from completing on the backend.
        // Call this after login if a transaction exists on device.
        public static IEnumerator<IServiceRequestStatus> CompletePartialTransaction(Product product, PurchaseInfo purchaseInfo)
        {
            // On Android, the given purchase is resent to the regular Google endpoint. The local
            // transaction file is not changed, and Result is not set. The direct cast throws if
            // purchaseInfo is not a GooglePurchaseInfo. Every other platform returns Success at
            // once.
            var status = ServiceRequestStatus.Active;

            if (Application.platform == RuntimePlatform.Android) // Use Google Server
            {
                GooglePurchaseInfo googlePurchaseInfo = (GooglePurchaseInfo)purchaseInfo;
                var promise = ApplicationContextProxy.Backend.StoreGoogle(googlePurchaseInfo.OriginalJson, googlePurchaseInfo.Signature);
                promise.AddFulfilled((payload) =>
                {
                    PurchaseResult purchaseResult = FinishSuccessPurchase(payload, product);
                    SingletonBehaviour<AppsFlyerManager>.Instance.TrackRevenue(product.RevenuePrice);
                    status = ServiceRequestStatus.CreateSuccess(purchaseResult);
                });

                promise.AddFailed((reason) =>
                {
                    status = ServiceRequestStatus.CreateError(reason);
                });

                while (status.IsActive) yield return status;
            }
            else // No action, other platforms validate during the first IAP purchase
            {
                status = ServiceRequestStatus.Success;
            }
            yield return status;
        }

        /// <summary>
        /// Claims a reward the user already holds, found by product id in the collection.
        /// </summary>
        public static IEnumerator<IServiceRequestStatus> ClaimProduct(string productId)
        {
            // Get the ClaimableReward associated with this product
            ClaimableRewardInfo claimableRewardInfo = ApplicationContextProxy.UserProfile.Collection.GetClaimableRewardByProductId(productId);
            // When the collection holds no claimable reward for this product, an error is returned
            // without calling the server.
            if (claimableRewardInfo == null)
            {
                yield return ServiceRequestStatus.CreateError("Service_Purchase_ClaimProductError");
                yield break;
            }

            var status = ServiceRequestStatus.Active;

            var promise = ApplicationContextProxy.Backend.ClaimReward(claimableRewardInfo.Id);
            promise.AddFulfilled((payload) =>
            {
                // The reply is applied the same way as in FinishSuccessPurchase, but no currency
                // totals are added to the result.
                ProfileService.SetProfile(payload.Profile);
                var items = NetworkSerializationUtilities.ConvertServerItemsToInfoItems(
                    payload.Inventory);
                ProfileService.UpdateInventory(items);

                //Remove from cache as well
                ProfileService.RemoveClaimableReward(claimableRewardInfo);

                var purchResult = new PurchaseResult()
                {
                    Items = items
                };

                status = ServiceRequestStatus.CreateSuccess(purchResult);
            });
            promise.AddFailed((reason) =>
            {
                Debug.LogError(reason);
                status = ServiceRequestStatus.CreateError(reason);
            });

            while (status.IsActive) yield return status;
            yield return status;
        }

        /// <summary>
        /// Crafts a booster on the backend. The result holds only the returned inventory, and no
        /// currency is counted.
        /// </summary>
        public static IEnumerator<IServiceRequestStatus> PurchaseBooster(PRIDEREN.Data.FormatType format, PRIDEREN.Data.ManaColor color, PRIDEREN.Data.Rarity rarity, bool noDuplicates)
        {
            var status = ServiceRequestStatus.Active;

            var promise = ApplicationContextProxy.Backend.CraftBooster(format, color, rarity, noDuplicates);
            promise.AddFulfilled((payload) =>
            {
                ProfileService.SetProfile(payload.Profile);
                var items = NetworkSerializationUtilities.ConvertServerItemsToInfoItems(payload.Inventory);
                ProfileService.UpdateInventory(items);

                var purchResult = new PurchaseResult()
                {
                    Items = items
                };

                status = ServiceRequestStatus.CreateSuccess(purchResult);
            });
            promise.AddFailed((reason) =>
            {
                status = ServiceRequestStatus.CreateError(reason);
                Debug.LogError("[NetworkPurchaseService] Craft booster error : " + reason);
            });

            while (status.IsActive) yield return status;
            yield return status;
        }

        /// <summary>
        /// This lookup does not wait for ProductDatabase.Initialized. It yields its single success
        /// as soon as it is stepped.
        /// </summary>
        public static IEnumerator<ServiceRequestStatus<IEnumerable<Product>>> GetStoreBundleProducts()
        {
            IEnumerable<Entity> storeBundleProducts = ProductDatabase.GetProductsByTag("store_bundle_products");
            // Select is lazy, so a new set of Product objects is built each time the payload is
            // enumerated.
            yield return ServiceRequestStatus<IEnumerable<Product>>.CreateSuccess(storeBundleProducts.Select(x => new Product(IapDatabase, BoxDatabase, BoosterDatabase, x)));
        }

        /// <summary>
        /// Yields null until the product database reports that it is initialized.
        /// </summary>
        public static IEnumerator<ServiceRequestStatus<Product>> GetProductById(string productId)
        {
            while (!ProductDatabase.Initialized) yield return null;

            Entity product = ProductDatabase.GetProduct(productId);
            yield return ServiceRequestStatus<Product>.CreateSuccess(new Product(IapDatabase, BoxDatabase, BoosterDatabase, product));
        }


        /// <summary>
        /// Waits for the database in the same way before looking up the SKU.
        /// </summary>
        public static IEnumerator<ServiceRequestStatus<Product>> GetProductBySku(string sku)
        {
            while (!ProductDatabase.Initialized) yield return null;

            Entity product = ProductDatabase.GetProductBySku(sku);
            // A SKU with no product gives a null payload.
            yield return ServiceRequestStatus<Product>.CreateSuccess(product != null ? new Product(IapDatabase, BoxDatabase, BoosterDatabase, product) : null);
        }

        /// <summary>
        /// When several entities have the tag, only the first is used. When none do, FirstOrDefault
        /// passes null into the Product constructor.
        /// </summary>
        public static IEnumerator<ServiceRequestStatus<Product>> GetStarterPackProduct()
        {
            while (!ProductDatabase.Initialized) yield return null;

            IEnumerable<Entity> starterPacks = ProductDatabase.GetProductsByTag("starter_pack");
            Entity starterPack = starterPacks.FirstOrDefault();
            yield return ServiceRequestStatus<Product>.CreateSuccess(new Product(IapDatabase, BoxDatabase, BoosterDatabase, starterPack));
        }

        /// <summary>
        /// Like the other tag lookups, each enumeration of the payload builds new Product objects.
        /// </summary>
        public static IEnumerator<ServiceRequestStatus<IEnumerable<Product>>> GetBoxProducts()
        {
            while (!ProductDatabase.Initialized) yield return null;

            IEnumerable<Entity> boxProducts = ProductDatabase.GetProductsByTag("box_product");
            yield return ServiceRequestStatus<IEnumerable<Product>>.CreateSuccess(boxProducts.Select(x => new Product(IapDatabase, BoxDatabase, BoosterDatabase, x)));
        }

        /// <summary>
        /// Waits for the database, then wraps every entity tagged as a promotion product.
        /// </summary>
        public static IEnumerator<ServiceRequestStatus<IEnumerable<Product>>> GetPromotionProducts()
        {
            while (!ProductDatabase.Initialized) yield return null;

            IEnumerable<Entity> promoProducts = ProductDatabase.GetProductsByTag("promotion_product");
            yield return ServiceRequestStatus<IEnumerable<Product>>.CreateSuccess(promoProducts.Select(x => new Product(IapDatabase, BoxDatabase, BoosterDatabase, x)));
        }

        /// <summary>
        /// Waits for the database, then wraps every entity tagged as a planeswalker product.
        /// </summary>
        public static IEnumerator<ServiceRequestStatus<IEnumerable<Product>>> GetPlaneswalkerProducts()
        {
            while (!ProductDatabase.Initialized) yield return null;

            IEnumerable<Entity> boxProducts = ProductDatabase.GetProductsByTag("planeswalker_product");
            yield return ServiceRequestStatus<IEnumerable<Product>>.CreateSuccess(boxProducts.Select(x => new Product(IapDatabase, BoxDatabase, BoosterDatabase, x)));
        }

        /// <summary>
        /// Returns the plan products, which are the ones ValidatePurchase leaves unconsumed on
        /// Android.
        /// </summary>
        public static IEnumerator<ServiceRequestStatus<IEnumerable<Product>>> GetSubscriptionPlanProducts()
        {
            while (!ProductDatabase.Initialized) yield return null;

            IEnumerable<Entity> planProducts = ProductDatabase.GetProductsByTag("plan_product");
            yield return ServiceRequestStatus<IEnumerable<Product>>.CreateSuccess(planProducts.Select(x => new Product(IapDatabase, BoxDatabase, BoosterDatabase, x)));
        }

        /// <summary>
        /// Waits for the database, then wraps every entity tagged as a potion product.
        /// </summary>
        public static IEnumerator<ServiceRequestStatus<IEnumerable<Product>>> GetPotionProducts()
        {
            while (!ProductDatabase.Initialized) yield return null;
            IEnumerable<Entity>  potionProducts = ProductDatabase.GetProductsByTag("potion_product");
            yield return ServiceRequestStatus<IEnumerable<Product>>.CreateSuccess(potionProducts.Select(x => new Product(IapDatabase, BoxDatabase, BoosterDatabase, x)));
        }

        /// <summary>
        /// Only the first tagged entity is used. When no entity has the tag, FirstOrDefault passes
        /// null into the Product constructor.
        /// </summary>
        public static IEnumerator<ServiceRequestStatus<Product>> GetPlaneswalkerExperienceProduct()
        {
            while (!ProductDatabase.Initialized) yield return null;
            IEnumerable<Entity>  products = ProductDatabase.GetProductsByTag("planeswalker_experience");
            var product = products.FirstOrDefault();
            yield return ServiceRequestStatus<Product>.CreateSuccess(new Product(IapDatabase, BoxDatabase, BoosterDatabase, product));
        }

        /// <summary>
        /// Same single-product lookup as above, using the guild token tag.
        /// </summary>
        public static IEnumerator<ServiceRequestStatus<Product>> GetEditGuildTokenProduct()
        {
            while (!ProductDatabase.Initialized) yield return null;
            IEnumerable<Entity>  products = ProductDatabase.GetProductsByTag("edit_guild_token");
            var product = products.FirstOrDefault();
            yield return ServiceRequestStatus<Product>.CreateSuccess(new Product(IapDatabase, BoxDatabase, BoosterDatabase, product));
        }
    }
}
