/*
 * Runs the booster screen. Start subscribes to vault and opening events, loads product categories
 * into the list view, and may start the booster tutorial. A purchase or claim passes a guard,
 * snapshots the user's decks and runs a backend request as a coroutine. The returned payload is
 * turned into per-booster card lists in _purchasedCards, which go to the main-menu dispatcher as
 * an opening event. When the opening closes, OnFinishedBoxFlow destroys the created card objects,
 * makes the main menu interactable again, reloads content and may ask for a rate prompt.
 * IsOpeningBox and _isPurchasingProduct are the shared flags that keep requests from overlapping.
 */
using Lorrorio.Core;
using Lorrorio.Localization;
using PRIDEREN.Events;
using PRIDEREN.View;
using PRIDEREN.Model;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.Service;
using PRIDEREN.Service.Generic;
using PRIDEREN.Utilities;
using UnityEngine;

namespace PRIDEREN.Controller
{
    /// <summary>
    /// Start uses every serialized dispatcher and the tutorial without a null check, so they must
    /// be assigned before Start runs.
    /// </summary>
    public class BoosterController : MonoBehaviour
    {
        private const string TAG = "BoosterController";

        /// <summary>
        /// Set by OpenBoxProduct and cleared by OnFinishedBoxFlow; purchases and claims are ignored
        /// while it is true.
        /// </summary>
        public bool IsOpeningBox { get; private set; }

        public bool IsPurchasingProduct
        {
            get { return _isPurchasingProduct; }
        }

        /// <summary>
        /// True from construction until the first LoadContent finishes, and true again during each
        /// reload.
        /// </summary>
        public bool IsLoadingContent { get; private set; }

        /// <summary>
        /// IsLoadingContent starts true, so code polling it waits for the first load even before
        /// Start has run.
        /// </summary>
        public BoosterController()
        {
            IsOpeningBox = false;
            IsLoadingContent = true;
        }

        [SerializeField]
        private UpgradeVaultEventDispatcher _eventDispatcher;

        [SerializeField]
        private DeckEditEventDispatcher _deckEditEventDispatcher;

        [SerializeField]
        private MainMenuEventDispatcher _mainMenuEventDispatcher;

        [SerializeField]
        private BoosterOpeningEventDispatcher _boosterOpeningDispatcher;

        [SerializeField]
        private UGUIBoosterCategoryListView _listView;

        [SerializeField]
        private BoosterTutorial _boosterTutorial;

        /// <summary>
        /// Flat list of every product from all categories, rebuilt on each load; purchases look up
        /// their product here by id.
        /// </summary>
        private List<Product> _boxProducts;
        private int _openedCount;
        /// <summary>
        /// Reused list that GrabDeckSnapShot refills before each purchase or claim; it is passed on
        /// to the opening parameters.
        /// </summary>
        private List<DeckInfo> _deckSnapshot = new List<DeckInfo>();
        /// <summary>
        /// One inner list per booster from the last successful purchase or claim; OnFinishedBoxFlow
        /// destroys the card objects it holds.
        /// </summary>
        private List<List<BoosterCard>> _purchasedCards;
        private bool _isPurchasingProduct;
        /// <summary>
        /// Set when a request marks the first pack as claimed. When that request finishes, the
        /// profile's ModifiedTutorial is set and this flag is cleared. During a claim it also
        /// triggers the tutorial service request.
        /// </summary>
        private bool _shouldUpdateModifiedTutorialFlag;

