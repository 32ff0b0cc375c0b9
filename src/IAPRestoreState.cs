/*
 * Restores in-app purchases as a presentation flow state. Resolve first queries the store for
 * every SKU that has cost data and revalidates each returned purchase with the backend, then
 * retries the incomplete transactions kept as JSON under Application.persistentDataPath. Each step
 * reports back through a callback that sets a flag, which the coroutine polls every frame, and
 * each callback adds its restored count to a shared total. A popup appears only when that total is
 * above zero. RefreshReceipt and RestoreReceipt form a separate static path that sends at most
 * five restored iOS receipts to the backend.
 */
using Magic.Backend;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Data;
using PRIDEREN.Service;
using PRIDEREN.Service.Generic;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.IO;
using Path = System.IO.Path;
using Lorrorio.Core;
using Lorrorio.GST;
using Lorrorio.IAP;
using PRIDEREN.Model;

public class IAPRestoreState : PresentationStateImplementation
{
	/// <summary>
	/// Host used to run the GenericPopupState sub-presentation that reports restored purchases.
	/// </summary>
	[SerializeField] private PresentationHostComponent _genericPopupPresentation;

	/// <summary>
	/// The JSON list of GooglePurchaseInfo is written by RestorePurchases and
	/// CompletePartialTransaction and read by GetIncompleteTransactions, all through this one path.
	/// </summary>
	private static string GetAndroidTransactionPath()
	{
		return Path.Combine(Application.persistentDataPath, "googletransaction.bytes");
	}

	/// <summary>
	/// Each pass of the loop yields ready, runs one full restore, then breaks.
	/// </summary>
	public override IEnumerator<FlowExecutionStatus> Resolve ()
	{
		FlowExecutionStatus status = new FlowExecutionStatus ();

		while (true)
		{
			yield return status.SetReady ();

			IProductDatabase productDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IProductDatabase>();
			// Products whose Sku is null or empty are dropped, so only products with a store SKU
			// are queried.
			string[] skus = productDatabase.GetAllProductIAPCostData()
				.Select(x => x.Sku)
				.Where(x => x != null && x != string.Empty)
				.ToArray();

			//load restored data
			ApplicationContextProxy.ShowLoadingScreen(true);

			// Query Inventory part
			bool completedRestore = false;
			// Total restored over both steps; each callback adds its count before setting
			// completedRestore.
			int restoreCount = 0;
			// The callback can arrive on a later frame, so the loop below polls completedRestore
			// and the second step does not start before this one has finished.
			QueryInventory(skus, delegate(bool queryResult, int purchasesRestored)
				{
					Debug.Log("Finished query inventory");
					ApplicationContextProxy.ShowLoadingScreen(false);
					restoreCount += purchasesRestored;
					completedRestore = true;
				});

			while(!completedRestore)
			{
				yield return status.SetWaitFrame();
			}

			// ios && android subscription part
			completedRestore = false;
			// Order matters here: on Android, RestorePurchases may rewrite the transaction file,
			// and this step reads that file again from disk.
			this.StartCompletePartialTransaction(delegate(bool queryResult, int purchasesRestored)
			{
				ApplicationContextProxy.ShowLoadingScreen(false);
				restoreCount += purchasesRestored;
				completedRestore = true;
			});

			while(!completedRestore)
			{
				yield return status.SetWaitFrame();
			}

			// With nothing restored, no popup is shown and the state breaks at once. Plan products
			// skipped in RestorePurchases are not counted.
			if(restoreCount > 0)
			{
				// Stops a boot loading indicator, if one exists in the scene, before the popup
				// opens.
				BootLoadingController bootLoading = GameObject.FindObjectOfType<BootLoadingController>();

				if(bootLoading != null)
				{
					bootLoading.StopLoading();
				}

				// The popup uses the ErrorRetry layout with a single OK button, and the state
				// waits for it before breaking.
				IEnumerator<Target> restoreFeedback = RunSubPresentation.Create(_genericPopupPresentation).AddParameter("Layout", "ErrorRetry").AddParameter("Title", Lorrorio.Localization.Localization.GetString("Purchase_Restored_Title")).AddParameter("Desc", Lorrorio.Localization.Localization.GetString("Purchase_Restored_Text")).AddParameter("Button0", Lorrorio.Localization.Localization.GetString("General_OkButton")).Run("GenericPopupState");
				yield return status.SetWait(restoreFeedback);				
			}

			yield return status.SetBreak();
		}
	}

