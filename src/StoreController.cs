using System;
using System.Collections;
using System.Collections.Generic;
using PRIDEREN;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Service.Generic;
using PRIDEREN.Utilities;
using PRIDEREN.View;
using UnityEngine;
using UnityEngine.Events;
using PRIDEREN.Events;


	/// <summary>
	/// Store controller is uesd for handling store flow from top level
	/// </summary>
public class StoreController : MonoBehaviour
{

	/// <summary>
	/// Generic state dispatcher passed to the UGUIStoreView
	/// </summary>
	[SerializeField]
	GenericStateEventDispatcher _genericEventDispatcher;

	/// <summary>
	/// Main menu nav dispatcher to trigger menu events
	/// </summary>
	[SerializeField] MainMenuEventDispatcher m_pMainMenuEventDispatcher;
	/// <summary>
	/// UGUI store view instance
	/// </summary>
	[SerializeField]
	UGUIStoreView _storeView;

	/// <summary>
	/// Refrence to list of products
	/// </summary>
	IEnumerable<Product> _products;

	/// <summary>
	/// Start this instance.
	/// </summary>
	IEnumerator Start()
	{
		// Waits for the bundle request to finish before reading its result, so the view is only
		// built once products are known.
		var request = NetworkPurchaseService.GetStoreBundleProducts();
		yield return StartCoroutine(request);
		_products = request.Current.Payload;

		InitializeView ();
	}

	/// <summary>
	/// Setup StoreController and UGUIStoreView
	/// </summary>
	void InitializeView()
	{
		// Add bundles to list
		var soft = new List<Product>();
		var hard = new List<Product>();

		var skuedBundles = new Dictionary<string, Product>();

		// categories products
		if (_products != null)
		{
			// Every product is indexed by SKU, even disabled or hidden ones, so a promotion can
			// still point at a bundle that is not itself listed.
			foreach (var product in _products)
			{
				if (!string.IsNullOrEmpty(product.Sku))
				{
					// On a duplicate SKU the later product wins.
					skuedBundles[product.Sku] = product;
				}

				if (!product.Enabled)
					continue;

				if (!product.IsAccessible())
					continue;

				if (!GameUtility.IsProductSegmentVisible(product))
					continue;

				// A product with both rewards is listed as hard currency; one with neither is not
				// listed at all.
				if (product.HardCurrencyReward > 0)
				{
					hard.Add(product);
				}
				else if (product.SoftCurrencyReward > 0)
				{
					soft.Add(product);
				}
			}
		}

		// Only hard-currency bundles get views; the soft list is built but never shown.
		_storeView.InitAllBundles(hard.Count);

		int counter = 0;

		foreach (var bundleView in _storeView.HardBundlesView.BundleViews)
		{
			// The view count comes from hard.Count, so counter stays within the hard list.
			var product = hard[counter];

			bundleView.SetProduct(product);

			if (product.HasPromotionReference)
			{
				// The indexer throws if the promotion SKU matches no fetched product.
				var reference = skuedBundles[product.SkuPromotionReference];
				bundleView.SetProductReference(reference);
			}
			else
			{
				bundleView.SetProductReference(null);
			}

			Nicol.Setup(bundleView.gameObject, product, m_pMainMenuEventDispatcher, null);
			
			bundleView.SetButtonFunction(OnBundleSelected);
			counter++;
		}
	}

	/// <summary>
	/// Event handler for Bundle selection
	/// </summary>
	/// <param name="bundle">Product selected.</param>
	void OnBundleSelected(Product bundle)
	{
		// All buttons are disabled so a second purchase cannot start while this one runs.
		for (int i = 0; i < _storeView.HardBundlesView.BundleViews.Count; i++) {
			_storeView.HardBundlesView.BundleViews [i].IapButton.interactable = false;
		}

		StartCoroutine(DoPurchaseBundle(bundle));
	}

	/// <summary>
	/// Server purchase coroutine
	/// </summary>
	/// <param name="bundle">Product selected.</param>
	IEnumerator DoPurchaseBundle(Product bundle)
	{
		// Buttons are only re-enabled inside this branch; if a transaction is already pending they
		// stay disabled.
		if(ApplicationContextProxy.ProductTransactionRepo.HasPendingProductTransation() == false)
		{
			var repo = ApplicationContextProxy.ProductTransactionRepo;
			var productTransactionId = ApplicationContextProxy.ProductTransactionRepo.CreateProductTransaction(bundle, 1, string.Empty);
			// Polls once per frame until the repository marks the transaction complete.
			while(repo.IsProductTransactionCompleted(productTransactionId) == false)
			{
				yield return null;
			}

			for (int i = 0; i < _storeView.HardBundlesView.BundleViews.Count; i++) 
			{
				_storeView.HardBundlesView.BundleViews [i].IapButton.interactable = true;
			}
		}
	}



	/// <summary>
	/// Request to close store
	/// </summary>
	public void OnCloseStore()
	{
		_genericEventDispatcher.TriggerEvent( GenericStateEvents.Close );
	}
}