        /// <summary>
        /// Listeners are added before the load is awaited, so events raised while content is still
        /// loading are already handled.
        /// </summary>
        private IEnumerator Start()
        {
            _eventDispatcher.OnPurchaseBoxProductEvent.AddListener(OnPurchaseBoxProduct);
            _eventDispatcher.OnClaimBoxProductEvent.AddListener(OnClaimBoxProduct);
            _eventDispatcher.OnFinishedBoxFlowEvent.AddListener(OnFinishedBoxFlow);
            _eventDispatcher.OnShowCategoryInformationEvent.AddListener(OnShowCategory);
            _eventDispatcher.OnOpenCategoryEvent.AddListener(OnOpenCategory);
            _eventDispatcher.OnFinishedPromotionPurchaseFlowEvent.AddListener(OnFinishedPromotionPurchaseFlow);
            _eventDispatcher.OnBoosterRefreshEvent.AddListener(OnBoosterRefreshEvent);
            _boosterOpeningDispatcher.OnClose.AddListener(OnFinishedBoxFlow);
            _boosterTutorial.EventDispatcher = _eventDispatcher;
            _boosterTutorial.DeckEditEventDispatcher = _deckEditEventDispatcher;
            _boosterTutorial.MainMenuEventDispatcher = _mainMenuEventDispatcher;
            
            IsOpeningBox = false;
            _isPurchasingProduct = false;
            
            // The load runs on the CoroutineHelper singleton rather than on this component, and
            // Start waits for it to complete.
            yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(LoadContent());

            if (!ApplicationContextProxy.UserProfile.Tutorials.CompletedMenuTutorialFTUE)
            {
                // The tutorial starts only at the end of the frame in which the categories were
                // loaded into the list, and scrolling is locked first.
                yield return new WaitForEndOfFrame();
                _listView.DisableCategoryScrolling(true);
                _boosterTutorial.BoosterTutorialStart();
            }

            yield break;
        }

        /// <summary>
        /// Builds one ProductCategory per database entity, then waits on each category in turn
        /// until ProductsLoaded is true and appends its products. Categories A with 2 products and
        /// B with 3 give five entries, A's first. A category whose products never load keeps
        /// IsLoadingContent true.
        /// </summary>
        private IEnumerator LoadContent()
        {
            IsLoadingContent = true;

            var categoryDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<ICategoryDatabase>();
            var categories = categoryDatabase.GetCategories();
            var productCategories = new List<ProductCategory>();
            // The list is replaced at the start, so during a reload a product lookup sees only the
            // products appended so far.
            _boxProducts = new List<Product>();

            foreach (var entity in categories)
            {
                productCategories.Add(new ProductCategory(entity));
            }

            foreach (var productCategory in productCategories)
            {
                while (!productCategory.ProductsLoaded)
                {
                    yield return null;
                }

                _boxProducts.AddRange(productCategory.GetProducts());
            }

            // Without a list view the products are still collected for purchase lookups; only the
            // view step is skipped.
            if (_listView == null)
            {
                IsLoadingContent = false;
                yield break;
            }

            _listView.LoadCategories(productCategories);

            IsLoadingContent = false;
        }

        /// <summary>
        /// An id with no matching category view does nothing.
        /// </summary>
        public void OpenCategory(string id)
        {
            var view = _listView.GetCategoryViewById(id);
            if (view != null)
                StartCoroutine(DoOpenCategory(view));
        }

        /// <summary>
        /// The scroll happens one frame after the expand toggle, so it runs against the expanded
        /// view.
        /// </summary>
        IEnumerator DoOpenCategory(UGUIBoosterCategoryView view)
        {
            view.OnExpandToggle(true);
            yield return null;

            _listView.ScrollToCategoryView(view); ;
        }

        /// <summary>
        /// Removes exactly the listeners Start added. It then runs the finish path with destroying
        /// set, which cleans up cards and the menu state but starts no reload.
        /// </summary>
        private void OnDestroy()
        {
            _eventDispatcher.OnPurchaseBoxProductEvent.RemoveListener(OnPurchaseBoxProduct);
            _eventDispatcher.OnClaimBoxProductEvent.RemoveListener(OnClaimBoxProduct);
            _eventDispatcher.OnFinishedBoxFlowEvent.RemoveListener(OnFinishedBoxFlow);
            _eventDispatcher.OnShowCategoryInformationEvent.RemoveListener(OnShowCategory);
            _eventDispatcher.OnOpenCategoryEvent.RemoveListener(OnOpenCategory);
            _eventDispatcher.OnFinishedPromotionPurchaseFlowEvent.RemoveListener(OnFinishedPromotionPurchaseFlow);
            _eventDispatcher.OnBoosterRefreshEvent.RemoveListener(OnBoosterRefreshEvent);
            _boosterOpeningDispatcher.OnClose.RemoveListener(OnFinishedBoxFlow);
            OnFinishedBoxFlow(true);
        }