	/// <summary>
	/// Acts only when the current purchase service is the iOS implementation; otherwise the
	/// callback gets true at once. A restore status other than SUCCESS also passes true, while the
	/// purchase list goes to RestoreReceipt, which calls the callback when it is done.
	/// </summary>
	public static void RefreshReceipt(System.Action<bool> completionCallback)
	{
		Lorrorio.IAP.ApplePurchaseService purchaseService = Lorrorio.IAP.PurchaseService.Instance as Lorrorio.IAP.ApplePurchaseService;
		if(purchaseService != null)
		{
			Debug.Log ("Apple: Start restoreCompletedTransactions");

			purchaseService.RestorePurchases ((Lorrorio.GST.ResultStatus queryResult) => {
				if (queryResult != Lorrorio.GST.ResultStatus.SUCCESS) {
					//failure on restore
					completionCallback (true);
				}
			}, (List<PurchaseInfo> lPurchases) => {
				// Started on the shared CoroutineHelper because this method is static and cannot
				// call StartCoroutine itself.
				Lorrorio.Core.CoroutineHelper.Instance.StartCoroutine(IAPRestoreState.RestoreReceipt(lPurchases, completionCallback));
			});
		}
		else
		{
			completionCallback(true);
		}
	}

	private static IEnumerator RestoreReceipt (List<PurchaseInfo> lPurchases, System.Action<bool> completionCallback)
	{
		// Keeps only the last five purchases. With 8 purchases, RemoveRange(0, 3) drops the first
		// three and the last five remain.
		const int iMax = 5;
		if (lPurchases.Count > iMax)
		{
			lPurchases.RemoveRange (0, lPurchases.Count - iMax);
		}

		bool bSuccess = true;

		foreach (PurchaseInfo pPurchase in lPurchases)
		{
			ApplePurchaseInfo pApplePurchaseInfo = pPurchase as ApplePurchaseInfo;

			// Only purchases flagged Restored are sent, one receipt at a time, and each waits for
			// its promise to settle before the next starts.
			if (pApplePurchaseInfo.Restored)
			{
				bool bWaiting = true;

				Debug.Log ("Restoring: " + pApplePurchaseInfo.Sku + "...");

				Magic.Backend.Backend.ServerPromise<MagicContext> pPromise = ApplicationContextProxy.Backend.StoreRestoreApple (pApplePurchaseInfo.Receipt);
				pPromise.AddFulfilled ((MagicContext obj) => {
					Debug.Log (pPurchase.Sku + " : Finished");
					NetworkPurchaseService.FinishSuccessPurchase(obj, null);
					bWaiting = false;
				});

				pPromise.AddFailed ((ServiceRequestError obj) => {
					Debug.Log (pPurchase.Sku + " : Error" + obj.ClientErrorMessage);
					bWaiting = false;
				});

				// Both promise branches clear bWaiting, so the loop ends after either success or
				// an error.
				while (bWaiting)
				{
					yield return null;
				}
			} else {
				Debug.Log ("Do Nothing.");
			}
		}

		completionCallback(bSuccess);
	}

	/// <summary>
	/// Asks the platform purchase service about the given SKUs. On success, the returned purchases
	/// go to RestorePurchases, which later reports through completionCallback. Any other status
	/// calls the callback with (false, 0) at once.
	/// </summary>
	public void QueryInventory(string[] skus, System.Action<bool, int> completionCallback)
	{
		Debug.Log("[IAPRestore] Querying inventory");
		Lorrorio.IAP.PurchaseService.Instance.QueryInventory(skus, delegate(Lorrorio.GST.ResultStatus queryResult, System.Collections.Generic.IEnumerable<Lorrorio.IAP.SkuInfo> products, System.Collections.Generic.IEnumerable<Lorrorio.IAP.PurchaseInfo> purchases)
			{
				Debug.Log("[IAPRestore] Query inventory done");
				if(queryResult == Lorrorio.GST.ResultStatus.SUCCESS)
				{
					StartCoroutine(RestorePurchases(purchases, completionCallback));
				}
				else
				{
					completionCallback(false, 0);
				}
			});
	}

