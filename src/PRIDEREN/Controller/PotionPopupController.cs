/*
 * Runs the potion purchase popup. `Start` fetches the potion products and creates one view per
 * product, each wired to `OnPurchasePotion` with its product id. Every frame `Update` recalculates
 * potion regeneration, closes the popup as soon as a potion is available and refreshes the
 * countdown. A purchase goes ahead only when soft, hard and elite currency all cover the price.
 * Otherwise the player is routed to the hard-currency store or an out-of-currency screen, through
 * the dispatcher that belongs to the active scene. `_isPurchasingPotions` makes clicks during a
 * pending transaction do nothing.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Events;
using PRIDEREN.Service;
using PRIDEREN.Service.Generic;
using PRIDEREN.Model;
using PRIDEREN.View;
using Lorrorio.Core;
using UnityEngine.SceneManagement;

namespace PRIDEREN.Controller
{    
    public class PotionPopupController : MonoBehaviour
    {
        [SerializeField]
        private GenericStateEventDispatcher _genericEventDispatcher;

        [SerializeField]
        private MainMenuEventDispatcher _mainMenuEventDispatcher;

        [SerializeField]
        private GameMenuEventDispatcher _gameMenuEventDispatcher;

        [SerializeField]
        private PotionPopupView _potionPopupView;


        /// <summary>
        /// Filled in `Start` once the product request completes; `OnPurchasePotion` and
        /// `DoPurchasePotion` look products up here by id.
        /// </summary>
        private List<Product> _products;
        /// <summary>
        /// True only while `DoPurchasePotion` waits on a transaction; purchase clicks in that time
        /// return at once.
        /// </summary>
        private bool _isPurchasingPotions;

        private void Awake()
        {
            _potionPopupView.ClosePopupEvent.AddListener(OnCloseClicked);
            _isPurchasingPotions = false;
        }

        private IEnumerator Start()
        {
            var request = NetworkPurchaseService.GetPotionProducts();
            // Advances the request one step per frame; `Current` after the loop is the finished
            // request whose `Payload` holds the products.
            while(request.MoveNext())
            {
                yield return null;
            }

            _products = request.Current.Payload.ToList();

            foreach(var product in _products)
            {
                var productView = _potionPopupView.CreatePotionProductView();
                productView.SetProductId(product.Id);
                productView.SetHardCurrencyCost(product.HardCurrencyPrice);
                productView.SetQuantity(product.PotionReward);
                // The view raises this event with the id set above, which `OnPurchasePotion` uses
                // to find the product.
                productView.PurchasePotionProductEvent.AddListener(OnPurchasePotion);
            }
        }

        private void OnDestroy()
        {
            _potionPopupView.ClosePopupEvent.RemoveListener(OnCloseClicked);
        }

        private void Update()
        {
            // Regeneration time is updated before the regenerated count, so `PotionsRemaining`
            // reflects the current moment when it is checked.
            ApplicationContextProxy.UserProfile.CalculateTimeUntilNextPotionRegeneration();
            ApplicationContextProxy.UserProfile.CalculatePotionsRegenerated();
            // Any potion, from regeneration or from a purchase, closes the popup on the next
            // frame.
            if(ApplicationContextProxy.UserProfile.PotionsRemaining > 0)
            {
                _genericEventDispatcher.TriggerEvent(GenericStateEvents.Close);
            }
            _potionPopupView.SetMillisecondsUntilNextPotion(ApplicationContextProxy.UserProfile.MillisecondsUntilNextPotionRegeneration);
        }

        private void OnCloseClicked()
        {
            _genericEventDispatcher.TriggerEvent(GenericStateEvents.Close);
        }

        private void OnPurchasePotion(string productId)
        {
            if(_isPurchasingPotions)
            {
                return;
            }
            Product selectedProduct = _products.Find(p => p.Id == productId);
            var scene = SceneManager.GetActiveScene();
            // All three prices must be covered; a product with a zero price in a currency passes
            // that test with any non-negative balance.
            if(ApplicationContextProxy.UserProfile.Currency.Soft >= selectedProduct.SoftCurrencyPrice
               && ApplicationContextProxy.UserProfile.Currency.Hard >= selectedProduct.HardCurrencyPrice
               && ApplicationContextProxy.UserProfile.Currency.Elite >= selectedProduct.EliteCurrencyPrice)
            {
                StartCoroutine(DoPurchasePotion(selectedProduct));
            }
            else if(ApplicationContextProxy.UserProfile.Currency.Hard < selectedProduct.HardCurrencyPrice)
            {
                // In `scene_main` the game menu dispatcher is used; elsewhere the main menu one,
                // after the store-open reason is recorded for analytics.
                if(scene.name == "scene_main")
                {
                    _gameMenuEventDispatcher.TriggerEvent(GameMenuEvents.HardCurrencyStore);
                }
                else
                {
                    SingletonBehaviour<MixpanelManager>.Instance.OpenStoreMethod = MixpanelManager.StoreMethod.OutOfCoins;
                    _mainMenuEventDispatcher.TriggerEvent(MainMenuEvents.HardCurrencyStore);
                }
            }
            else if(scene.name == "scene_main")
            {
                _gameMenuEventDispatcher.TriggerEvent(GameMenuEvents.OutOfCurrency);
            }
            else
            {
                _mainMenuEventDispatcher.TriggerEvent(MainMenuEvents.OutOfCurrency);
            }
        }

        private IEnumerator DoPurchasePotion(Product pProduct)
        {
            _isPurchasingPotions = true;
            var productTransactionRepo = ApplicationContextProxy.ProductTransactionRepo;
            // The repository owns the transaction; it is polled by id every frame until complete.
            string transactionId = productTransactionRepo.CreateProductTransaction(pProduct);
            while(!productTransactionRepo.IsProductTransactionCompleted(transactionId))
            {
                yield return null;
            }

            if(productTransactionRepo.IsProductTransactionSuccessful(transactionId))
            {
                // Tracking happens only if the product is still found by id in `_products`.
                var productToBuy = _products.Where(p => p.Id == pProduct.Id).FirstOrDefault();
                if(productToBuy != null)
                {
                    SingletonBehaviour<MixpanelManager>.Instance.TrackBuyPotion(ApplicationContextProxy.UserProfile.CurrentPlaneswalkerId, productToBuy.HardCurrencyPrice);
                }
                // Only a successful transaction closes the popup; on failure it stays open, and
                // the purchase flag is cleared in both cases.
                _genericEventDispatcher.TriggerEvent(GenericStateEvents.Close);
            }
            _isPurchasingPotions = false;
        }
    }
}