        #region Pack purchase
        /// <summary>
        /// Clears the caller's list and refills it in place with clones of every theme deck or
        /// owned deck across the collection entries that GetPlaneswalkers returns.
        /// </summary>
        public static void GrabDeckSnapShot(ref List<DeckInfo> snapshot)
        {
            snapshot.Clear();

            var list = ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkers(false, false, false, true);
            for (int j = 0; j < list.Count; j++)
            {
                var decks = list[j].GetAllDecks(false);
                for (int k = 0; k < decks.Count; k++)
                {
                    if (decks[k].IsThemeDeck ||
                        decks[k].Owned)
                    {
                        // Clone the info so id doesn't get updated when we alter the deck later
                        snapshot.Add(decks[k].GetInfoClone());
                    }
                }
            }
        }

        /// <summary>
        /// Starts a load without waiting for it; callers return while IsLoadingContent is still
        /// true.
        /// </summary>
        private void ReloadContent()
        {
            SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(LoadContent());
        }

        /// <summary>
        /// Reads _purchasedCards, so both request coroutines assign it before calling this.
        /// IsOpeningBox is raised before the opening coroutine starts.
        /// </summary>
        private void OpenBoxProduct(string productId)
        {
            IsOpeningBox = true;
            StartCoroutine(DoOpenBoxProduct(productId, _purchasedCards, _mainMenuEventDispatcher, _deckSnapshot));
        }

        /// <summary>
        /// Static, taking the cards, dispatcher and snapshot as arguments. It builds one
        /// BoosterOpeningDefinition per inner card list, and an optional salvage parameter copies
        /// its rarity and format onto every definition. It then records the opening, restarts the
        /// pack timer coroutine, sorts the boosters and raises the opening event.
        /// </summary>
        public static IEnumerator DoOpenBoxProduct(string productId, List<List<BoosterCard>> cards, MainMenuEventDispatcher dispatcher, List<DeckInfo> deckSnapshots, SalvageBooster pSalvageParam = null)
        {
            var request = NetworkPurchaseService.GetProductById(productId);
            // The request enumerator is stepped by hand with one frame per step, and its final
            // Current carries the product payload.
            while (request.MoveNext())
            {
                yield return null;
            }

            var product = request.Current.Payload;
            var pProductDisplay = product;
            var boosters = new List<BoosterOpeningDefinition>(cards.Count);
            var allCards = new List<Card>();
            var boosterCards = new List<BoosterCard>();

            for (int i = 0; i < cards.Count; i++)
            {
                for (int j = 0; j < cards[i].Count; j++)
                {
                    var c = cards[i][j].Card;
                    allCards.Add(c);
                    boosterCards.Add(cards[i][j]);
                }

                var def = new BoosterOpeningDefinition(pProductDisplay, cards[i])
                {
                    BoosterColor = IconFactory.Instance.GetBoosterColor(pProductDisplay.VaultType)
                };

                if (pSalvageParam != null)
                {
                    def.m_eRarity = pSalvageParam.m_eRarity;
                    def.m_eFormatType = pSalvageParam.m_eFormatType;
                }

                boosters.Add(def);
            }

            SingletonBehaviour<MixpanelManager>.Instance.TrackOpenBooster(product, allCards, boosterCards);
            SingletonBehaviour<LocalNotificationManager>.Instance.StartCoroutine(SingletonBehaviour<LocalNotificationManager>.Instance.RecalculateBoosterPackTimer());
            // Boosters are ordered from most to fewest cards, so boosters with 5, 8 and 3 cards
            // end up as 8, 5, 3. The relative order of equal counts is not fixed.
            boosters.Sort(delegate (BoosterOpeningDefinition l, BoosterOpeningDefinition r)
            {
                return r.Cards.Count - l.Cards.Count;
            });

            // The parameter is set before TriggerEvent so the opening handler can read it.
            dispatcher.Parameter = new BoosterOpeningParameters()
            {
                Boosters = boosters,
                DeckSnaphot = deckSnapshots
            };
            dispatcher.TriggerEvent(MainMenuEvents.BoosterOpening);
        }