	/// <summary>
	/// Validates each purchase with the backend in turn and reports (success, count). The count
	/// starts at the number of purchases and drops only for skipped plan products, so unknown or
	/// failed purchases still count. For example, 4 purchases with one skipped and one failing give
	/// (false, 3).
	/// </summary>
	private IEnumerator RestorePurchases (IEnumerable<PurchaseInfo> purchases, System.Action<bool, int> completionCallback)
	{
		bool success = true;
		List<PurchaseInfo> allPurchases = purchases.ToList ();

		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// On iOS, locally stored consumable purchases are added as Restored entries so they
			// are revalidated along with the store's purchases. Initialize runs before reading,
			// and Save runs after the loop.
			ApplicationContextProxy.ApplePurchases.Initialize();
			List<AppleConsumableInfo> iosPurchases = ApplicationContextProxy.ApplePurchases.GetApplePurchases();
			for (int i = 0; i < iosPurchases.Count; i++)
			{
				ApplePurchaseInfo purchase = new ApplePurchaseInfo();
				purchase.Sku = iosPurchases[i].ProductSku;
				purchase.Receipt = iosPurchases[i].Receipt;
				purchase.Restored = true;
				allPurchases.Add(purchase);
			}
		}
		Debug.Log ("Count purchase to restore : " + allPurchases.Count);
		List<GooglePurchaseInfo> storedTransactions = null;

		//android needs a whole subscription curve to be completed to be complete (if an exception occurs, we need to losely store it too)
		if (Application.platform == RuntimePlatform.Android)
		{
			// The pending list is loaded only on Android. On other platforms it stays null, which
			// turns off the plan-product skip and the pruning of stored entries below.
			storedTransactions = IAPRestoreState.GetIncompleteTransactions();
		}

