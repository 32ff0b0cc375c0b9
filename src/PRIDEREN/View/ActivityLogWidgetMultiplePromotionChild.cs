/*
 * Fills one promotion card of the activity log from an ActivityLogCustomPackData. SetData stores
 * the pack, looks up its product, and writes the caption, remaining-purchase count, expiry timer
 * and reward labels into serialized UI fields. The background image is handled separately:
 * LoadContent starts the DownloadBackground coroutine and UnloadContent drops the image again.
 * Both share _loadVersion as a generation counter, so a download that finishes after an unload or
 * a newer load is thrown away. SetData must run before LoadContent, because LoadContent reads the
 * stored pack's Picture.
 */
using Lorrorio.Core.Generic;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public class ActivityLogWidgetMultiplePromotionChild : ActivityLogWidgetViewBase
    {
        [SerializeField]
        private MainMenuEventDispatcher _mainMenuEventDispatcher;

        [SerializeField]
        private TextMeshProUGUI _caption;

        [SerializeField]
        private RawImage _background;

        [SerializeField]
        private LoadingIndicator _backgroundLoading;

        [SerializeField]
        private Text _timer;

        [SerializeField]
        private GameObject _timerContent;

        /// <summary>
        /// _cardName, _boosterName and _planeswalkerName are filled by index from the matching
        /// rewards. Labels beyond the reward count keep their prefab text, and rewards beyond the
        /// label count are not shown.
        /// </summary>
        [SerializeField]
        private List<TextMeshProUGUI> _cardName;

        [SerializeField]
        private List<TextMeshProUGUI> _boosterName;

        [SerializeField]
        private TextMeshProUGUI _eliteCurrency;

        [SerializeField]
        private TextMeshProUGUI _hardCurrency;

        [SerializeField]
        private TextMeshProUGUI _softCurrency;

        [SerializeField]
        private List<TextMeshProUGUI> _planeswalkerName;

        /// <summary>
        /// Stays null until SetData runs with a non-empty ProductId, and a later call without one
        /// does not clear it.
        /// </summary>
        private ProductStoreData _productData;

        private ActivityLogCustomPackData _packData;

        /// <summary>
        /// Handle of the last local-art request, kept so that the next local load can cancel it
        /// first.
        /// </summary>
        private ArtManager.Texture2DRequest _artRequest;

        /// <summary>
        /// Every DownloadBackground call and every UnloadContent increments this counter. A web
        /// download compares the value it captured against it afterwards to tell whether its result
        /// is still wanted.
        /// </summary>
        private int _loadVersion;

        public ActivityLogCustomPackData PackData { get { return _packData; } }

        public RawImage Background { get { return _background; } }

        public ProductStoreData ProductData { get { return _productData; } }

        /// <summary>
        /// Loads from the web when URL contains "http:" or "https:", and otherwise through
        /// ArtManager with Constants.kBackgroundSubPath prefixed to URL. URL must not be null
        /// because Contains is called on it; LoadContent only passes a non-empty Picture.
        /// </summary>
        public IEnumerator DownloadBackground(string URL)
        {
            StartBackgroundLoading();
            // For example, if this load captures 3 and UnloadContent runs during the download,
            // _loadVersion becomes 4 and the texture is dropped below.
            int version = ++_loadVersion;

            Texture2D tex = null;

            if(URL.Contains("http:") || URL.Contains("https:"))
            {
                var request = ArtUtilities.DoLoadFromTempOrDownload(URL).ToTaskEnumerator();
                yield return StartCoroutine(request);

                // Content was unloaded or another load started meanwhile.
                if (version != _loadVersion)
                {
                    // Leaves without hiding the spinner: UnloadContent has shown it again, or a
                    // newer load now owns it.
                    yield break;
                }

                tex = request.Data;

                if(_background != null && tex != null) 
                {
                    _background.texture = tex;
                }
            }
            else if(_background != null)
            {
                // The previous request is cancelled before a new one targets the same RawImage.
                if (_artRequest != null)
                {
                    _artRequest.Cancel();
                }

                _artRequest = ArtManager.RequestRawImageSprite(URL, _background, Constants.kBackgroundSubPath + URL); 
            }

            // In the local branch this runs as soon as the request call returns, so the spinner is
            // hidden without waiting for that request's result.
            StopBackgroundLoading();
        }

        /// <summary>
        /// canScroll becomes the background's raycastTarget, so the background receives pointer
        /// raycasts only when scrolling is allowed.
        /// </summary>
        public void SetData(ActivityLogCustomPackData data, bool canScroll)
        {
            _packData = data;

            // The caption's parent object is toggled, not the text alone.
            if(string.IsNullOrEmpty(_packData.Caption))
            {
                _caption.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                _caption.transform.parent.gameObject.SetActive(true);
                _caption.text = Lorrorio.Localization.Localization.GetString(_packData.Caption);
            }

            _background.raycastTarget = canScroll;

            if (!string.IsNullOrEmpty(_packData.ProductId))
            {
                var product = ApplicationContextProxy.StaticDatabaseLocator.Get<IProductDatabase>().GetProduct(_packData.ProductId);

                var rewards = product.GetComponent<RewardsData>();
                _productData = product.GetComponent<ProductStoreData>();
                // With a purchase cap and no explicit caption, the caption shows how many
                // purchases remain. MaxPurchase 3 with 1 recorded purchase gives 2; with no
                // history entry the count is 0 purchased, giving 3.
                if (_productData.MaxPurchase > 0 && string.IsNullOrEmpty(_packData.Caption))
                {
                    _caption.transform.parent.gameObject.SetActive(true);
                    var purchaseInfo = ApplicationContextProxy.UserProfile.PurchaseHistory.Purchases.Find(p => p.Id == _packData.ProductId);
                    int quantityPurchased = 0;
                    if (purchaseInfo != null)
                    {
                        quantityPurchased = purchaseInfo.QuantityPurchased;
                    }
                    int quantityLeft = _productData.MaxPurchase - quantityPurchased;
                    _caption.text = string.Format(Lorrorio.Localization.Localization.GetString("ActivityLog_Packs_PurchaseLeft"), quantityLeft);
                }
                // The segment tag is only a fallback timer source, used when the product has no
                // dates.
                PlayerSegmentTag segmentTag;
                if (!string.IsNullOrEmpty(_productData.DisplayTimerFromSegment))
                {
                    segmentTag = ApplicationContextProxy.UserProfile.GetSegmentTag(_productData.DisplayTimerFromSegment);
                }
                else
                {
                    segmentTag = null;
                }

                // A current date range takes precedence. No current range, or a long range the
                // product hides, hides the timer. Without dates the segment tag's expiry is used,
                // and with neither the timer is hidden. This method only ever hides _timerContent,
                // so it relies on the prefab showing it.
                if (_productData.Dates != null && _productData.Dates.Count > 0)
                {
                    var dateRange = NetworkTime.GetCurrentDateRange(_productData.Dates);
                    if(dateRange != null)
                    {
                        bool isHiddenDate = _productData.HidesLongDates && GameUtility.IsHiddenDate(dateRange);

                        if(isHiddenDate)
                        {
                            _timerContent.SetActive(false);
                        }
                        else
                        {                            
                            // Only whole days and the hours component are shown: an end 2 days 5
                            // hours 40 minutes away formats as 2 and 5.
                            var timeSpan = NetworkTime.UnixTimeStampToDateTime(dateRange.EndDate) - NetworkTime.UtcTime();
                            _timer.text = string.Format(Lorrorio.Localization.Localization.GetString("ActivityLog_Packs_Expiration"), timeSpan.Days, timeSpan.Hours);
                        }
                    }
                    else
                    {
                        _timerContent.SetActive(false);
                    }
                }
                else if (segmentTag != null)
                {
                    var timeSpan = segmentTag.GetExpireAt() - NetworkTime.UtcTime();
                    _timer.text = string.Format(Lorrorio.Localization.Localization.GetString("ActivityLog_Packs_Expiration"), timeSpan.Days, timeSpan.Hours);
                }
                else
                {
                    _timerContent.SetActive(false);
                }

                if (_cardName != null)
                {
                    var cards = rewards.Rewards.FindAll((r) => { return r.RewardType == RewardType.UniqueCard; });
                    if(cards != null)
                    {
                        for(int i = 0; i < cards.Count && i < _cardName.Count; i++)
                        {
                            Model.Reward card = new Model.Reward(cards[i]);
                            _cardName[i].text = Lorrorio.Localization.Localization.GetString(card.Name);
                        }
                    }
                }

                if (_boosterName != null)
                {
                    var boosters = rewards.Rewards.FindAll((r) => { return r.RewardType == RewardType.ClaimableReward; });
                    if (boosters != null)
                    {
                        for (int i = 0; i < boosters.Count && i < _boosterName.Count; i++)
                        {
                            Model.Reward rewardModel = new Model.Reward(boosters[i]);
                            _boosterName[i].text = Lorrorio.Localization.Localization.GetString(rewardModel.Name);
                        }
                    }
                }

                if(_eliteCurrency != null)
                {
                    // Only the first reward of each currency type is shown; the label keeps its
                    // prefab text when the product has none.
                    var eliteRewardData = rewards.Rewards.Find((r) => { return r.RewardType == RewardType.CurrencyElite; });
                    if (eliteRewardData != null)
                    {
                        var eliteReward = new Model.Reward(eliteRewardData);
                        _eliteCurrency.text = eliteReward.Amount.ToString();
                    }
                }

                if (_hardCurrency != null)
                {
                    var hardRewardData = rewards.Rewards.Find((r) => { return r.RewardType == RewardType.CurrencyHard; });
                    if (hardRewardData != null)
                    {
                        var hardReward = new Model.Reward(hardRewardData);
                        _hardCurrency.text = hardReward.Amount.ToString();
                    }
                }

                if (_softCurrency != null)
                {
                    var softRewardData = rewards.Rewards.Find((r) => { return r.RewardType == RewardType.CurrencySoft; });
                    if (softRewardData != null)
                    {
                        var softReward = new Model.Reward(softRewardData);
                        _softCurrency.text = softReward.Amount.ToString();
                    }
                }

                if (_planeswalkerName != null)
                {
                    var planewalkers = rewards.Rewards.FindAll((r) => { return r.RewardType == RewardType.Planeswalker; });
                    if (planewalkers != null)
                    {
                        for (int i = 0; i < planewalkers.Count && i < _planeswalkerName.Count; i++)
                        {
                            Model.Reward rewardModel = new Model.Reward(planewalkers[i]);
                            _planeswalkerName[i].text = Lorrorio.Localization.Localization.GetString(rewardModel.Name);
                        }
                    }
                }

                Service.Nicol.Setup(gameObject, product.Name, _productData.Dates, _mainMenuEventDispatcher, null, _productData.VisibleSegments);
            }
        }

        public void StartBackgroundLoading()
        {
            _backgroundLoading.SetSpinning(true);
            _backgroundLoading.gameObject.SetActive(true);
        }

        public void StopBackgroundLoading()
        {
            _backgroundLoading.SetSpinning(false);
            _backgroundLoading.gameObject.SetActive(false);
        }

        /// <summary>
        /// The coroutine runs on this component, so Unity stops it if this object is disabled or
        /// destroyed. With no picture, only the spinner is hidden.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            if (_packData.Picture != null && !string.IsNullOrEmpty(_packData.Picture))
            {
                StartCoroutine(DownloadBackground(_packData.Picture));
            }
            else
            {
                StopBackgroundLoading();
            }
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            // Incrementing the generation makes a web download still in flight discard its texture
            // instead of writing it after the unload.
            _loadVersion++;

            _background.texture = null;

            StartBackgroundLoading();
        }

        /// <summary>
        /// Unlike SetData, this shows _timerContent whenever dates exist, and it formats the
        /// remaining time with GameUtility.GetTimeLeftString instead of the days-and-hours string.
        /// </summary>
        private void UpdateTimer()
        {
            if (_productData.Dates != null && _productData.Dates.Count > 0)
            {
                _timerContent.SetActive(true);
                var dateRange = NetworkTime.GetCurrentDateRange(_productData.Dates);
                var timeSpan = NetworkTime.UnixTimeStampToDateTime(dateRange.EndDate) - NetworkTime.UtcTime();
                _timer.text = GameUtility.GetTimeLeftString(timeSpan, false);
            }
            else
            {
                _timerContent.SetActive(false);
            }
        }
    }
}