        /// <summary>
        /// Returns false only when the product has a no-duplicate guaranteed booster and
        /// GameUtility reports the user already owns all its cards. In that case it raises
        /// NoNewCards with the product as parameter and invokes the disable-purchase-button event
        /// with false.
        /// </summary>
        private bool HasNewCards(Product product)
        {
            var hasNewCards = true;
            if (product.HasNonDupeGuaranteedBooster() && GameUtility.ContainsAllCards(product))
            {
                hasNewCards = false;
            }

            if (!hasNewCards)
            {
                _mainMenuEventDispatcher.Parameter = product;
                _mainMenuEventDispatcher.TriggerEvent(MainMenuEvents.NoNewCards);
                _eventDispatcher.OnDisablePurchaseButtonEvent.Invoke(false);
            }

            return hasNewCards;
        }

        /// <summary>
        /// Ignored while a box is opening or a purchase is running. The first-pack tutorial flag is
        /// set and saved even if this purchase then stops for lack of currency or new cards.
        /// </summary>
        private void OnPurchaseBoxProduct(string productId)
        {
            if (!IsOpeningBox && !_isPurchasingProduct)
            {
                if (!ApplicationContextProxy.UserProfile.Tutorials.ClaimedFirstBoosterPack)
                {
                    ApplicationContextProxy.UserProfile.Tutorials.ClaimedFirstBoosterPack = true;
                    ApplicationContextProxy.UserProfile.Save();

                    _shouldUpdateModifiedTutorialFlag = true;

                    _boosterTutorial.OnClaimedProduct();
                    _listView.DisableOpenCategory(false);
                }

                var pack = _boxProducts.Find(bp => bp.Id == productId);
                var userCurrency = ApplicationContextProxy.UserProfile.Currency;

                // Every one of the three currencies must cover its price. With soft 100 against a
                // soft price of 150, the purchase goes to the else branch even if hard and elite
                // suffice.
                if (userCurrency.Soft >= pack.SoftCurrencyPrice &&
                    userCurrency.Hard >= pack.HardCurrencyPrice &&
                    userCurrency.Elite >= pack.EliteCurrencyPrice)
                {
                    bool shouldContinue = true;

                    if (!HasNewCards(pack))
                    {
                        shouldContinue = false;
                    }

                    if (shouldContinue)
                    {
                        _eventDispatcher.OnOpeningBoxProductEvent.Invoke();
                        StartCoroutine(DoPurchaseBoxProduct(pack));
                    }
                }
                else
                {
                    // A hard-currency shortage takes precedence. If hard and soft are both short,
                    // the hard-currency store opens; otherwise OutOfCurrency is raised.
                    if (userCurrency.Hard < pack.HardCurrencyPrice)
                    {
                        SingletonBehaviour<MixpanelManager>.Instance.OpenStoreMethod = MixpanelManager.StoreMethod.OutOfCoins;
                        _mainMenuEventDispatcher.TriggerEvent(MainMenuEvents.HardCurrencyStore);
                        _eventDispatcher.OnDisablePurchaseButtonEvent.Invoke(false);
                    }
                    else
                    {
                        _mainMenuEventDispatcher.TriggerEvent(MainMenuEvents.OutOfCurrency);
                        _eventDispatcher.OnDisablePurchaseButtonEvent.Invoke(false);
                    }
                }
            }
        }

