/*
 * Fills the same price tables as IAPDatabase without any store. Once the product database is
 * ready, it pairs SKUs with revenues from the cost data and formats each price by appending a
 * dollar sign.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PRIDEREN.Service;
using Lorrorio.IAP;
using Lorrorio.GST;


namespace PRIDEREN.Data
{
	public class IAPDevDatabase : MonoBehaviour, IIAPDatabase
	{
		private bool _initialized = false;
		private readonly Dictionary<string, double> _revenuePrice = new Dictionary<string, double>();
		private readonly Dictionary<string, string> _formattedPrice = new Dictionary<string, string>();


		public IEnumerator<IServiceRequestStatus> Initialize()
		{
			_revenuePrice.Clear();
			_formattedPrice.Clear();

			_initialized = false;

			IProductDatabase database = ApplicationContextProxy.StaticDatabaseLocator.Get<IProductDatabase>();
			IServiceRequestStatus request = ServiceRequestStatus.Active;			

			while (!database.Initialized)
			{
				yield return request;
			}

			// SKUs
			string[] skus = database.GetAllProductIAPCostData()
									.Select(x => x.Sku)
									.Where(x => x != null).ToArray();

			// Prices
			double[] prices = database.GetAllProductIAPCostData()
									.Select(x => x.Revenue)
									.Where(x => x != 0).ToArray();

			// Pairs the two arrays by position and stops at the shorter one. SKUs were filtered
			// for null and prices for zero, each on its own.
			for(int i = 0; i < skus.Length && i < prices.Length; ++i)
			{
				_revenuePrice.Add(skus[i], prices[i]);
				// For example, revenue 4.99 gives "4.99$".
				_formattedPrice.Add(skus[i], prices[i] + "$");
			}

			_initialized = true;

			yield return ServiceRequestStatus.Success;
		}

		public bool Initialized
		{
			get { return _initialized; }
		}

		public string GetFormattedPrice(string sku)
		{
			string price = null;

			// Returns null for a null sku, before Initialize completes, or for an unknown SKU,
			// since TryGetValue sets price to null on a miss.
			if (sku != null && _initialized && _formattedPrice.TryGetValue(sku, out price))
			{
				return price;
			}

			return price;
		}	

		public double GetRevenuePrice(string sku)
		{
			// Returns 0 before initialization and for an unknown SKU.
			if(_initialized)
			{
				double price;
				_revenuePrice.TryGetValue(sku, out price);
				return price;
			}
			else
			{
				return 0;
			}
		}

		public void Reset()  {}
	}
}