		int iRestored = allPurchases.Count;
		foreach (PurchaseInfo info in allPurchases)
		{
			// Each backend call is an enumerator stepped by hand, one frame per step; after the
			// loop, Current holds the final status.
			IEnumerator<ServiceRequestStatus<Product>> getProduct = NetworkPurchaseService.GetProductBySku(info.Sku);
			while (getProduct.MoveNext())
			{
				yield return null;
			}

			// A SKU that GetProductBySku cannot resolve may give null here; it counts as a failed
			// validation.
			Product product = getProduct.Current.Payload;
			if (product == null)
			{
				Debug.LogError ("Restore failed, unknown product : " + info.Sku);
				success = false;
				continue;
			}
			// On Android, a plan product with no stored entry for its SKU is skipped. An empty
			// stored list therefore skips every plan product, while a product with a matching
			// entry is revalidated.
			if (IAPRestoreState.IsProductRestoreSkipable(storedTransactions, product))
			{
				Debug.Log ("Restore Skipped : " + product.Sku);
				iRestored--;
				continue;
			}

			Debug.Log ("Restore purchase : "  + product.Sku);
			IEnumerator<IServiceRequestStatus> requestFactory = NetworkPurchaseService.ValidatePurchase(product, info, false);
			while(requestFactory.MoveNext())
			{
				yield return null;
			}

			if(requestFactory.Current.State != ServiceRequestStatusState.Success)
			{
				//maybe the backend failed to make this transaction, fail it toward the client too.
				success = false;
			}
			else if(storedTransactions != null)
			{
				// After a successful validation, stored entries that match this purchase are
				// removed. A match is either an equal, non-empty OrderId on both sides or an equal
				// Sku; null entries are removed too.
				GooglePurchaseInfo purchase2 = (GooglePurchaseInfo) info;
				if (purchase2 != null)
				{
					// The i-- after each RemoveAt keeps the index on the element that shifted down
					// into the freed slot.
					for (int i = 0; i < storedTransactions.Count; i++)
					{
						if (storedTransactions[i] != null)
						{
							if ((!string.IsNullOrEmpty(storedTransactions[i].OrderId) && !string.IsNullOrEmpty(purchase2.OrderId) && storedTransactions[i].OrderId == purchase2.OrderId) || storedTransactions[i].Sku == purchase2.Sku)
							{
								//a payment was restored remove stored error
								storedTransactions.RemoveAt(i--);
							}
						}
						else
						{
							storedTransactions.RemoveAt(i--);
						}
					}
				}
			}
		}

		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			ApplicationContextProxy.ApplePurchases.Save();
		}

		if(storedTransactions != null)
		{
			Debug.Log("Failed Transaction count Left : " + storedTransactions.Count.ToString());
			// Rewrites the file with the remaining entries, so matched ones are not retried by
			// CompletePartialTransaction.
			File.WriteAllText(GetAndroidTransactionPath(), JsonConvert.SerializeObject(storedTransactions));
		}

		completionCallback(success, iRestored);
	}

	private void StartCompletePartialTransaction(System.Action<bool, int> completionCallback)
	{
		StartCoroutine(CompletePartialTransaction(completionCallback));
	}

	/// <summary>
	/// Retries each stored transaction with the backend and counts those that complete. With no
	/// file present, it reports (true, 0) at once.
	/// </summary>
	private IEnumerator CompletePartialTransaction (System.Action<bool, int> completionCallback)
	{
		Debug.Log("transaction state start");
		bool success = true;
		int restored = 0;

		List<GooglePurchaseInfo> storedTransaction = IAPRestoreState.GetIncompleteTransactions();

		if(storedTransaction == null)
		{
			completionCallback(success, restored);
			yield break;
		}

		for(int i = 0; i < storedTransaction.Count; i++)
		{
			PurchaseInfo info = storedTransaction[i];
			if(info == null)
			{
				continue;
			}

			IEnumerator<ServiceRequestStatus<Product>> getProduct = NetworkPurchaseService.GetProductBySku(info.Sku);
			while (getProduct.MoveNext())
			{
				yield return null;
			}

			Product product = getProduct.Current.Payload;
			IEnumerator<IServiceRequestStatus> requestFactory = NetworkPurchaseService.CompletePartialTransaction(product, info);
			while(requestFactory.MoveNext())
			{
				yield return null;
			}
			// A completed entry is removed and the file is rewritten at once, so progress already
			// made stays on disk while later entries are still pending.
			if (requestFactory.Current.State == ServiceRequestStatusState.Success)
			{
				storedTransaction.RemoveAt(i--);

				// A write error is only logged; the in-memory list and the restored count still
				// advance.
				try
				{
					Debug.Log("Failed Transaction count Left : " + storedTransaction.Count.ToString());
					File.WriteAllText(GetAndroidTransactionPath(), JsonConvert.SerializeObject(storedTransaction));
				}
				catch (System.Exception e) 
				{
					Debug.LogError (e);
				}

				restored++;
			}
			else
			{
				int statusCode = requestFactory.Current.Error.StatusCode;
				// Only these two codes drop the entry; any other error keeps it in the file for
				// the next restore.
				if (statusCode == 406 || // transaction id not found

					//Subscription curve already completed !!
					statusCode == 417)
				{
					storedTransaction.RemoveAt(i--);
					File.WriteAllText(GetAndroidTransactionPath(), JsonConvert.SerializeObject(storedTransaction));
				}

				Debug.LogError("Error restoring transaction.");
			}
		}

		Debug.Log("transaction state completed");
		completionCallback(success, restored);
	}

	//we need an object that does not depend on Context (ex: debug)
	public static List<GooglePurchaseInfo> GetIncompleteTransactions()
	{
		// Returns null when the file does not exist, which callers treat as nothing pending. A
		// file that fails to parse yields an empty list instead.
		string path = GetAndroidTransactionPath();
		Debug.Log("Failed transaction path : " + path);
		if (!File.Exists(path))
		{
			return null;
		}

		List<GooglePurchaseInfo> storedTransaction;
		string data = File.ReadAllText(path);
		try
		{
			storedTransaction = JsonConvert.DeserializeObject<List<GooglePurchaseInfo>>(data);
		}
		catch (System.Exception e)
		{
			Debug.Log (data);
			Debug.LogError (e);
			storedTransaction = new List<GooglePurchaseInfo>();//will delete the file, if format was wrong (and can't be recovered in the code)
		}

		Debug.Log("Failed Transaction count : " + storedTransaction.Count.ToString());
		return storedTransaction;
	}

	/// <summary>
	/// Returns true only for a plan product when a list is given and no entry in it has the
	/// product's Sku; a null list never skips.
	/// </summary>
	public static bool IsProductRestoreSkipable (List<GooglePurchaseInfo> lStoredTransactions, Product pProduct)
	{
		bool bSkipable = false;

		if (lStoredTransactions != null && pProduct.IsPlanProduct())
		{
			if (!lStoredTransactions.Exists (obj => obj.Sku == pProduct.Sku))
			{
				bSkipable = true;
			}
		}
		return bSkipable;
	}

	public override IEnumerator<FlowExecutionStatus> CheckTransition ()
	{
		FlowExecutionStatus status = new FlowExecutionStatus ();

		while (true)
		{
			yield return status.SetReady ();

			RelativeTarget relativeTarget = new RelativeTarget();
			// When Resolve is done, control goes to the relative target "..".
			relativeTarget.SetPath (false, Presentation.StatesGuid, ".."); 
			yield return status.SetReturn (relativeTarget);

			yield return status.SetBreak ();
		}
	}

	/// <summary>
	/// There is nothing to clean up, so Exit yields ready and breaks straight away.
	/// </summary>
	public override IEnumerator<FlowExecutionStatus> Exit ()
	{
		FlowExecutionStatus status = new FlowExecutionStatus ();

		while (true)
		{
			yield return status.SetReady ();
			yield return status.SetBreak ();
		}
	}
}