        /// <summary>
        /// Groups the payload cards by booster index. A card entry whose BoosterIds hold indexes 0
        /// and 2 yields a separate BoosterCard in booster 0 and in booster 2. Entries with Quantity
        /// 0 yield none. The returned lists follow the dictionary's enumeration order rather than
        /// the index order.
        /// </summary>
        public static List<List<BoosterCard>> PayloadToList(PurchaseResult payload)
        {
            var collection = ApplicationContextProxy.UserProfile.Collection;
            var boosterMap = new Dictionary<int, List<BoosterCard>>();
            // The salvage conversion configuration prices each card's duplicate currency amount
            // below.
            var salvageConversionData = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>().GetConfiguration("salvage_base_cost").GetComponent<SalvageConversionData>();
            // Card sets are refreshed first because each collection card's CardSet is read inside
            // the loop.
            ApplicationContextProxy.UserProfile.Collection.UpdateCardsCardSet();

            for (int i = 0; i < payload.Items.Cards.Count; ++i)
            {
                var cardInfo = payload.Items.Cards[i];
                var collectionedCard = collection.GetCardByStaticId(cardInfo.StaticId);

                for (int j = 0; j < cardInfo.BoosterIds.Count; ++j)
                {
                    // The quantity check is the same for every booster index of this entry, so a
                    // zero-quantity entry is skipped entirely.
                    if (payload.Items.Cards[i].Quantity > 0)
                    {
                        var boosterCard = new BoosterCard();
                        boosterCard.Card = SingletonBehaviour<CardFactory>.Instance.CreateCard(cardInfo.StaticId);
                        boosterCard.CollectionCard = new CollectionCard(collectionedCard.Entity, cardInfo);
                        boosterCard.IsNewCard = false;
                        boosterCard.CollectionCard.SetCardSet(collectionedCard.CardSet);

                        boosterCard.DuplicateCurrency = boosterCard.CollectionCard.CardSet.SalvagingCurrency;
                        boosterCard.DuplicateCurrencyAmount = salvageConversionData.GetValueForCard(boosterCard.CollectionCard);

                        var cardData = boosterCard.Card.Data;
                        // For a double-sided front, the back card is created and the two are
                        // linked through SourceCard; OnFinishedBoxFlow later destroys the back
                        // through this link.
                        if (cardData.TransformType == CardTransformType.DoubleSidedFront)
                        {
                            var doubleSideComponent = boosterCard.Card.GetComponent<DoubleSidedBase>();
                            if (doubleSideComponent != null)
                            {
                                var transformCard = SingletonBehaviour<CardFactory>.Instance.CreateCard(cardData.TransformId);
                                doubleSideComponent.SourceCard = transformCard;
                                transformCard.GetComponent<DoubleSidedBase>().SourceCard = boosterCard.Card;
                            }
                        }

                        int boosterId = cardInfo.BoosterIds[j].Index;
                        if (!boosterMap.ContainsKey(boosterId))
                        {
                            boosterMap[boosterId] = new List<BoosterCard>();
                        }
                        boosterMap[boosterId].Add(boosterCard);

                        // A card counts as new when the collection quantity does not exceed this
                        // payload's quantity. Collection 2 with payload 2 gives 0, which is new;
                        // collection 3 with payload 1 gives 2, which is not.
                        if (collectionedCard.Quantity - cardInfo.Quantity <= 0)
                        {
                            boosterCard.IsNewCard = true;
                        }
                    }
                }
            }

            return boosterMap.Values.ToList();
        }

