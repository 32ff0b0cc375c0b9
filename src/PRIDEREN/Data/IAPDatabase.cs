/*
 * Fetches store prices for every product SKU once the product database is ready. Initialize waits
 * for IProductDatabase, starts PurchaseService and queries the store for the SKUs. It then stores
 * each product's revenue from the cost data and its store-formatted price. The callbacks report
 * back through a shared status that the coroutine polls. Initialized becomes true even after a
 * failure, and the price getters then fall back to revenue read from the product database.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PRIDEREN.Service;
using Lorrorio.IAP;
using Lorrorio.GST;


namespace PRIDEREN.Data
{
	public class IAPDatabase : MonoBehaviour, IIAPDatabase 
	{
		private bool _initialized = false;
		/// <summary>
		/// Revenue per SKU taken from ProductIAPCostData; filled only by a successful inventory
		/// query.
		/// </summary>
		private readonly Dictionary<string, double> _revenuePrice = new Dictionary<string, double>();
		/// <summary>
		/// Display price per SKU as supplied by the store.
		/// </summary>
		private readonly Dictionary<string, string> _formattedPrice = new Dictionary<string, string>();


		public IEnumerator<IServiceRequestStatus> Initialize()
		{
			// Clearing first lets Initialize run again without Add throwing on SKUs kept from an
			// earlier run.
			_revenuePrice.Clear();
			_formattedPrice.Clear();

			_initialized = false;

			IProductDatabase database = ApplicationContextProxy.StaticDatabaseLocator.Get<IProductDatabase>();
			// The callbacks below capture this variable and replace it with Success or an error;
			// the polling loop further down reads the replaced value.
			ServiceRequestStatus request = ServiceRequestStatus.Active;			

			while(!database.Initialized)
			{
				yield return request;
			}


			// Null and empty SKUs are dropped before the store query.
			string[] skus = database.GetAllProductIAPCostData()
									.Select(x => x.Sku)
									.Where(x => x != null && x != string.Empty).ToArray();

			Debug.Log("[IAPDatabase] Initializing");

			PurchaseService.Instance.Initialize(delegate (ResultStatus initializationStatus)
			{
				if (initializationStatus == ResultStatus.SUCCESS)
				{
					// Query for product metadata
					PurchaseService.Instance.QueryInventory(skus, 
						delegate (ResultStatus queryResult, IEnumerable<SkuInfo> products, IEnumerable<PurchaseInfo> purchases)
						{
							if (queryResult == ResultStatus.SUCCESS)
							{
								foreach (var product in products)
								{
									var productIAPCost = database.GetAllProductIAPCostData().ToList();
									// Revenue comes from the cost data entry whose Sku matches the
									// store product.
									_revenuePrice.Add(product.Sku, productIAPCost.Find(x => x.Sku == product.Sku).Revenue);
									_formattedPrice.Add(product.Sku, product.FormattedPrice);
								}

								request = ServiceRequestStatus.Success;
							}
							else
							{
								request = ServiceRequestStatus.CreateError("iapdatabase_initialize_failure");
							}
						});
				}
				else
				{
					request = ServiceRequestStatus.CreateError("iapdatabase_initialize_failure");
				}
			});

			// Keeps yielding until a callback sets a status that is no longer active; if no
			// callback runs, the coroutine keeps yielding.
			while (request.IsActive)
			{
				yield return request;
			}

			if(request.State == ServiceRequestStatusState.Success)
			{
				Debug.Log("[IAPDatabase] Initialization success");
			}
			else
			{
				Debug.Log("[IAPDatabase] Initialization failed");
			}

			// Set on failure too, so callers waiting on Initialized stop waiting; the getters then
			// rely on their fallbacks.
			_initialized = true;

			yield return ServiceRequestStatus.Success;
		}

		public bool Initialized
		{
			get { return _initialized; }
		}

		public string GetFormattedPrice(string sku)
		{
			string price = string.Empty;

			if (_initialized && _formattedPrice.TryGetValue(sku, out price))
			{
				return price;
			}

			// Falls back to revenue formatted as currency with two decimals in the current
			// culture; for example, 4.99 becomes "$4.99" under en-US.
			return GetRevenuePrice(sku).ToString("C2");
		}	

		public double GetRevenuePrice(string sku)
		{
			// A SKU that is not stored yields 0, because TryGetValue sets price to its default.
			// When nothing was stored, revenue is read directly from the product database instead.
			if(_initialized && _revenuePrice.Count > 0)
			{
				double price;
				_revenuePrice.TryGetValue(sku, out price);
				return price;
			}
			else
			{
				IProductDatabase db = ApplicationContextProxy.StaticDatabaseLocator.Get<IProductDatabase>();
				var iAPCosts = db.GetAllProductIAPCostData().ToList();
				if(iAPCosts.Any())
				{
					return iAPCosts.Find(x => x.Sku == sku).Revenue;
				}
				else
				{
					Debug.LogError("iAPCosts empty");
					return 0;
				}
			}
		}

		public void Reset()  {}
	}
}
