/*
 * Fills and runs one booster pack entry in the store. LoadContent takes a product and its pending
 * claim count, then works out whether a free product can be claimed now. It passes price, claim
 * and timer data to the price view, starts art loads for the background and icons, and builds one
 * gem per card in the first booster. It locks the entry when the user fails the product's segment
 * check. The three art requests are kept in fields so a reload or OnDestroy can cancel them. Later
 * calls such as DecreaseBoosterCount, OnExpanded and ShowBoosterCards work on the state that
 * LoadContent left behind.
 */
using Lorrorio.Core.Extensions;
using Lorrorio.Localization;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Utilities;
using Solmevio.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;
namespace PRIDEREN.View
{
    /// <summary>
    /// Implements IDiscountView by passing old-price and discount-source calls on to the optional
    /// discount sub-view.
    /// </summary>
    public class UGUIBoosterProductView : MonoBehaviour, IDiscountView
    {
        [SerializeField]
        private RawImage _boosterImage;
        [SerializeField]
        private RawImage _iconTopImage;
        [SerializeField]
        private RawImage _iconMiddleImage;
        [SerializeField]
        private Image _packBackground;
        [SerializeField]
        private Image _buyButtonBorder;
        [SerializeField]
        private TextMeshProUGUI _boosterAmount;
        [SerializeField]
        private TextMeshProUGUI _caption;
        [SerializeField]
        private TextMeshProUGUI _chancesText;
        [SerializeField]
        private TextMeshProUGUI _notificationCount;
        [SerializeField]
        private GameObject _contentRoot;
        [SerializeField]
        private GameObject _notificationRoot;
        [SerializeField]
        private GameObject _gemPrefab;
        [SerializeField]
        private RectTransform _gemRoot;
        [SerializeField]
        private UGUIProductPriceView _priceView;

        /// <summary>
        /// Optional: every use checks it for null, so the entry still works without a sale display.
        /// </summary>
        [SerializeField] private UGUIPlaneswalkerDiscountView m_pDiscountView = null;

        [SerializeField] private GameObject _counterRoot;
        [SerializeField] private Text _counterText;
        /// <summary>
        /// Only one of these two labels is shown at a time, chosen in LoadContent by the booster's
        /// HideCardCount flag; both are null-checked before use.
        /// </summary>
        [SerializeField] private TextMeshProUGUI _cardCount;
        [SerializeField] private TextMeshProUGUI _cardCount2;  // duplicate until we can update the prefabs with a new font

        [SerializeField] private Button m_pViewCardsButton;

        [Header("Locked Stuff")]
        [SerializeField] private ProductLockedView m_pLockedView = null;

        /// <summary>
        /// Set by LoadContent; Product, OnClickPercentage and ShowBoosterCards read it, so they
        /// need LoadContent to have run first.
        /// </summary>
        private PRIDEREN.Model.Product _product;

        /// <summary>
        /// Pending loads for the three raw images, kept so they can be cancelled when content is
        /// reloaded or the view is destroyed.
        /// </summary>
        private ArtManager.Texture2DRequest _bgArtRequest;
        private ArtManager.Texture2DRequest _iconArtRequest;
        private ArtManager.Texture2DRequest _middleIconArtRequest;

        public Product Product { get { return _product; } }

        private void OnDestroy()
        {
            // BoosterObject is public, so other code may have moved the booster image elsewhere;
            // this puts it back under this view's transform.
            BoosterObject.transform.SetParent(transform);
            if (_bgArtRequest != null)
            {
                _bgArtRequest.Cancel();
            }
            if (_iconArtRequest != null)
            {
                _iconArtRequest.Cancel();
            }
            if (_middleIconArtRequest != null)
            {
                _middleIconArtRequest.Cancel();
            }
        }

