/*
 * Fills a promotions list from the activity log service and runs purchases of custom packs chosen
 * from it. Start hands the dispatcher to the list view, listens for the custom pack event and
 * loads the content. LoadContent rebuilds the widgets from the service's entries and hides custom
 * packs whose store segment is not visible. PurchaseCustomPack drives one product transaction to
 * completion, applies any rewards and then reloads the list. _isBusy limits purchases to one at a
 * time, and IsLoadingContent is true while a load runs.
 */
using Lorrorio.Core;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Utilities;
using PRIDEREN.View;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PRIDEREN.Controller
{
	public class PromotionsController : MonoBehaviour
	{
		/// <summary>
		/// True from construction until the first LoadContent finishes, and again during each
		/// reload.
		/// </summary>
		public bool IsLoadingContent { get; private set; }

		[SerializeField]
		UpgradeVaultEventDispatcher _eventDispatcher;
		[SerializeField]
		UGUIPromotionsListView _listView;
		[SerializeField]
		Text _promotionsEmptyText;
		[SerializeField]
		ActivityLogWidgetFactory _widgetFactory;

		List<Product> _promoProducts;
		List<RectTransform> _widgets = new List<RectTransform>();

		/// <summary>
		/// Cleared when PurchaseCustomPack ends, whether or not a transaction was created.
		/// </summary>
		bool _isBusy;

		public PromotionsController()
		{
			IsLoadingContent = true;
		}

		void Start()
		{
			_listView.EventDispatcher = _eventDispatcher;
			_eventDispatcher.OnShowCustomPackEvent.AddListener(OnCustomPackTriggered);
			StartCoroutine(LoadContent());
		}

		public IEnumerator LoadContent()
		{
			IsLoadingContent = true;
			// Clearing the view and the widget references before the request keeps a reload from
			// duplicating widgets.
			_listView.Clean();
			_widgets.Clear();
			_listView.Setup();
			IEnumerator<ServiceRequestStatus> request = ActivityLogService.GetPromotions(Application.systemLanguage, 0);
			yield return StartCoroutine(request);
			ServiceRequestStatus status = request.Current;
			ActivityLog activityLog = (ActivityLog)status.Payload;
			if (activityLog.Entries != null && activityLog.Entries.Count > 0)
			{
				_promotionsEmptyText.gameObject.SetActive(false);
				// Entries are walked from last to first, so the widgets appear in the reverse of
				// the service's order.
				for (int i = activityLog.Entries.Count - 1; i >= 0; i--)
				{
					Entity activityEntry = activityLog.Entries[i];
                    bool visible = true;
                    // An entry stays visible unless it is a custom pack whose product and store
                    // data are both found and whose segment fails IsProductSegmentVisible.
                    ActivityLogCustomPackData customPackData = activityEntry.GetComponent<ActivityLogCustomPackData>();
                    if (customPackData != null)
                    {
                        Entity customProduct = ApplicationContextProxy.StaticDatabaseLocator.Get<IProductDatabase>().GetProduct(customPackData.ProductId);
                        if(customProduct != null)
                        {
                            ProductStoreData storeData = customProduct.GetComponent<ProductStoreData>();
                            if (storeData != null)
                            {
                                if (GameUtility.IsProductSegmentVisible(storeData))
                                {
                                    visible = true;
                                }
                                else
                                {
                                    visible = false;
                                }
                            }
                        }
                    }

					if(visible)
                    {
                        RectTransform widget = _widgetFactory.CreateWidget(activityEntry);
                        // Passing false to SetParent keeps the widget's local layout values
                        // instead of preserving its world position.
                        widget.transform.SetParent(_listView.ListRoot, false);
                        widget.GetComponent<ActivityLogWidgetViewBase>().LoadContent();
                        _widgets.Add(widget);
                    }
				}
			}
			else
			{
				_promotionsEmptyText.gameObject.SetActive(true);
			}
			// IsLoadingContent becomes false one frame after the widgets are added.
			yield return null;
			IsLoadingContent = false;
		}

		public RectTransform GetCategoryViewById(string id)
		{
			foreach (RectTransform widget in _widgets)
			{
				// Matches on the pack product id of each widget's promotion child. The first match
				// is returned, and null if none matches.
				if (widget.GetComponentInChildren<ActivityLogWidgetMultiplePromotionChild>().PackData.ProductId == id)
					return widget;
			}
			return null;
		}

		public void ScrollToPromotion(string id)
		{
			RectTransform packTransform = GetCategoryViewById(id);
			if (packTransform != null)
				_listView.ListRoot.anchoredPosition = new Vector2(0, -packTransform.anchoredPosition.y - _listView.ListRoot.GetComponent<VerticalLayoutGroup>().padding.top);

		}

		private void OnDestroy()
		{
			// Removes the listener added in Start.
			_eventDispatcher.OnShowCustomPackEvent.RemoveListener(OnCustomPackTriggered);
		}

		void OnCustomPackTriggered(Product customProduct)
		{
			if (!_isBusy)
			{
				_isBusy = true;
				StartCoroutine(PurchaseCustomPack(customProduct));
			}
		}

		IEnumerator PurchaseCustomPack(Product customProduct)
		{
			ProductTransactionRepo productTransactionRepo = ApplicationContextProxy.ProductTransactionRepo;
			// If a transaction is already pending, nothing is bought, nothing is reloaded and no
			// finish event fires; only _isBusy is cleared.
			if (!productTransactionRepo.HasPendingProductTransation())
			{
				string productTransactionId = productTransactionRepo.CreateProductTransaction(customProduct, 1);
				// Polls once per frame until the repo reports the transaction complete.
				while (!productTransactionRepo.IsProductTransactionCompleted(productTransactionId))
					yield return null;

				bool success = productTransactionRepo.IsProductTransactionSuccessful(productTransactionId);
				if (success)
				{
					PurchaseResult purchaseResult = productTransactionRepo.GetProductTransactionPayload<PurchaseResult>(productTransactionId);
					if (purchaseResult != null)
					{
						RewardsData purchaseRewards = NetworkSerializationUtilities.PurchaseResultToRewardsData(purchaseResult);
						// The current rewards are replaced with the purchase rewards before
						// OnClaimReward is raised.
						RewardController.CurrentRewards.Clear();
						RewardController.CurrentRewards.AddRange(purchaseRewards.Rewards);
						MixpanelManager.Instance.RewardSource = "IAP";
						ApplicationContextProxy.ApplicationEventDispatcher.TriggerEvent(ApplicationEvents.OnClaimReward);
					}
					// A product that contains boosters also raises the box purchase event with its
					// id.
					if (customProduct.GetBoosterQuantity() > 0)
						_eventDispatcher.OnPurchaseBoxProductEvent.Invoke(customProduct.Id);
					if (customProduct.Sku == "com.obmerel.olympic.starterpack")
						ApplicationContextProxy.UserProfile.SetPurchasedStarterPack(true);
				}

				// The reload runs after both success and failure, and the finish event fires
				// straight away without waiting for that reload.
				StartCoroutine(LoadContent());
				_eventDispatcher.OnFinishedPromotionPurchaseFlowEvent.Invoke();
			}

			_isBusy = false;
		}
	}
}