        /// <summary>
        /// The deck snapshot is taken before the transaction, so it reflects the decks before the
        /// purchase. The menu is locked here and unlocked in OnFinishedBoxFlow, which is reached
        /// directly on failure or when the opening closes.
        /// </summary>
        IEnumerator DoPurchaseBoxProduct(Product pProduct)
        {
            GrabDeckSnapShot(ref _deckSnapshot);
            SetMainMenuInteractable(false);

            _isPurchasingProduct = true;

            var productTransactionRepo = ApplicationContextProxy.ProductTransactionRepo;
            var transactionId = productTransactionRepo.CreateProductTransaction(pProduct, 1, string.Empty);

            // The transaction repository is polled once per frame until it reports completion.
            while (!productTransactionRepo.IsProductTransactionCompleted(transactionId))
            {
                yield return null;
            }

            if (productTransactionRepo.IsProductTransactionSuccessful(transactionId))
            {
                var payload = productTransactionRepo.GetProductTransactionPayload<PurchaseResult>(transactionId);
                _purchasedCards = PayloadToList(payload);
                OpenBoxProduct(pProduct.Id);
            }
            else
            {
                OnFinishedBoxFlow();
            }

            // Applied whether the transaction succeeded or failed.
            if (_shouldUpdateModifiedTutorialFlag)
            {
                ApplicationContextProxy.UserProfile.ModifiedTutorial = true;
                _shouldUpdateModifiedTutorialFlag = false;
            }

            // Cleared only after the coroutine reaches its end, so new purchases stay blocked
            // until then.
            _isPurchasingProduct = false;
        }
        #endregion


        #region Pack Claim
        /// <summary>
        /// Unlike a purchase, only IsOpeningBox guards a claim, and no currency or new-card check
        /// is made.
        /// </summary>
        private void OnClaimBoxProduct(string productId)
        {
            if (!IsOpeningBox)
            {
                if (!ApplicationContextProxy.UserProfile.Tutorials.ClaimedFirstBoosterPack)
                {
                    ApplicationContextProxy.UserProfile.Tutorials.ClaimedFirstBoosterPack = true;
                    ApplicationContextProxy.UserProfile.Save();
                    _shouldUpdateModifiedTutorialFlag = true;

                    _boosterTutorial.OnClaimedProduct();
                    _listView.DisableOpenCategory(false);
                }

                _eventDispatcher.OnOpeningBoxProductEvent.Invoke();
                StartCoroutine(DoClaimBoxProduct(productId));
            }
        }

        /// <summary>
        /// Queues the claim through the backend request repository under a localized label and
        /// polls it each frame. On success after a first claim, it also queues the tutorial request
        /// and waits for it to complete without inspecting its result, then converts the payload
        /// and opens the box.
        /// </summary>
        private IEnumerator DoClaimBoxProduct(string productId)
        {
            GrabDeckSnapShot(ref _deckSnapshot);
            SetMainMenuInteractable(false);

            var backendServiceRequestRepo = ApplicationContextProxy.BackendServiceRequestRepo;
            var factory = ServiceRequestFactory.CreateFactory(() => NetworkPurchaseService.ClaimProduct(productId));
            var requestId = backendServiceRequestRepo.QueueBackendServiceRequest(Localization.GetString("Service_Purchase_ClaimProduct"), factory, new BackendServiceRequestSettings(true) { AllowCancelOnError = true });

            while (!backendServiceRequestRepo.IsBackendServiceRequestCompleted(requestId))
            {
                yield return null;
            }

            if (backendServiceRequestRepo.IsBackendServiceRequestSuccessful(requestId))
            {
                var payload = backendServiceRequestRepo.GetBackendServiceRequestPayload<PurchaseResult>(requestId);

                if (_shouldUpdateModifiedTutorialFlag)
                {
                    var requestFactory = ServiceRequestFactory.CreateFactory(ProfileService.SetTutorial);
                    var requestTutoId = backendServiceRequestRepo.QueueBackendServiceRequest(Localization.GetString("Service_Profile_SetTutorial"), requestFactory, new BackendServiceRequestSettings(true) { AllowCancelOnError = true });

                    while (!backendServiceRequestRepo.IsBackendServiceRequestCompleted(requestTutoId))
                    {
                        yield return null;
                    }
                }

                _purchasedCards = PayloadToList(payload);
                OpenBoxProduct(productId);
            }
            else
            {
                OnFinishedBoxFlow();
            }

            if (_shouldUpdateModifiedTutorialFlag)
            {
                ApplicationContextProxy.UserProfile.ModifiedTutorial = true;
                _shouldUpdateModifiedTutorialFlag = false;
            }
        }
        #endregion