        public void LoadContent(Product product, int claimCount, bool isPurchasable)
        {
            BoosterObject.SetActive(true);
            _product = product;
            // Finds this product's purchase record; with none, the last purchase time becomes -1
            // and the purchased quantity counts as 0.
            PurchaseHistoryInfo purchases = ApplicationContextProxy.UserProfile.PurchaseHistory.Purchases.Find(history => history.Id == _product.Id);
            long lastPurchaseTime = purchases != null ? purchases.LastPurchaseTime : -1;
            long currentTime = NetworkTime.UtcTime().Subtract(new DateTime(1970, 1, 1)).Ticks;
            // Both times are in ticks since the Unix epoch. The last purchase is in milliseconds
            // and the timer in seconds, so each is converted: a purchase at 1,000 ms with a 60 s
            // timer ends at 10,000,000 + 600,000,000 = 610,000,000 ticks.
            long productEnDate = lastPurchaseTime * TimeSpan.TicksPerMillisecond + _product.Timer * TimeSpan.TicksPerSecond;
            // A purchasable product with all three prices at zero is a free checkpoint. It can be
            // claimed only if it was never bought (time -1 or 0) or its timer has run out.
            bool isFirstCheckpoint = _product.HardCurrencyPrice == 0 && _product.SoftCurrencyPrice == 0 && _product.EliteCurrencyPrice == 0 && isPurchasable;
            bool isTimerCompleted = lastPurchaseTime <= 0 || currentTime > productEnDate;
            _counterRoot.SetActive(product.MaxPurchase > 0);
            // Shows remaining purchases over the maximum: MaxPurchase 5 with 2 bought gives "3/5".
            // The counter is visible only when MaxPurchase is positive.
            _counterText.text = string.Format("{0}/{1}", product.MaxPurchase - (purchases != null ? purchases.QuantityPurchased : 0), product.MaxPurchase);
            // A claimable free product adds one to the claim count, so the badge and price view
            // treat it as a pending claim. The price view also gets the flag, so a count of
            // exactly 1 from this source goes to the purchase handler, not the claim handler.
            if (isFirstCheckpoint && isTimerCompleted)
            {
                claimCount++;
            }
            _priceView.SetProductId(_product.Id);
            _priceView.SetCurrentPrice(_product.SoftCurrencyPrice, _product.HardCurrencyPrice, _product.EliteCurrencyPrice, claimCount, isFirstCheckpoint && isTimerCompleted);
            // Comes after SetCurrentPrice because SetTimer reads the claim count stored there;
            // with claims pending, no countdown is shown.
            _priceView.SetTimer(lastPurchaseTime, _product.Timer);
            GameUtility.SetupProductPrice(this, _product);
            Scheduler.Execute(() =>
                {
                    // Turning the discount view off and on again makes Unity run its OnDisable and
                    // OnEnable callbacks once more. The work is handed to Scheduler instead of
                    // being done inline.
                    if(this.m_pDiscountView != null)
                    {
                        this.m_pDiscountView.gameObject.SetActive(false);
                        this.m_pDiscountView.gameObject.SetActive(true);
                    }
                }
            );
            // The badge is visible only for a positive count, though its text is written either
            // way.
            _notificationRoot.SetActive ( claimCount > 0 );
            _notificationCount.text = claimCount.ToString();

            Color productColor = IconFactory.Instance.GetBoosterColor(_product.VaultType);
            _packBackground.sprite = IconFactory.Instance.GetBoosterBackground(_product.VaultType);

            // Cancels loads left from an earlier LoadContent, so a late result cannot write old
            // art into the images of the new product.
            if (_bgArtRequest != null)
            {
                _bgArtRequest.Cancel();
            }
            if (_iconArtRequest != null)
            {
                _iconArtRequest.Cancel();
            }
            if (_middleIconArtRequest != null)
            {
                _middleIconArtRequest.Cancel();
            }

            // The background comes from the booster ingredients folder when BoosterBackground is
            // set. Otherwise it comes from the product banner in the background folder.
            string bgImage = _product.BoosterBackground;
            if (!string.IsNullOrEmpty(bgImage))
            {
                _bgArtRequest = ArtManager.RequestRawImageSprite(bgImage, _boosterImage, Constants.kBoosterIngredientsSubPath + bgImage);
            }
            else
            {
                string banner = _product.ProductBanner;
                _bgArtRequest = ArtManager.RequestRawImageSprite(banner, _boosterImage, Constants.kBackgroundSubPath + banner);
            }

            // Each icon is hidden, and no request is made, when its name is empty. The middle icon
            // request also gets the booster color from IconFactory.
            string icon = _product.IconTop;
            if (!string.IsNullOrEmpty(icon))
            {
                _iconTopImage.gameObject.SetActive(true);
                _iconArtRequest = ArtManager.RequestRawImageSprite(icon, _iconTopImage, Constants.kBoosterIngredientsSubPath + icon);
            }
            else
            {
                _iconTopImage.gameObject.SetActive(false);
            }

            string middleIcon = _product.IconMiddle;
            if (!string.IsNullOrEmpty(middleIcon))
            {
                _iconMiddleImage.gameObject.SetActive(true);
                _middleIconArtRequest = ArtManager.RequestRawImageSprite(middleIcon, _iconMiddleImage, Constants.kBoosterIngredientsSubPath + middleIcon, productColor);
            }
            else
            {
                _iconMiddleImage.gameObject.SetActive(false);
            }

            // Forces the main card count label fully opaque only when the product asks for it;
            // otherwise its alpha is left as it was.
            var bCardTextNoAlpha = _product.CardTextNoAlpha;
            if (bCardTextNoAlpha)
            {
                _cardCount.alpha = 1.0f;
            }

            // Written as the quantity followed by "x", e.g. "3x"; DecreaseBoosterCount parses this
            // format back.
            _boosterAmount.text = _product.GetBoosterQuantity(true) + "x";
            _chancesText.text = Localization.GetString(_product.Description);
            _caption.text = Localization.GetString(_product.Caption);
            _buyButtonBorder.color = productColor;

            // Only the first booster product sets the card count and gems. With none, the gems and
            // card labels keep their previous state.
            BoosterProduct boosterProduct = _product.GetBoosterProducts().FirstOrDefault();
            if(boosterProduct != null)
            {
                string cardCount = string.Empty;

                var bCardHide = boosterProduct.HideCardCount;

                var iNbCards = boosterProduct.GetNbCards();
                UpdateGemCount(iNbCards);
                // Picks the plural key for more than one card (5 gives the plural format) and the
                // singular key otherwise, including 0.
                if (iNbCards > 1)
                {
                    cardCount = string.Format(Localization.GetString("Vault_Booster_Cards"), iNbCards);
                }
                else
                {
                    cardCount = string.Format(Localization.GetString("Vault_Booster_Card"), iNbCards);
                }

                // Exactly one label is shown and gets the text: the second when HideCardCount is
                // set, the first otherwise.
                if(_cardCount != null)
                     _cardCount.gameObject.SetActive(!bCardHide);
                if(_cardCount2 != null)
                    _cardCount2.gameObject.SetActive(bCardHide);
                
                if (bCardHide)
                {
                    if(_cardCount2 != null)
                        _cardCount2.text = cardCount;
                }
                else
                {
                    if(_cardCount != null)
                        _cardCount.text = cardCount;
                }
            }
             
             // verify if the user belongs to the product's purchasable segments
             bool bHasSegments = true;
             // When HasTag fails for the product's purchasable segments, the entry is locked;
             // either way the locked view receives the product.
             if ( ApplicationContextProxy.UserProfile.HasTag ( product.PurchasableSegments ) == true ) 
             {
               bHasSegments = true;
             }
             else
             {
               bHasSegments = false;
             }
             
            if ( bHasSegments == false ) 
            {
              SetLocked ( true );
            }
            else
            {
              SetLocked ( false );
            }

            // Every load leaves the extra content collapsed; OnExpanded opens it.
            _contentRoot.SetActive(false);
        }

