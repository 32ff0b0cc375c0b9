/*
 * Builds the planeswalker vault screen. Setup starts LoadContent, which fetches planeswalker
 * products, caches them and calls RefreshView to fill two lists: cards purchasable now, and cards
 * coming soon within a configured number of days. Card buttons route to OnInfoClick, which opens a
 * shared detail view, and to OnBuyProduct, which checks currencies and runs DoBuyProduct. A
 * successful purchase rebuilds the lists and rebinds experience and level listeners on the detail
 * view. When duplicates were received, it waits for the reward view to close before showing the
 * duplicate summary, and m_bShowingRewards is shared between that wait and the pack-reward exit
 * handler registered in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Service.Generic;
using PRIDEREN.Utilities;
using PRIDEREN.View;
using Solmevio.UGUI;
using Lorrorio.Core;
using Lorrorio.Localization;

namespace PRIDEREN.Controller
{
    public class PlaneswalkerVaultController : MonoBehaviour
    {
        [SerializeField]
        private UpgradeVaultEventDispatcher _eventDispatcher;
        [SerializeField]
        private MainMenuEventDispatcher _mainMenuEventDispatcher;
        [SerializeField]
        private UGUIPlaneswalkerVaultListView _listView;
        [SerializeField]
        private UGUIPlaneswalkerVaultListView _comingSoonView;
        [SerializeField]
        private Text _emptyText;
        [SerializeField]
        private PlaneswalkerDetailView _planeswalkerDetailView;
        [SerializeField]
        private ProgressionEventDispatcher _progressionEventDispatcher;
        [SerializeField]
        private GameObject _comingSoonRoot;
        [Header("Salvage")]
        [SerializeField]
        private RewardEventDispatcher m_pEventRewardDispatcher;
        [SerializeField]
        private UGUIConvertDuplicatesView m_pConvertDuplicatesView;
        /// <summary>
        /// True only while DoBuyProduct waits for the reward view to close; during that time it
        /// also makes OnRewardViewClosedForPacks skip its duplicate check.
        /// </summary>
        private bool m_bShowingRewards = false;

        /// <summary>
        /// Reference sizes passed to ArtManager when requesting card art: the first for cards
        /// available now, the second for coming-soon cards.
        /// </summary>
        readonly Vector2 _planeswalkerVaultReference = new Vector2(240, 300);
        readonly Vector2 _planeswalkerVaultNextReference = new Vector2(175, 175);

        VaultUIFactory _factory;
        List<Product> _products;
        /// <summary>
        /// Listeners bound to the progression dispatcher for the last bought planeswalker; kept so
        /// they can be removed before rebinding and in OnDestroy.
        /// </summary>
        UnityAction _currentExpUpdatedAction;
        UnityAction m_pCurrentLevelUpdatedAction;
        /// <summary>
        /// Cards whose planeswalker matches the deep-linked id; cleared and refilled on each
        /// RefreshView.
        /// </summary>
        List<PlaneswalkerDeepLinkData> m_lDeepLinkPlaneswalkers = new List<PlaneswalkerDeepLinkData>();

        private void Awake()
        {
            _factory = FindObjectOfType<VaultUIFactory>();
            // Registered for the object's whole life and removed in OnDestroy, so pack reward
            // exits are handled even when no vault purchase is running.
            m_pEventRewardDispatcher.AddListener(RewardEvent.Exit, OnRewardViewClosedForPacks);
        }

        /// <summary>
        /// The list views get the dispatcher before any item is added, and loading runs as a
        /// coroutine, so the deep-linked id is applied only once products arrive.
        /// </summary>
        public void Setup(string deepLinkedPlaneswalkerId)
        {
            _planeswalkerDetailView.gameObject.SetActive(false);
            _listView.EventDispatcher = _eventDispatcher;
            _comingSoonView.EventDispatcher = _eventDispatcher;
            _eventDispatcher.OnFinishedPromotionPurchaseFlowEvent.AddListener(OnFinishedPromotionPurchaseFlow);
            StartCoroutine(LoadContent(deepLinkedPlaneswalkerId));
        }

        void OnDestroy()
        {
            // Removes each listener added in Setup, DoBuyProduct and Awake; the progression ones
            // only if a purchase bound them.
            _eventDispatcher.OnFinishedPromotionPurchaseFlowEvent.RemoveListener(OnFinishedPromotionPurchaseFlow);

            if (_currentExpUpdatedAction != null)
            {
                _progressionEventDispatcher.RemoveListener(ProgressionEvents.ExperienceUpdated, _currentExpUpdatedAction);
            }

            if (m_pCurrentLevelUpdatedAction != null)
            {
                _progressionEventDispatcher.RemoveListener(ProgressionEvents.LevelUpdated, m_pCurrentLevelUpdatedAction);
            }
            m_pEventRewardDispatcher.RemoveListener(RewardEvent.Exit, OnRewardViewClosedForPacks);
        }

        private IEnumerator LoadContent(string deepLinkedPlaneswalkerId)
        {
            var request = NetworkPurchaseService.GetPlaneswalkerProducts();
            // Waits for the network coroutine to finish; its Current then holds the response whose
            // Payload is the product list.
            yield return StartCoroutine(request);

            _products = request.Current.Payload.ToList();

            // Stores the fetched list in the application data cache under PlaneswalkerProducts.
            ApplicationContextProxy.ApplicationContext.DataCache.CacheData(DataCache.Cache.PlaneswalkerProducts, _products);

            RefreshView(deepLinkedPlaneswalkerId);
        }

        /// <summary>
        /// Rebuilds both lists from _products and the user's collection. A product becomes a card
        /// only if all of these hold: it is enabled and not owned; it is active now or within the
        /// next-days window; it is visible to the user's segment; and its first planeswalker id
        /// exists in the collection including locked entries but not in the unlocked inventory.
        /// Active products become purchasable cards, while those that only start within the window
        /// go to the coming-soon list. Purchases and promotion flows call it with no id, so no deep
        /// link is replayed then.
        /// </summary>
        private void RefreshView(string deeplinkedPlaneswalkerId = null)
        {
            // inventoryPlaneswalkers holds only unlocked ones; planeswalkers also includes locked
            // entries, which supply each card's name, mana and art.
            var inventoryPlaneswalkers = ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkers();
            var planeswalkers = ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkers(bIncludeLocked: true);

            _listView.Clear();
            _comingSoonView.Clear();
            m_lDeepLinkPlaneswalkers.Clear();

            var hasContent = false;
            // Window from now to now plus the configured days. With 7, a product whose only date
            // range starts in 3 days is not active now, but it intersects the window and lands in
            // coming soon.
            var availableNextDays = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>().GetConfigurationValue<int>("planeswalker_vault_available_next_days");
            var nextDaysRange = new DateRange();
            nextDaysRange.StartDate = NetworkTime.DateTimeToTimeStamp(NetworkTime.UtcTime());
            nextDaysRange.EndDate = NetworkTime.DateTimeToTimeStamp(NetworkTime.UtcTime().AddDays(availableNextDays));

            var lProductsNext = new List<Product>();
            // Sorted in place before the loop, so cards are added to the list in priority order.
            SortProductsPriority(_products);

            List<string> lOwnedProducts = new List<string>();
            foreach (var product in _products)
            {
                var isActiveInRange = true;
                var isNextInRange = false;
                var isOwned = false;
                var isVisibleSegment = true;

                // -1. Verify if Owned
                if (GameUtility.HasPlayerPurchasedGroup(product.PurchaseGroup) || GameUtility.HasPlayerPurchasedGroup(product.PurchaseGroups))
                {
                    isOwned = true;
                }

                // When this flag is set, the date and segment checks are skipped and the product
                // counts as active and visible whatever its dates or segments.
                if (!ApplicationContextProxy.Nicol.Bolas)
                {
                    // 1. Verify if active in date range
                    if (product.Dates != null && product.Dates.Count > 0)
                    {
                        // Only reached when dates exist; a product without dates keeps the
                        // defaults, counting as active now and never as upcoming.
                        isActiveInRange = NetworkTime.IsInDateRangeList(product.Dates);
                        isNextInRange = NetworkTime.IntersectsDateRanges(nextDaysRange, product.Dates);
                    }

                    // 2. Verify Segment
                    isVisibleSegment = GameUtility.IsProductSegmentVisible(product);
                }

                // True marks a product that passed the enabled, ownership, date and segment
                // checks; only those go on to the planeswalker checks below.
                var shouldSkip = false;
                //  1. Product disabled
                if (product.Enabled && !isOwned)
                {
                    if (isActiveInRange || isNextInRange)
                    {
                        if (isVisibleSegment)
                        {
                            // 4. Verify if a Planeswalker exists in this product
                            shouldSkip = true;
                        }
                    }
                }

                if (shouldSkip)
                {
                    var planeswalkerIds = product.PlaneswalkerIds;
                    if (planeswalkerIds != null && planeswalkerIds.Count > 0)
                    {
                        if (isActiveInRange || isNextInRange)
                        {
                            // Only the first planeswalker id is used, for the card, its art, the
                            // detail view and later the purchase.
                            var planeswalkerId = planeswalkerIds[0];

                            // 5. Verify if a synced Planeswalker exists in product is NOT present on the account
                            var synchedPlaneswalker = planeswalkers.Find(pw => pw.StaticId == planeswalkerId);
                            // Cards are made only for planeswalkers known to the collection with
                            // locked ones included but absent from the unlocked inventory, so
                            // unlocked planeswalkers never get a card.
                            if (synchedPlaneswalker != null && inventoryPlaneswalkers.Find(pw => pw.StaticId == planeswalkerId) == null)
                            {
                                // A product both active and upcoming counts as active; only
                                // products not active now but starting within the window are
                                // deferred to lProductsNext.
                                if (isActiveInRange)
                                {
                                    var goPlaneswalkerView = _factory.CreatePlaneswalkerView();
                                    var purchaseableSegment = GameUtility.IsProductSegmentPurchasable(product);
                                    var view = goPlaneswalkerView.GetComponent<PlaneswalkerVaultView>();
                                    // Kept inactive while listeners, price and art are set, then
                                    // activated just before it joins the list.
                                    goPlaneswalkerView.SetActive(false);
                                    // A product whose segment can't purchase still gets a card,
                                    // shown locked and without a buy listener; its info button is
                                    // still bound below.
                                    if (purchaseableSegment)
                                    {
                                        AddOnBuyProduct(product, view);
                                    }
                                    else
                                    {
                                        AddOnBuyProductLocked(product, view);
                                    }
                                    view.SetPrice(product.SoftCurrencyPrice, product.HardCurrencyPrice, product.EliteCurrencyPrice);
                                    GameUtility.SetupProductPrice(view, product);
                                    view.SetMana(synchedPlaneswalker.Data.Mana);
                                    view.SetName(Localization.GetString(synchedPlaneswalker.Name));

                                    AddOnInfoClick(product, view);

                                    // Deep-link matches are collected rather than acted on at
                                    // once, so the choice is made after every card exists.
                                    if (planeswalkerId == deeplinkedPlaneswalkerId)
                                    {
                                        m_lDeepLinkPlaneswalkers.Add(new PlaneswalkerDeepLinkData(product, view));
                                    }

                                    var planeswalkerPath = ArtManager.GetPlaneswalkerArtPath(synchedPlaneswalker.Data.Series,
                                        synchedPlaneswalker.Art.ArtId);
                                    ArtManager.RequestRawImageTextureWithMask(synchedPlaneswalker.Art, view.Background,
                                        view.Mask.rectTransform, _planeswalkerVaultReference,
                                        synchedPlaneswalker.Art.FullscreenRect, planeswalkerPath);

                                    goPlaneswalkerView.SetActive(true);
                                    _listView.AddItem(goPlaneswalkerView);

                                    hasContent = true;

                                    Nicol.Setup(goPlaneswalkerView, synchedPlaneswalker.Name, product.Dates,
                                        _mainMenuEventDispatcher, nextDaysRange, product.VisibleSegments);
                                }
                                else
                                {
                                    lProductsNext.Add(product);
                                }
                            }
                        }
                    }
                }
            }

            // When several cards carry the deep-linked planeswalker, the one with the lowest hard
            // currency price is picked. Its detail opens and a purchase is attempted at once,
            // which either buys or routes to the hard currency store or the out-of-currency event.
            if (m_lDeepLinkPlaneswalkers.Count > 0)
            {
                m_lDeepLinkPlaneswalkers.Sort();
                var pData = m_lDeepLinkPlaneswalkers[0];
                OnInfoClick(pData.m_pProduct, pData.m_pView);
                OnBuyProduct(pData.m_pProduct, pData.m_pView);
            }

            // The empty message depends only on purchasable cards; coming-soon cards don't hide
            // it.
            _emptyText.gameObject.SetActive(!hasContent);
            _comingSoonRoot.SetActive(lProductsNext.Count > 0);

            if (lProductsNext.Count > 0)
            {
                // Orders upcoming products by their earliest start date after now. Example: x
                // starts at now+100 and now+50 and y at now+80, so xDate is now+50, yDate is
                // now+80, and x comes first. A product with no start after now keeps 0 and sorts
                // ahead of all dated ones.
                lProductsNext.Sort((x, y) =>
                {
                    long xDate = 0;
                    long yDate = 0;
                    long currentTimestamp = NetworkTime.DateTimeToTimeStamp(NetworkTime.UtcTime());
                    for (int i = 0; i < x.Dates.Count; i++)
                    {
                        long startTimestamp = x.Dates[i].StartDate;
                        if (startTimestamp > currentTimestamp)
                        {
                            if ((xDate == 0) || (startTimestamp < xDate))
                            {
                                xDate = startTimestamp;
                            }
                        }
                    }

                    for (int i = 0; i < y.Dates.Count; i++)
                    {
                        long startTimestamp = y.Dates[i].StartDate;
                        if (startTimestamp > currentTimestamp)
                        {
                            if ((yDate == 0) || (startTimestamp < yDate))
                            {
                                yDate = startTimestamp;
                            }
                        }
                    }

                    return xDate.CompareTo(yDate);
                });

                foreach (var product in lProductsNext)
                {
                    // Products only reach lProductsNext after this same id was found in
                    // planeswalkers, so the lookup finds a match.
                    var synchedPlaneswalker = planeswalkers.Find(pw => pw.StaticId == product.PlaneswalkerIds[0]);
                    var goPlaneswalkerView = _factory.CreatePlaneswalkerNextView();
                    var view = goPlaneswalkerView.GetComponent<PlaneswalkerVaultView>();
                    goPlaneswalkerView.SetActive(false);
                    view.SetMana(synchedPlaneswalker.Data.Mana);
                    view.SetName(Localization.GetString(synchedPlaneswalker.Name));

                    // Coming-soon cards get only the info listener, with no buy-button listener
                    // and no price.
                    AddOnInfoClick(product, view);

                    var planeswalkerPath = ArtManager.GetPlaneswalkerArtPath(synchedPlaneswalker.Data.Series,
                            synchedPlaneswalker.Art.ArtId);
                    ArtManager.RequestRawImageTextureWithMask(synchedPlaneswalker.Art, view.Background,
                        view.Mask.rectTransform, _planeswalkerVaultNextReference,
                        synchedPlaneswalker.Art.FullscreenRect, planeswalkerPath);

                    goPlaneswalkerView.SetActive(true);

                    _comingSoonView.AddItem(goPlaneswalkerView);
                }
            }

            // When a deep-linked id was given, the "Buy Planeswalker" input lock is released after
            // the lists are built, and only if that lock is currently held.
            if (!string.IsNullOrEmpty(deeplinkedPlaneswalkerId))
            {
                if (UGUIUtility.IsInputLocked("Buy Planeswalker"))
                {
                    UGUIUtility.InputUnlock("Buy Planeswalker");
                }
            }
        }

        private void AddOnInfoClick(Product product, PlaneswalkerVaultView view)
        {
            // The lambda captures this product and view, so each card opens its own detail.
            view.OnInfoClick.AddListener(() => { OnInfoClick(product, view); });
        }

        private void OnInfoClick(Product product, PlaneswalkerVaultView view)
        {
            var pw = ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkerByStaticId(product.PlaneswalkerIds[0], true);

            _planeswalkerDetailView.gameObject.SetActive(true);
            _planeswalkerDetailView.ShowDetail(pw, true);
            // The detail view is shared by all cards, so its header buy listeners are cleared
            // first and the buy button acts only on the product opened last.
            _planeswalkerDetailView.HeaderView.OnBuy.RemoveAllListeners();
            _planeswalkerDetailView.HeaderView.OnBuy.AddListener(() => OnBuyProduct(product, view));
        }

        private void AddOnBuyProduct(Product product, PlaneswalkerVaultView view)
        {
            view.BuyButton.onClick.AddListener(() => { OnBuyProduct(product, view); });
            if (view.LockedView != null)
            {
                // Only views that have a locked overlay are marked; here it is set to unlocked for
                // this product.
                view.LockedView.SetLocked(false, product);
            }
        }

        private void AddOnBuyProductLocked(Product product, PlaneswalkerVaultView view)
        {
            if (view.LockedView != null)
            {
                view.LockedView.SetLocked(true, product);
            }
        }

        /// <summary>
        /// All three balances must cover their prices. Example: with prices soft 0, hard 300, elite
        /// 0 and a hard balance of 200, the hard currency store opens; with enough hard but too
        /// little soft or elite, OutOfCurrency is raised instead.
        /// </summary>
        private void OnBuyProduct(Product product, PlaneswalkerVaultView view)
        {
            if (ApplicationContextProxy.UserProfile.Currency.Soft >= product.SoftCurrencyPrice &&
                ApplicationContextProxy.UserProfile.Currency.Hard >= product.HardCurrencyPrice &&
                ApplicationContextProxy.UserProfile.Currency.Elite >= product.EliteCurrencyPrice)
            {
                StartCoroutine(DoBuyProduct(product, view));
            }
            else if(ApplicationContextProxy.UserProfile.Currency.Hard < product.HardCurrencyPrice)
            {
                SingletonBehaviour<MixpanelManager>.Instance.OpenStoreMethod = MixpanelManager.StoreMethod.OutOfCoins;
                _mainMenuEventDispatcher.TriggerEvent(MainMenuEvents.HardCurrencyStore);
            }
            else
            {
                _mainMenuEventDispatcher.TriggerEvent(MainMenuEvents.OutOfCurrency);
            }
        }

        /// <summary>
        /// Sorts in place: more purchasable segments first, then the lower highest single price,
        /// then name, with null segment lists counting as 0. Example: x with 2 segments goes before
        /// y with none, since 0.CompareTo(2) is -1. With equal segments, prices (100,0,0) against
        /// (0,50,0) compare 100 to 50, so y comes first.
        /// </summary>
        protected void SortProductsPriority(List<Product> lProducts)
        {
            lProducts.Sort((x, y) =>
            {
                int order = 0;

                // 1. Purchasable segments
                if (order == 0)
                {
                    var xCount = x.PurchasableSegments == null ? 0 : x.PurchasableSegments.Count;
                    var yCount = y.PurchasableSegments == null ? 0 : y.PurchasableSegments.Count;

                    order = yCount.CompareTo(xCount);
                }

                // 2. Price
                if (order == 0)
                {
                    var xPrice = Mathf.Max(x.SoftCurrencyPrice, x.HardCurrencyPrice, x.EliteCurrencyPrice);
                    var yPrice = Mathf.Max(y.SoftCurrencyPrice, y.HardCurrencyPrice, y.EliteCurrencyPrice);

                    order = xPrice.CompareTo(yPrice);
                }

                // Final Order (Alphabetically)
                if (order == 0)
                {
                    order = x.Name.CompareTo(y.Name);
                }
                return order;
            });

        }

        /// <summary>
        /// Runs one purchase: it hides the buy button behind a spinner, tracks the attempt, creates
        /// a product transaction and polls it each frame until it completes. On success it hands
        /// the product rewards to the reward flow, shows the bought planeswalker in the detail view
        /// and rebuilds the lists. The button and spinner are restored after success or failure,
        /// and any duplicate summary follows only after the reward view closes.
        /// </summary>
        private IEnumerator DoBuyProduct(Product product, PlaneswalkerVaultView view)
        {
            view.BuyButton.gameObject.SetActive(false);
            view.Loading.gameObject.SetActive(true);
            view.Loading.SetSpinning(true);

            var planeswalkerId = product.PlaneswalkerIds[0];
            // Static data supplies the name sent with the purchase tracking below. The tracked
            // price is the elite price when above zero, else the soft price when above zero, else
            // the hard price.
            var pwEntity = (IPlaneswalkerDatabase)ApplicationContextProxy.StaticDatabaseLocator.Get<IPlaneswalkerDatabase>();
            var pwStaticData = pwEntity.GetPlaneswalker(planeswalkerId);

            //Mixpanel track
            SingletonBehaviour<MixpanelManager>.Instance.TrackPurchasePlaneswalker(pwStaticData.Name,
                product.EliteCurrencyPrice > 0 ? product.EliteCurrencyPrice : 
                product.SoftCurrencyPrice > 0 ? product.SoftCurrencyPrice :  product.HardCurrencyPrice );
            GameUtility.TrackInventorySalvagePurchaseStart();

            var productTransactionRepo = ApplicationContextProxy.ProductTransactionRepo;
            var transactionId = productTransactionRepo.CreateProductTransaction(product);

            // Yields a frame between checks so the UI keeps updating while the transaction
            // completes.
            while (!productTransactionRepo.IsProductTransactionCompleted(transactionId)) { yield return null; }

            List<string> lDuplicated = null;
            if (productTransactionRepo.IsProductTransactionSuccessful(transactionId))
            {
                // Duplicate ids are read only for a successful transaction; on failure lDuplicated
                // stays null and the summary at the end is skipped.
                lDuplicated = GameUtility.TrackInventorySalvagePurchaseFinish(transactionId);

                // The shared reward list is replaced, not appended to, and OnClaimReward is raised
                // only when that list exists.
                if(RewardController.CurrentRewards != null)
                {
                    RewardController.CurrentRewards.Clear();
                    RewardController.CurrentRewards.AddRange(product.GetRewards());
                    SingletonBehaviour<MixpanelManager>.Instance.RewardSource = "Vault";
                    ApplicationContext pContext = GameObject.FindObjectOfType<ApplicationContext>();
                    pContext.ApplicationDispatcher.TriggerEvent(ApplicationEvents.OnClaimReward);
                }
                _planeswalkerDetailView.gameObject.SetActive(true);

                var planeswalker = ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkerByStaticId(planeswalkerId);
                _planeswalkerDetailView.ShowDetail(planeswalker, true);

                // Only one experience listener and one level listener are kept: the previous pair
                // is removed before binding to the newly bought planeswalker, and OnDestroy
                // removes the last pair.
                if (_currentExpUpdatedAction != null)
                {
                    _progressionEventDispatcher.RemoveListener(ProgressionEvents.ExperienceUpdated,
                        _currentExpUpdatedAction);
                }

                _currentExpUpdatedAction = () => { OnExperienceUpdated(planeswalker); };
                _progressionEventDispatcher.AddListener(ProgressionEvents.ExperienceUpdated, _currentExpUpdatedAction);

                if (m_pCurrentLevelUpdatedAction != null)
                {
                    _progressionEventDispatcher.RemoveListener(ProgressionEvents.LevelUpdated,
                        m_pCurrentLevelUpdatedAction);
                }

                m_pCurrentLevelUpdatedAction = () => { OnLevelUpdated(planeswalker); };
                _progressionEventDispatcher.AddListener(ProgressionEvents.LevelUpdated, m_pCurrentLevelUpdatedAction);

                // Clearing first keeps the hold and release buttons bound to this planeswalker
                // only.
                _planeswalkerDetailView.OnHoldExperience.RemoveAllListeners();
                _planeswalkerDetailView.OnHoldExperience.AddListener(() => OnHoldGainExperience(planeswalker));

                _planeswalkerDetailView.OnReleaseExperience.RemoveAllListeners();
                _planeswalkerDetailView.OnReleaseExperience.AddListener(() => OnReleaseDisableExperience(planeswalker));

                // Sets the bar once now instead of waiting for the next ExperienceUpdated event.
                OnExperienceUpdated(planeswalker);

                // Rebuilds the lists with no deep-linked id, so the deep-link purchase path isn't
                // triggered again.
                RefreshView();

            }

            // Restored after success or failure alike.
            if (view.BuyButton != null)
            {
                view.BuyButton.gameObject.SetActive(true);
            }
            if (view.Loading != null)
            {
                view.Loading.gameObject.SetActive(false);
            }

            if (lDuplicated != null && lDuplicated.Count > 0)
            {
                if (m_pEventRewardDispatcher != null)
                {
                    if (m_pConvertDuplicatesView != null)
                    {
                        // OnRewardViewClosed clears this flag on the reward view's Exit event,
                        // ending the wait loop; while it is set, OnRewardViewClosedForPacks skips
                        // its duplicate check.
                        m_bShowingRewards = true;
                        m_pEventRewardDispatcher.AddListener(RewardEvent.Exit, OnRewardViewClosed);
                        while (m_bShowingRewards)
                        {
                            yield return null;
                        }

                        m_pEventRewardDispatcher.RemoveListener(RewardEvent.Exit, OnRewardViewClosed);

                        // Setup IDs and launch feedback view
                        m_pConvertDuplicatesView.Setup();
                        m_pConvertDuplicatesView.SetupSummary(lDuplicated);

                        // Reset Player Reward Dupe for the Player Inventory that just received new cards
                        GameUtility.ResetPlayerCardQuanity(lDuplicated);
                    }
                }
                else
                {
                    Debug.LogWarning("We detected player has dupes, but could show feedback, need an RewardEventDispatcher!");
                }
            }
        }

        /// <summary>
        /// Exit listener that exists only for the duration of the wait in DoBuyProduct.
        /// </summary>
        private void OnRewardViewClosed()
        {
            m_bShowingRewards = false;
        }

        /// <summary>
        /// Called when a promotion purchase flow ends; rebuilds the lists without a deep link.
        /// </summary>
        public void OnFinishedPromotionPurchaseFlow()
        {
            RefreshView();
        }

        void OnExperienceUpdated(Planeswalker planeswalker)
        {
            // Fills the bar with progress within the current level. Example: ExperienceRequired
            // 1000, CurrentExperience 800 and AdditionalExperienceRequired 400 give 1 - 200/400 =
            // 0.5. The float cast keeps the division from truncating to an integer.
            _planeswalkerDetailView.ExperienceBar.Value = 1 - ((float) (planeswalker.ExperienceRequired - planeswalker.CurrentExperience)/planeswalker.AdditionalExperienceRequired);
        }

        /// <summary>
        /// Re-runs header setup and the detail view after a level change of the bought
        /// planeswalker.
        /// </summary>
        void OnLevelUpdated(Planeswalker planeswalker)
        {
            _planeswalkerDetailView.HeaderView.Setup(planeswalker);
            _planeswalkerDetailView.ShowDetail(planeswalker, true);
        }

        /// <summary>
        /// With zero or negative soft currency, the out-of-currency event is raised instead.
        /// Otherwise the planeswalker is set on the dispatcher before experience gain is enabled,
        /// so the gain applies to it.
        /// </summary>
        void OnHoldGainExperience(Planeswalker planeswalker)
        {
            if (ApplicationContextProxy.UserProfile.Currency.Soft <= 0)
            {
                _mainMenuEventDispatcher.TriggerEvent(MainMenuEvents.OutOfCurrency);
            }
            else
            {
                _progressionEventDispatcher.SetPlaneswalker.Invoke(planeswalker);
                _progressionEventDispatcher.TriggerEvent(ProgressionEvents.EnableExperienceGain);
            }
        }

        /// <summary>
        /// Gain is disabled and the detail redrawn only while soft currency is above zero; at zero
        /// or below nothing is triggered here.
        /// </summary>
        void OnReleaseDisableExperience(Planeswalker planeswalker)
        {
            if (ApplicationContextProxy.UserProfile.Currency.Soft > 0)
            {
                _progressionEventDispatcher.TriggerEvent(ProgressionEvents.DisableExperienceGain);
                _planeswalkerDetailView.ShowDetail(planeswalker, true);
            }
        }

        /// <summary>
        /// Runs on each reward view exit except during a vault purchase wait, checking pack-reward
        /// duplicates with the convert view.
        /// </summary>
        private void OnRewardViewClosedForPacks()
        {
            if (!m_bShowingRewards)
            {
                Debug.Log("OnRewardViewClosedForPacks");
                GameUtility.CheckDuplicates(m_pConvertDuplicatesView);
            }            
        }

        /// <summary>
        /// Pairs a deep-linked product with its card; CompareTo orders by hard currency price
        /// ascending, so Sort puts the cheapest first.
        /// </summary>
        private class PlaneswalkerDeepLinkData : IComparable<PlaneswalkerDeepLinkData>
        {
            public PlaneswalkerDeepLinkData(Product pProduct, PlaneswalkerVaultView pView)
            {
                m_pProduct = pProduct;
                m_pView = pView;
            }

            public int CompareTo(PlaneswalkerDeepLinkData other)
            {
                return this.m_pProduct.HardCurrencyPrice.CompareTo(other.m_pProduct.HardCurrencyPrice);
            }

            public Product m_pProduct;
            public PlaneswalkerVaultView m_pView;
        }
    }
}