        /// <summary>
        /// Parameterless overload for the event listeners registered in Start.
        /// </summary>
        private void OnFinishedBoxFlow()
        {
            OnFinishedBoxFlow(false);
        }

        /// <summary>
        /// Checks for a new Mythic or Masterpiece card before the card objects are destroyed, since
        /// that check needs them. Each card object is destroyed, along with its linked back face
        /// for double-sided fronts.
        /// </summary>
        private void OnFinishedBoxFlow(bool destroying)
        {
            bool isNewCardContainedInBoosterPack = false;
            if (_purchasedCards != null)
            {
                isNewCardContainedInBoosterPack = _purchasedCards.Any(l => l.Any(c => c.IsNewCard && (c.CollectionCard.Data.Rarity == Rarity.Mythic || c.CollectionCard.Data.Rarity == Rarity.Masterpiece)));

                foreach (var card in _purchasedCards.SelectMany(x => x.Select(c => c.Card)))
                {
                    if (card != null)
                    {
                        if (card.Data.TransformType == CardTransformType.DoubleSidedFront)
                        {
                            var doubleSideComponent = card.GetComponent<DoubleSidedBase>();
                            if (doubleSideComponent != null && doubleSideComponent.SourceCard != null)
                            {
                                Destroy(doubleSideComponent.SourceCard.gameObject);
                            }
                        }
                        Destroy(card.gameObject);
                    }
                }
            }

            // The menu is made interactable only if a MainMenuContext exists in the scene, and the
            // top bar is shown only after the menu tutorial is complete.
            var mmc = FindObjectOfType<MainMenuContext>();
            if (mmc != null)
            {
                mmc.SetMainMenuInteractable(true
                                            , TAG);

                if (ApplicationContextProxy.UserProfile.Tutorials.CompletedMenuTutorialFTUE)
                {
                    mmc.ShowTopBarWithTween();
                }
            }

            // When destroying, no reload is started, so no load coroutine is left running for a
            // removed controller.
            if (!destroying)
            {
                ReloadContent();
            }

            IsOpeningBox = false;

            // ShouldShowRateMe(true) is evaluated only when a qualifying new card was found.
            if (isNewCardContainedInBoosterPack && ApplicationContextProxy.UserProfile.ShouldShowRateMe(true))
            {
                ApplicationContextProxy.MainMenuEventDispatcher.TriggerEvent(MainMenuEvents.RateMePrompt);
            }
        }

        /// <summary>
        /// During the menu tutorial, opening a category disables further opening; the first
        /// purchase or claim re-enables it.
        /// </summary>
        private void OnOpenCategory(bool isOpened)
        {
            if (isOpened &&
                !ApplicationContextProxy.UserProfile.Tutorials.CompletedMenuTutorialFTUE)
            {
                _listView.DisableOpenCategory(true);
            }
        }

        /// <summary>
        /// Ignored while a booster opening is in progress. Otherwise it opens the category's
        /// possible cards as an unsorted popup collection preview.
        /// </summary>
        private void OnShowCategory(ProductCategory category)
        {
            if (GameUtility.IsBoosterOpening())
                return;

            var list = GetCardDropList(category);

            var pParams = new DeckEditStateParameters()
            {
                ViewCollection = true,
                ForceShowAllCards = true,
                OpenAsPopup = true,
                OverrideCollection = list,
                PopupTitleStringLocalized = category.GetLocalizedName(),
                DisableSorting = true,
            };

            _mainMenuEventDispatcher.Parameter = pParams;
            _mainMenuEventDispatcher.TriggerEvent(MainMenuEvents.CollectionPreview);
        }