        public Vector3 GetGemPosition(int index)
        {
            // Returns a gem's world position. The index must be below the gem count from the last
            // UpdateGemCount, or GetChild throws.
            return _gemRoot.GetChild(index).position;
        }

        public void DecreaseBoosterCount()
        {
            // Reads the number before the "x" and subtracts one, so "3x" becomes "2x". At "1x" the
            // text is cleared, and an empty label stays empty.
            int count = _boosterAmount.text == string.Empty ? 0 : int.Parse(_boosterAmount.text.Split('x')[0]) - 1;
            if (count > 0)
            {
                _boosterAmount.text = count + "x";
            }
            else
            {
                _boosterAmount.text = string.Empty;
            }
        }

        public void UpdateGemCount(int gemCount)
        {
            // Removes the previous gems before adding the new count, so repeated loads do not
            // stack them.
            _gemRoot.DestroyAllChildrenImmediate();
            for (int i = 0; i < gemCount; i++)
            {
                GameObject newGem = Instantiate(_gemPrefab);
                // Parented without keeping world position, so the gem follows the gem root's
                // layout; its size delta is then set to 1 by 1.
                newGem.transform.SetParent(_gemRoot, false);
                (newGem.transform as RectTransform).sizeDelta = Vector3.one;
            }
        }

        public void HideBoosterImage()
        {
            BoosterObject.SetActive(false);
        }

        public GameObject BoosterObject { get { return _boosterImage.gameObject; } }

        public void OnExpanded(bool isExpanded)
        {
            _contentRoot.SetActive(isExpanded);
        }

