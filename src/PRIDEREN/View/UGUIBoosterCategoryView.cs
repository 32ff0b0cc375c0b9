/*
 * Builds one expandable shop category panel from a ProductCategory. LoadContent fills the header
 * text, caption, background art and timers, then creates a product view for each product that
 * passes the purchasable, date and segment checks. It also sets a notification badge from
 * free-and-ready plus claimable boosters, and adds one gem per card of the largest booster slot
 * shown. Every frame, Update refreshes the date and segment timers once a category is loaded, and
 * it fires the booster refresh event while IsRefreshNeeded reports an expiry. OnExpandToggle runs
 * a coroutine that flips the expanded state, plays the tween and notifies product views and
 * listeners.
 */
using Lorrorio;
using Lorrorio.Core;
using Lorrorio.Core.Extensions;
using Lorrorio.Localization;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PRIDEREN.View
{
    public class UGUIBoosterCategoryView : MonoBehaviour 
    {
        /// <summary>
        /// Localization keys for the timer text; both formats receive days as argument 0 and hours
        /// as argument 1.
        /// </summary>
        private const string kDaysFormat = "ActivityLog_Packs_Expiration";
        private const string kHoursFormat = "Rotation_Expiration";
        
        [SerializeField]
        private UpgradeVaultEventDispatcher _eventListener = null;

        [SerializeField]
        private MainMenuEventDispatcher _mainMenuEventDispatcher = null;

        [SerializeField]
        private GameObject _boosterProductPrefab = null;

        [SerializeField]
        private GameObject _gemPrefab = null;

        [SerializeField]
        private RectTransform _listRoot = null;

        [SerializeField]
        private RectTransform _gemRoot = null;

        [SerializeField]
        private UnityEngine.UI.RawImage _categoryImage = null;

        [SerializeField]
        private TMPro.TextMeshProUGUI _categoryName = null;

        [SerializeField]
        private TMPro.TextMeshProUGUI _categoryDescription = null;

        [SerializeField]
        private GameObject _categoryCaptionRoot = null;

        [SerializeField]
        private TMPro.TextMeshProUGUI _categoryCaption = null;

        [SerializeField]
        private TMPro.TextMeshProUGUI _notificationCount = null;

        [SerializeField]
        private UnityEngine.UI.Text _timer = null;

        [SerializeField]
        private UnityEngine.UI.Button _infoButton = null;

        [SerializeField]
        private UnityEngine.UI.Button _expandButton = null;

        [SerializeField]
        private UnityEngine.GameObject _notificationRoot = null;

        [SerializeField]
        private Lorrorio.Tween.TweenGroup _expandTween = null;

        [SerializeField]
        private UnityEngine.GameObject _legacyContent = null;

        [SerializeField]
        private TMPro.TextMeshProUGUI m_textSegmentTimer = null;
        /// <summary>
        /// Segment tag named by the category's DisplayTimerFromSegment, or null when the category
        /// names none; it drives the segment timer text and the expiry part of IsRefreshNeeded.
        /// </summary>
        private PlayerSegmentTag m_pSegmentTimer = null;
        /// <summary>
        /// Holds only the views actually created, in creation order; GetBoosterProductById searches
        /// it and the expand coroutine notifies each entry.
        /// </summary>
        private List<UGUIBoosterProductView> _boosterViews;

        private bool _isExpanded;
        /// <summary>
        /// True for the whole expand coroutine, so toggles arriving mid-tween are ignored rather
        /// than queued.
        /// </summary>
        private bool _isPlayingTween;
        private bool _isOpeningDisabled;
        private ProductCategory _category;
        /// <summary>
        /// Sized to every product of the category and indexed like GetProducts, so products
        /// filtered out in LoadContent leave null slots, which IsRefreshNeeded skips.
        /// </summary>
        private UGUIBoosterProductView[] m_vProductViews;
        /// <summary>
        /// Pending background art request; it is cancelled before a new request and on destroy so a
        /// late load does not land on a replaced or destroyed image.
        /// </summary>
        private ArtManager.Texture2DRequest _artRequest;

        private void Start()
        {
            _expandButton.onClick.AddListener(OnExpandToggle);
            _infoButton.onClick.AddListener(OnInformation);

            // A DisableOpenCategory(true) call made before Start runs is overwritten here.
            _isOpeningDisabled = false;
        }

        private void OnDestroy()
        {
            _expandButton.onClick.RemoveListener(OnExpandToggle);
            _infoButton.onClick.RemoveListener(OnInformation);

            if (_artRequest != null)
            {
                _artRequest.Cancel();
            }
        }

        private void Update()
        {
            // The guard is needed because UpdateTimerDates dereferences _category, which stays
            // null until LoadContent runs.
            if (_category != null)
            {
                UpdateTimer();
            }
            
            // The event fires on every frame the check stays true, so listeners receive repeated
            // calls until the expired state is cleared.
            if( IsRefreshNeeded() == true )
            {
                _eventListener.OnBoosterRefreshEvent.Invoke();
            }
        }

        public void LoadContent(ProductCategory productCategory)
        {
            _category = productCategory;

            _categoryName.text = productCategory.GetLocalizedName().ToUpper();
            _categoryDescription.text = productCategory.GetLocalizedDescription();

            string caption = Lorrorio.Localization.Localization.GetString(productCategory.Caption);
            // A caption key that resolves to null or empty hides the whole caption root.
            if (!string.IsNullOrEmpty(caption))
            {
                _categoryCaptionRoot.SetActive(true);
                _categoryCaption.text = caption;
            }
            else
            {
                _categoryCaptionRoot.SetActive(false);
            }

            if (_artRequest != null)
            {
                _artRequest.Cancel();
            }

            // The art is looked up under Constants.kBackgroundSubPath followed by the category's
            // background name, with white tints.
            _artRequest = ArtManager.RequestRawImageSprite(productCategory.Background, _categoryImage, Constants.kBackgroundSubPath + productCategory.Background, Color.white, Color.white);

            if (!string.IsNullOrEmpty(productCategory.DisplayTimerFromSegment))
            {
                m_pSegmentTimer = ApplicationContextProxy.UserProfile.GetSegmentTag(productCategory.DisplayTimerFromSegment);
            }
            else
            {
                m_pSegmentTimer = null;
            }

            // Runs immediately so the timers are right before the first Update; _isExpanded is
            // reset only afterwards, so the segment timer follows the previous expanded state
            // until the next frame.
            UpdateTimer();            

            _isExpanded = false;

            _boosterViews = new List<UGUIBoosterProductView>();

            List<ClaimableRewardInfo> claimableRewads = ApplicationContextProxy.UserProfile.Collection.GetClaimableRewards();
            
            int nbBoostersBySlot = 0;
            int nbNewBoosters = 0;

            bool enableCategoryByDate = true;
            // Date windows are checked only while the Nicol.Bolas flag is false; a null or empty
            // Dates list leaves the category enabled.
            if (!ApplicationContextProxy.Nicol.Bolas && productCategory.Dates != null && productCategory.Dates.Count > 0)
            {
                enableCategoryByDate = NetworkTime.IsInDateRangeList(productCategory.Dates);
            }

            bool hasLegacyProducts = false;

            var products = productCategory.GetProducts();
            m_vProductViews = new UGUIBoosterProductView[products.Count];

            for (int i = 0; i < products.Count; ++i)
            {
                Product product = products[i];
                // Counts the claimable rewards whose StaticId equals this product's Id.
                int nbClaimableRewards = claimableRewads.Count(info => info.StaticId == product.Id);

                bool enableProductByDate = true;

                if (!ApplicationContextProxy.Nicol.Bolas && product.Dates != null && product.Dates.Count > 0)
                {
                    enableProductByDate = NetworkTime.IsInDateRangeList(product.Dates);
                }

                // A product with at least one claimable reward always passes, whatever its
                // purchasable, enabled or date state; otherwise all four must hold. For example, a
                // disabled product with 2 claimable rewards is still shown.
                if (((!_category.Purchasable || !enableCategoryByDate || !product.Enabled || !enableProductByDate) && nbClaimableRewards == 0))
                {
                    continue;
                }

                bool isSegmentVisible = true;

                // Claimable rewards also bypass the segment visibility check; only products
                // without them depend on GameUtility.IsProductSegmentVisible.
                if( nbClaimableRewards > 0 )
                {
                    isSegmentVisible = true;
                }
                else if( GameUtility.IsProductSegmentVisible(product) == true )
                {
                    isSegmentVisible = true;

                }
                else
                {
                    isSegmentVisible = false;
                }

                if( isSegmentVisible == false )
                {
                    continue;
                }
                
                GameObject newProduct = Instantiate(_boosterProductPrefab);
                newProduct.transform.SetParent(_listRoot, false);
                (newProduct.transform as RectTransform).sizeDelta = Vector3.one;

                // Free products have all three prices at zero and must be purchasable and enabled;
                // only these can add a ready-to-claim count.
                if (product.HardCurrencyPrice == 0 && product.SoftCurrencyPrice == 0 && product.EliteCurrencyPrice == 0 && _category.Purchasable && product.Enabled)
                {
                    // The description takes product.Timer as argument 0; with several free
                    // products, the last one processed sets the text.
                    _categoryDescription.text = string.Format(productCategory.GetLocalizedDescription(), product.Timer);

                    PurchaseHistoryInfo lastPurchaseInfo = ApplicationContextProxy.UserProfile.PurchaseHistory.Purchases.Find((PurchaseHistoryInfo history) =>
                    {
                        return history.Id == product.Id;
                    });

                    // -1 marks a product never purchased, which counts as new below.
                    long lastPurchaseTime = lastPurchaseInfo != null ? lastPurchaseInfo.LastPurchaseTime : -1;
                    // Ticks of the timespan since 1970, in 100-nanosecond units.
                    long unixTimeStamp = NetworkTime.UtcTime().Subtract(new DateTime(1970, 1, 1)).Ticks;

                    // LastPurchaseTime is scaled as milliseconds (×10,000 ticks) and Timer as
                    // seconds (×10,000,000 ticks). For example, Timer 3600 adds 36,000,000,000
                    // ticks, one hour after the last purchase.
                    long nextPurchaseTime = lastPurchaseTime * 10000 + product.Timer * 10000000;

                    if (lastPurchaseTime <= 0 || unixTimeStamp > nextPurchaseTime)
                    {
                        nbNewBoosters++;
                    }
                }

                // Claimable rewards always add to the badge, on top of any free booster counted
                // above.
                nbNewBoosters += nbClaimableRewards;

                UGUIBoosterProductView boosterProduct = newProduct.GetComponent<UGUIBoosterProductView>();
                boosterProduct.LoadContent(product, nbClaimableRewards, _category.Purchasable && product.Enabled);

                _boosterViews.Add(boosterProduct);
                m_vProductViews[i] = boosterProduct;

                // Only the first booster slot of each shown product counts toward the legacy flag
                // and the gem count.
                BoosterProduct boosterSlot = products[i].GetBoosterProducts().FirstOrDefault();

                if (boosterSlot != null)
                {
                    if (boosterSlot.IsLegacy)
                    {
                        hasLegacyProducts = true;
                    }

                    // The gem count is the maximum over shown products; slots of 5 and 8 cards
                    // give 8 gems.
                    int nbCards = boosterSlot.GetNbCards();

                    if (nbBoostersBySlot < nbCards)
                    {
                        nbBoostersBySlot = nbCards;
                    }
                }

                Service.Nicol.Setup(boosterProduct.gameObject, product, _mainMenuEventDispatcher, null);
            }

            _legacyContent.SetActive(hasLegacyProducts);

            _notificationRoot.SetActive(nbNewBoosters > 0);
            _notificationCount.text = nbNewBoosters.ToString();

            // Gems from an earlier load are removed before rebuilding, so reloading does not stack
            // them.
            _gemRoot.DestroyAllChildrenImmediate();

            for (int i = 0; i < nbBoostersBySlot; ++i)
            {
                GameObject newGem = Instantiate(_gemPrefab);
                newGem.transform.SetParent(_gemRoot, false);
                (newGem.transform as RectTransform).sizeDelta = Vector3.one;
            }
        }

        private void UpdateTimer()
        {
            UpdateTimerDates();
            UpdateTimerSegment();
        }

        private void UpdateTimerDates()
        {
            // The timer shows only when a listed date range contains the current time and
            // ForceHideTimer is off.
            if (_category.Dates != null && _category.Dates.Count > 0)
            {
                DateRange range = NetworkTime.GetCurrentDateRange(_category.Dates);

                if (range == null || _category.ForceHideTimer == true)
                {
                    _timer.gameObject.SetActive(false);
                }
                else
                {
                    _timer.gameObject.SetActive(true);

                    // Remaining time until the end of the range that is currently active.
                    TimeSpan timespan = NetworkTime.UnixTimeStampToDateTime(range.EndDate) - NetworkTime.UtcTime();

                    if (_category.DisplayTimerAsRotation)
                    {
                        // Rotation categories always use the days-and-hours format, even with less
                        // than a day left.
                        _timer.text = string.Format(Localization.GetString(kHoursFormat), timespan.Days, timespan.Hours);
                    }
                    else if (timespan.Days > 0)
                    {
                        _timer.text = string.Format(Localization.GetString(kDaysFormat), timespan.Days, timespan.Hours);
                    }
                    else
                    {
                        // Under one day the text is hours:minutes:seconds; 5 h 3 min 9 s reads
                        // "05:03:09".
                        _timer.text = Mathf.FloorToInt((float)timespan.TotalHours).ToString("00") + ":" + timespan.Minutes.ToString("00") + ":" + timespan.Seconds.ToString("00");
                    }
                }
            }
            else
            {
                _timer.gameObject.SetActive(false);
            }
        }

        private void UpdateTimerSegment()
        {
            // When no segment timer text is assigned, segment time is never displayed, though it
            // still drives IsRefreshNeeded.
            if (m_textSegmentTimer != null)
            {
                if (_isExpanded == true && m_pSegmentTimer != null && m_pSegmentTimer.HasExpireDate() == true)
                {
                    TimeSpan pRemainingTime = GetRemainingSegmentTime();
                    m_textSegmentTimer.text = GameUtility.GetTimeLeftString(pRemainingTime, false);

                    // Only show when expanded.
                    m_textSegmentTimer.gameObject.SetActive(true);
                }
                else
                {
                    m_textSegmentTimer.gameObject.SetActive(false);
                }
            }
        }

        public UGUIBoosterProductView GetBoosterProductById(string id)
        {
            // Returns null when no shown view has that id; filtered-out products are never found.
            return _boosterViews.Find((UGUIBoosterProductView bp) =>
            {
                return bp.Product.Id == id;
            });
        }

        public string CategoryId
        {
            get
            {
                // Throws until LoadContent has set _category.
                return _category.Id;
            }
        }

        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
        }

        public void DisableOpenCategory(bool isDisabled)
        {
            _isOpeningDisabled = isDisabled;
        }

        public void HideInfo()
        {
            _infoButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// Parameterless overload so the method fits the button's onClick listener; it always
        /// animates.
        /// </summary>
        public void OnExpandToggle() => OnExpandToggle(false);

        public void OnExpandToggle(bool instant)
        {            
            if (!_isPlayingTween && !_isOpeningDisabled)
            {
                CoroutineHelper.Instance.StartCoroutine(PlayExpandTween(instant));
            }
        }

        private void OnInformation()
        {
            _eventListener.OnShowCategoryInformationEvent.Invoke(_category);
        }

        /// <summary>
        /// Collapsing tells the product views before the tween plays, and expanding tells them
        /// after it ends, so product content changes only while the panel is open.
        /// </summary>
        private IEnumerator PlayExpandTween(bool instant = false)
        {
            _isExpanded = !_isExpanded;
            _isPlayingTween = true;

            if (!_isExpanded)
            {
                foreach (UGUIBoosterProductView bv in _boosterViews)
                {
                    bv.OnExpanded(_isExpanded);
                }
            }

            if (instant)
            {
                // Instant mode jumps the tween group straight to time 1 without waiting.
                _expandTween.UpdateTime(1);
            }
            else
            {
                yield return CoroutineHelper.Instance.StartCoroutine(_expandTween.PlayAndWait());
            }

            // Called after every run, instant or played, before the next toggle starts.
            _expandTween.ReverseAll();

            if (_isExpanded)
            {
                foreach (UGUIBoosterProductView bv in _boosterViews)
                {
                    bv.OnExpanded(_isExpanded);
                }
            }

            // Listeners receive the new state only after the tween has finished.
            _eventListener.OnOpenCategoryEvent.Invoke(_isExpanded);

            _isPlayingTween = false;
        }

        /// <summary>
        /// True when the segment tag has an expiry that has been reached, or when any created
        /// product view reports a refresh; the scan stops at the first such view.
        /// </summary>
        public bool IsRefreshNeeded()
        {
            bool bRefreshNeeded = false;

            if( bRefreshNeeded == false )
            {
                if (m_pSegmentTimer != null && m_pSegmentTimer.HasExpireDate() == true)
                {
                    if (GetRemainingSegmentTime().TotalSeconds <= 0)
                    {
                        bRefreshNeeded = true;
                    }
                }
            }

            if( bRefreshNeeded == false )
            {
                if( m_vProductViews != null )
                {
                    foreach( UGUIBoosterProductView pUGUIProductView in m_vProductViews )
                    {
                        if( pUGUIProductView != null )
                        {
                            if( pUGUIProductView.IsRefreshNeeded() == true )
                            {
                                bRefreshNeeded = true;
                                break;
                            }
                        }

                    }
                }
            }

            return bRefreshNeeded;
        }

        private TimeSpan GetRemainingSegmentTime()
        {
            if( m_pSegmentTimer != null )
            {
                // Negative once the expiry has passed, which IsRefreshNeeded treats as expired.
                return m_pSegmentTimer.GetExpireAt() - NetworkTime.UtcTime();
            }

            // Zero when there is no segment tag.
            return TimeSpan.FromSeconds(0);
        }
    }
}