        /// <summary>
        /// A product contributes its boosters if its category is purchasable and the product is
        /// accessible and enabled, or if a claimable reward has the product's id. Boosters are
        /// de-duplicated by StaticId and cards by id. Cards missing from the database are skipped,
        /// and cards missing from the collection are logged and skipped.
        /// </summary>
        private List<CollectionCard> GetCardDropList(ProductCategory category)
        {
            var claimedRewards = ApplicationContextProxy.UserProfile.Collection.GetClaimableRewards();
            List<BoosterProduct> boosterList = new List<BoosterProduct>(2);

            foreach (var pProduct in category.GetProducts())
            {
                //skip not purchasable or not accessible or disabled
                bool isClaimReady = claimedRewards.Exists(obj => obj.StaticId == pProduct.Id);
                if (!category.Purchasable ||
                    !pProduct.IsAccessible() ||
                    !pProduct.Enabled)
                {
                    if (!isClaimReady)
                    {
                        continue;
                    }
                }

                foreach (var pBooster in pProduct.GetBoosterProducts())
                {
                    bool isAdded = boosterList.Exists(obj => obj.StaticId == pBooster.StaticId);
                    if (!isAdded)
                    {
                        boosterList.Add(pBooster);
                    }
                }
            }

            var cardDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<ICardDatabase>();
            var cardHashSet = new HashSet<string>();
            var collectionCardList = new List<CollectionCard>();

            foreach (var booster in boosterList)
            {
                foreach (var cardWeight in booster.GetCardWeights())
                {
                    var cardId = cardWeight.CardId;
                    if (cardHashSet.Add(cardId))
                    {
                        var cardEntity = cardDatabase.GetCard(cardId);
                        if (cardEntity != null)
                        {
                            var collectionCard = ApplicationContextProxy.UserProfile.Collection.GetCardByStaticId(cardEntity.Id);
                            if (collectionCard == null)
                            {
                                Debug.Log("null caed : " + cardEntity.Id);
                            }
                            else
                            {
                                collectionCardList.Add(collectionCard);
                            }
                        }
                    }
                }
            }

            collectionCardList.Sort(BoosterCardSort);
            return collectionCardList;
        }

        /// <summary>
        /// Sorts higher rarity values first and breaks ties by ordinal title. A rarity of 3 against
        /// 1 gives r minus l as 2, so l sorts after r. Ordinal comparison puts "Zeal" before
        /// "apple".
        /// </summary>
        public static int BoosterCardSort(PRIDEREN.Model.CollectionCard l, PRIDEREN.Model.CollectionCard r)
        {
            int result = ((int)r.Data.Rarity) - ((int)l.Data.Rarity);
            if (result == 0)
            {
                result = string.CompareOrdinal(l.Data.Title, r.Data.Title);
            }

            return result;
        }
        #region Booster bundle
        /// <summary>
        /// Reloads the categories after a promotion purchase flow.
        /// </summary>
        public void OnFinishedPromotionPurchaseFlow()
        {
            ReloadContent();
        }
        #endregion

        /// <summary>
        /// Reloads the categories on a refresh event.
        /// </summary>
        public void OnBoosterRefreshEvent()
        {
            ReloadContent();
        }

        /// <summary>
        /// Passes TAG with each change so the menu context can tell which caller set the state.
        /// </summary>
        void SetMainMenuInteractable(bool bInteractable)
        {
            var mmc = (MainMenuContext)FindObjectOfType(typeof(MainMenuContext));
            if (mmc != null)
                mmc.SetMainMenuInteractable(bInteractable
                                            , TAG);
        }

        /// <summary>
        /// Optional argument to DoOpenBoxProduct whose format and rarity are copied onto every
        /// booster definition.
        /// </summary>
        public class SalvageBooster
        {
            public FormatType m_eFormatType;
            public Rarity m_eRarity;
        }
    }
}