        public void OnClickPercentage()
        {
            // The product goes on the dispatcher's ParameterObject before the event fires, so the
            // drop chance listener can read it; the amount is fixed at 1.
            DropChancePoupParameters Parameters = new DropChancePoupParameters()
            {
                m_pProduct = Product, 
                m_iAmount = 1
            };
            ApplicationContextProxy.ApplicationEventDispatcher.ParameterObject = Parameters;
            ApplicationContextProxy.ApplicationEventDispatcher.TriggerEvent ( ApplicationEvents.ShowProductDropChance );
        }


        public bool IsRefreshNeeded()
        {
            // False when there is no price view; otherwise true only once the price view's
            // purchase cooldown has run out.
            bool bRefresh = false;

            if (this._priceView != null)
            {
                bRefresh = this._priceView.IsRefreshNeeded();
            }

            return bRefresh;
        }

        protected void SetLocked(bool bLocked)
        {
            if (m_pLockedView != null)
            {
                m_pLockedView.SetLocked(bLocked, Product);
            }
        }

        public void ShowBoosterCards()
        {
            // Does nothing while a booster is being opened.
            if ( false == GameUtility.IsBoosterOpening () )
            {
                BoosterProduct boosterProduct = _product.GetBoosterProducts ().FirstOrDefault ();
                List<CollectionCard> cards = this.GetCardsFromBooster ( boosterProduct );

                // Opens the collection as a popup showing only the booster cards the user owns. It
                // is titled with the product's localized name, and sorting is off so the order
                // from GetCardsFromBooster stays.
                DeckEditStateParameters deckParameters = new DeckEditStateParameters ()
                {
                  ViewCollection      = true,
                  ForceShowAllCards   = true,
                  OpenAsPopup         = true,
                  OverrideCollection  = cards,
                  PopupTitleString    = Localization.GetString ( _product.ProductStoreData.NameLocKey ),
                  DisableSorting      = true,
                };

                // The parameters are set before the event fires so the preview handler can read
                // them.
                ApplicationContextProxy.MainMenuEventDispatcher.Parameter = deckParameters;
                ApplicationContextProxy.MainMenuEventDispatcher.TriggerEvent ( MainMenuEvents.CollectionPreview );
            }
        }

        private List<CollectionCard> GetCardsFromBooster(BoosterProduct pBooster)
        {
          // Returns an empty list for a null booster. Each card id is looked up once even if the
          // weight table repeats it. Ids missing from the card database are skipped silently, and
          // cards the user does not own are logged and skipped.
          List<CollectionCard> Cards = new List<CollectionCard>();

          if ( pBooster != null ) 
          {
            ICardDatabase scryfallCardDatabase  = ApplicationContextProxy.StaticDatabaseLocator.Get<ICardDatabase> ();

            HashSet<string> existingCards = new HashSet<string>();
            foreach ( CardWeightData cardData in pBooster.GetCardWeights () ) 
            {
              var sStaticCardId = cardData.CardId;

              if ( existingCards.Add ( sStaticCardId ) == true ) 
              {
                Entity cardEntity = scryfallCardDatabase.GetCard ( sStaticCardId );
                if ( cardEntity != null )
                {
                  CollectionCard existingCard = ApplicationContextProxy.UserProfile.Collection.GetCardByStaticId ( cardEntity.Id );

                  if ( existingCard == null )
                  {
                    UnityEngine.Debug.Log ( "not found: " + cardEntity.Id );
                  }
                  else
                  {
                    Cards.Add ( existingCard );
                  }
                }
              }
            }

            // The result is ordered by BoosterController.BoosterCardSort.
            Cards.Sort ( delegate ( CollectionCard pFirst, CollectionCard pSecond )
                {
                   return BoosterController.BoosterCardSort ( pFirst, pSecond );
                }
            );
          }

          return Cards;
        }

        /// <summary>
        /// IDiscountView members: passed on to the discount view and ignored when none is assigned.
        /// </summary>
        public void SetOldPrice(int iValue, float? fPercent)
        {
            if (this.m_pDiscountView != null)
            {
                this.m_pDiscountView.SetOldPrice(iValue, fPercent);
            }
        }
        
        public void SetDiscountSource(List<GameUtility.DiscountItem> lDiscountSource)
        {
            if (this.m_pDiscountView != null)
            {
                this.m_pDiscountView.SetDiscountSource(lDiscountSource);
            }
        }
    }
}
