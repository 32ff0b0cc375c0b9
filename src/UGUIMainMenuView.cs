/*
 * Drives the main menu: notification badges, the one-time events unlock sequence, the VIP member
 * area, and open or close through a drag tween. Start runs as a coroutine; it hides every badge,
 * starts a badge refresh and then either plays the unlock sequence or simply sets the events
 * buttons. Update shows an input blocker while the drag tween or the unlock tween plays. Whether
 * the menu can be used depends on named locks held in m_pMenuLock and on two tutorial flags.
 * UpdateNotifications reuses one running refresh coroutine through _updateRoutine.
 */
using UnityEngine.UI;
using UnityEngine;
using Lorrorio.UI;
using Lorrorio.Tween;
using PRIDEREN.Service;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using PRIDEREN.Events;
using Lorrorio.Core;
using Solmevio.Utils;
using PRIDEREN.Model;
using PRIDEREN.Data;

public class UGUIMainMenuView : MonoBehaviour, IMainMenuView
{
    [SerializeField]
    private MainMenuEventDispatcher _eventDispatcher;
    [SerializeField]
    private GameChatEventDispatcher _gameChatDispatcher;
    [SerializeField]
    private Button _mainMenuButton;
    [SerializeField]
    private Button _softCurrencyButton;
    [SerializeField]
    private Button _hardCurrencyButton;
    [SerializeField]
    private Image _disableOverlay;
    [SerializeField]
    private UIDragToControlTween _mainMenuControlTween;
    [SerializeField]
    private Transform _chatNotification;
    [SerializeField]
    private GameObject _mainNotification;
    [SerializeField]
    private GameObject _inboxNotification;
    [SerializeField]
    private GameObject _vaultNotification;
    [SerializeField]
    private GameObject _planeswalkerNotification;
    [SerializeField]
    private GameObject _zendeskNotification;
    [SerializeField]
    private GameObject _eventsButton;
    [SerializeField]
    private GameObject _eventsLockedButton;
    [SerializeField]
    private TweenGroup _eventsUnlockTween;
    [SerializeField]
    private GameObject _inputBlocker;
    [SerializeField]
    private GameObject _regularCurrenciesGroup;
    [SerializeField]
    private GameObject _craftingCurrenciesGroup;

	[Header("VIP")]
	[SerializeField]
	private GameObject _MemberArea;
	[SerializeField]
	private GameObject _MemberAreaLocked;

	/// <summary>
	/// Holds the running badge refresh; null means no refresh is running.
	/// </summary>
	private Coroutine _updateRoutine;
    /// <summary>
    /// Keys locked through SetInteractable(bool, string) are stored here, and the menu stays
    /// non-interactive while IsLocked reports true.
    /// </summary>
    private OktLocker m_pMenuLock = new OktLocker();

	private Vip pUserProfileVIP;

	public bool IsVisible { get; set; }

    /// <summary>
    /// Start is a coroutine, so the unlock sequence below can wait across frames without blocking
    /// the rest of the scene.
    /// </summary>
    private IEnumerator Start()
    {
        IsVisible = true;

        _mainNotification.SetActive(false);
        _inboxNotification.SetActive(false);
        _vaultNotification.SetActive(false);
        _planeswalkerNotification.SetActive(false);
        _zendeskNotification.SetActive(false);

        ShowCraftingCurrencies(false);

		pUserProfileVIP = ApplicationContextProxy.UserProfile.Vip;

		IGameConfigurationDatabase configDb = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();

        // Events count as unlocked if the unlock was already viewed or if the plane named by the
        // "events_unlock_with_plane" setting is unlocked.
        bool eventsUnlocked = ApplicationContextProxy.UserProfile.Tutorials.ViewedEventsUnlock
                              || ApplicationContextProxy.UserProfile.Progression.GetPlane(configDb.GetConfigurationValue("events_unlock_with_plane")).Unlocked;

        // The refresh is started here but not awaited; it runs alongside the rest of Start.
        UpdateNotifications();

        //Only play event unlocking if we press FTUE button to access main menu and it's not the first main menu open for other reasons
        //Doing this so we don't play this UI logic too early in other cases
        if (eventsUnlocked && !ApplicationContextProxy.UserProfile.Tutorials.ViewedEventsUnlock)
        {
            // The locked button stays visible until the unlock tween has played, then the two
            // buttons swap.
            _eventsButton.SetActive(false);
            _eventsLockedButton.SetActive(true);
            BootLoadingController bootLoadingController = FindObjectOfType<BootLoadingController>();
            while (bootLoadingController != null)
            {
                yield return null;
            }
            // Waits until the loading screen is gone and one more second has passed, then opens
            // the menu so the unlock is played in view.
            while (ApplicationContextProxy.IsLoadingScreenVisible())
            {
                yield return null;
            }
            yield return new WaitForSeconds(1);

            _mainMenuControlTween.ToggleTween();

            yield return null;
                        
            // The frame yield above lets the toggled tween begin; this loop then waits until the
            // menu is fully open.
            while(!IsMainMenuOpen() )
            {
                yield return null;
            }

            yield return new WaitForSeconds(0.2f);

            if (_eventsUnlockTween != null)
            {
                yield return StartCoroutine(_eventsUnlockTween.PlayAndWait());
            }

            yield return new WaitForSeconds(0.2f);
            // The UnlockEvents event is triggered before the buttons swap.
            _eventDispatcher.TriggerEvent(MainMenuEvents.UnlockEvents);
            _eventsButton.SetActive(true);
            _eventsLockedButton.SetActive(false);
        }
        else
        {
            _eventsButton.SetActive(eventsUnlocked);
            _eventsLockedButton.SetActive(!eventsUnlocked);
        }

		// The member area is shown when VIP is active and the locked placeholder otherwise; both
		// branches set the same pair.
		if (pUserProfileVIP.IsActive())
        {
			_MemberArea.SetActive(pUserProfileVIP.IsActive());
			_MemberAreaLocked.SetActive(!pUserProfileVIP.IsActive());
		}
		else
		{
			_MemberArea.SetActive(pUserProfileVIP.IsActive());
			_MemberAreaLocked.SetActive(!pUserProfileVIP.IsActive());
		}

		//Added to replace the FTUE and avoid it being triggered when getting in the main menu prior to the FTUE being over
		if ( !ApplicationContextProxy.UserProfile.Tutorials.ClaimedFirstBoosterPack )
        {
            // The menu stays non-interactive until the first booster pack has been claimed.
            SetInteractable(false);
        }

    }

    private void Update()
    {
        // The blocker's active state is written only when it differs, so it doesn't change every
        // frame.
        bool isPlaying = _mainMenuControlTween.CurrentTween.IsPlaying || (_eventsUnlockTween != null && _eventsUnlockTween.IsPlaying);
        if (isPlaying != _inputBlocker.activeSelf )
        {
            _inputBlocker.SetActive(isPlaying);
        }
    }

    /// <summary>
    /// Open means the tween has stopped at a non-zero time. At time 0 the menu is closed; a tween
    /// still playing counts as not open at any time.
    /// </summary>
    public bool IsMainMenuOpen()
    {
        return !_mainMenuControlTween.CurrentTween.IsPlaying && (_mainMenuControlTween.CurrentTweenTime != 0f);
    }

    /// <summary>
    /// The VIP display is refreshed, and chat is closed before the named submenu event is sent.
    /// </summary>
    public void GoToSubMenu(string subMenuName)
    {
		pUserProfileVIP = ApplicationContextProxy.UserProfile.Vip;
		if (pUserProfileVIP.IsActive())
		{
			_MemberArea.SetActive(pUserProfileVIP.IsActive());
			_MemberAreaLocked.SetActive(!pUserProfileVIP.IsActive());
		}
		else
		{
			_MemberArea.SetActive(pUserProfileVIP.IsActive());
			_MemberAreaLocked.SetActive(!pUserProfileVIP.IsActive());
		}

        //close chat
        _gameChatDispatcher.TriggerEvent(GameChatEvent.Close);
        _eventDispatcher.TriggerEvent(subMenuName);
    }

    public void ClearDispatcherParam()
    {
        _eventDispatcher.Parameter = null;
    }

    public void StartGame()
    {
        _eventDispatcher.TriggerEvent(MainMenuEvents.StartGame);
    }

    /// <summary>
    /// Hiding snaps the drag tween to time 0 and cancels it, which leaves the menu closed. Every
    /// direct child is then shown or hidden.
    /// </summary>
    public void SetVisible(bool value)
    {
        if (!value)
        {
            _mainMenuControlTween.CurrentTween.UpdateTime(0.0f);
            _mainMenuControlTween.CurrentTween.CancelAll();
        }

        IsVisible = value;
        
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(value);
        }

        // The empty key adds no lock, and the final state still follows the locker and the
        // tutorial flags.
        SetInteractable(value, string.Empty);
    }

    /// <summary>
    /// True unlocks the key; false locks it only when the key isn't empty. The value is then
    /// ignored: the menu becomes interactive only if the locker no longer reports a lock.
    /// </summary>
    public void SetInteractable(bool value, string sKey)
    {
        if( value == true )
        {
            m_pMenuLock.Unlock(sKey);
        }
        else
        {
            if (string.IsNullOrEmpty(sKey) == false)
            {
                m_pMenuLock.Lock(sKey);
            }
        }

        if( m_pMenuLock.IsLocked() == true )
        {
            SetInteractable(false);
        }
        else
        {
            SetInteractable(true);
        }
    }

    /// <summary>
    /// A true value does nothing until both tutorial flags are set, while false always applies. The
    /// buttons and the tween are null-checked, but the overlay isn't, so it must be assigned.
    /// </summary>
    public void SetInteractable(bool value)
    {
        if (value)
        {
            if (!ApplicationContextProxy.UserProfile.Tutorials.ClaimedFirstBoosterPack
                || !ApplicationContextProxy.UserProfile.Tutorials.CompletedMenuTutorialFTUE)
            {
                return;
            }
        }

		if (_mainMenuButton != null)
		{
			_mainMenuButton.interactable = value;
		}
		if (_softCurrencyButton != null)
		{
			_softCurrencyButton.interactable = value;
		}

		if (_hardCurrencyButton != null)
		{
			_hardCurrencyButton.interactable = value;
		}

		if (_mainMenuControlTween != null) {
			_mainMenuControlTween.enabled = value;
		}

		_disableOverlay.gameObject.SetActive(!value);
    }

    public void SetMainMenuTweenInteractable(bool value)
    {
        if (_mainMenuControlTween!=null)
        {
            _mainMenuControlTween.enabled = value;
        }
    }

    public void CloseMainMenu()
    {
        if(IsMainMenuOpen())
        {            
            // CompleteTween(0) drives the drag tween to its closed end.
            _mainMenuControlTween.CompleteTween(0);
        }
    }

    public void OpenMainMenu()
    {
        // This also covers a menu that counts as open but stopped short of time 1, finishing it at
        // 1.
        if (!IsMainMenuOpen() || _mainMenuControlTween.CurrentTweenTime < 1)
        {
            _mainMenuControlTween.CompleteTween(1);
        }
    }

    /// <summary>
    /// The returned coroutine can be yielded on; calls made while a refresh is running get that
    /// same refresh back.
    /// </summary>
    public Coroutine UpdateNotifications()
    {
        if (_updateRoutine == null)
        {
            _updateRoutine = StartCoroutine(DoUpdateNotifications());
        }
        return _updateRoutine;
    }

    /// <summary>
    /// On the first step _updateRoutine is still null, because StartCoroutine hasn't returned yet,
    /// so the check passes. The refresh counts inbox, vault, deck and Helpshift notifications, then
    /// sets each badge.
    /// </summary>
    private IEnumerator DoUpdateNotifications()
    {
        if (_updateRoutine != null)
        {
            yield break;
        }

        IEnumerator<ServiceRequestStatus> request = ActivityLogService.GetActivityLog(Application.systemLanguage, 0);
        yield return StartCoroutine(request);
        ServiceRequestStatus status = request.Current;

        ActivityLog activityLog = (ActivityLog)status.Payload;

        int nbInbox = 0;
        foreach (Entity entity in activityLog.Entries)
        {
            ActivityLogMessageData messageData = entity.GetComponent<ActivityLogMessageData>();
            ActivityLogDailyEventExpiredData dailyEventExpiredData = entity.GetComponent<ActivityLogDailyEventExpiredData>();
            ActivityLogDailyEventV2ExpiredData dailyEventV2ExpiredData = entity.GetComponent<ActivityLogDailyEventV2ExpiredData>();

            // The comma-separated list of viewed message ids is read from PlayerPrefs once per
            // entry.
            string lastViewedMessages = PlayerPrefs.GetString("lastViewedMessages");
            string[] savedMessageArray;
            if (!string.IsNullOrEmpty(lastViewedMessages))
            {
                savedMessageArray = lastViewedMessages.Split(new char[] { ',' });
            }
            else
            {
                savedMessageArray = new string[0];
            }

            // && binds tighter than ||: a message counts only if it isn't an alert and its first
            // action isn't story mode, while either kind of expired daily event always counts as
            // new.
            if (messageData != null && messageData.Category != WidgetCategory.Alert && messageData.CallToAction1.Type != CallToActionType.GoToStoryMode
                || dailyEventExpiredData != null
                || dailyEventV2ExpiredData != null)
            {
                bool isNewMessage = true;

                if (messageData != null)
                {
                    // A message that fails CheckMessageBehaviour gets a permanent RemoveWidget_
                    // key, and from then on it never counts.
                    if (!PlayerPrefs.HasKey("RemoveWidget_" + messageData.Id) && !ActivityLogWidgetFactory.CheckMessageBehaviour(messageData))
                    {
                        PlayerPrefs.SetInt("RemoveWidget_" + messageData.Id, 1);
                    }
                    if (PlayerPrefs.HasKey("RemoveWidget_" + messageData.Id))
                    {
                        isNewMessage = false;
                    }
                    else
                    {
                        // A message that is claimed, or whose id is in the viewed list, is not
                        // new.
                        if (messageData.Claimed)
                        {
                            isNewMessage = false;
                        }

                        for (int i = 0; i < savedMessageArray.Length; i++)
                        {
                            if (messageData.Id == savedMessageArray[i])
                            {
                                isNewMessage = false;
                                break;
                            }
                        }
                    }
                }

                if (isNewMessage)
                {
                    nbInbox++;
                }
            }
        }


        _inboxNotification.SetActive(nbInbox > 0);
        _inboxNotification.GetComponentInChildren<TMPro.TextMeshProUGUI>(true).text = nbInbox.ToString();


        List<Entity> productCategories = ApplicationContextProxy.StaticDatabaseLocator.Get<ICategoryDatabase>().GetCategories();
        List<ClaimableRewardInfo> claimableRewards = ApplicationContextProxy.UserProfile.Collection.GetClaimableRewards();
        int totalClaimCount = 0;

        foreach (Entity categoryEntity in productCategories)
        {
            ProductCategory productCategory = new ProductCategory(categoryEntity);
            // Each category is built fresh, and the loop waits frames until its products are
            // loaded.
            while (!productCategory.ProductsLoaded)
            {
                yield return null;
            }

            bool isInDateRanges = true;
            // A category with no date list counts as inside its dates.
            if (productCategory.Dates != null
                && productCategory.Dates.Count > 0)
            {
                isInDateRanges = NetworkTime.IsInDateRangeList(productCategory.Dates);
            }

            foreach (PRIDEREN.Model.Product product in productCategory.GetProducts())
            {
                // The number of claimable rewards whose StaticId equals this product's id.
                int count = claimableRewards.Count(info => info.StaticId == product.Id);

                // Don't show this product in ActivityLog if the category or the product is disabled, or if
                // the category is outside of the valid periods (IE unavailable for purchase).
                bool unavailable = !(productCategory.Purchasable && isInDateRanges && product.Enabled);
                // An unavailable product is skipped only when it has no claimable rewards.
                if (unavailable && count == 0)
                {
                    continue;
                }

                PurchaseHistoryInfo purchaseHistory = ApplicationContextProxy.UserProfile.PurchaseHistory.Purchases.Find(history => history.Id == product.Id);
                long lastPurchaseTime = purchaseHistory != null ? purchaseHistory.LastPurchaseTime : -1;
                // Despite the names, both values are in 100 ns ticks. A last purchase at 1,000 ms
                // with a 60 s timer gives 10,000,000 + 600,000,000 = 610,000,000 ticks, which is
                // 61 s after the epoch.
                long totalServerMillis = NetworkTime.UtcTime().Subtract(new System.DateTime(1970, 1, 1)).Ticks;
                long timerMillis = lastPurchaseTime * TimeSpan.TicksPerMillisecond + product.Timer * TimeSpan.TicksPerSecond;
                // A product is free to claim when all three prices are zero and both the category
                // and the product are enabled for purchase.
                bool productClaimable = product.HardCurrencyPrice == 0
                                        && product.SoftCurrencyPrice == 0
                                        && product.EliteCurrencyPrice == 0
                                        && productCategory.Purchasable
                                        && product.Enabled;
                // The value -1, meaning never purchased, counts as timed out, so a free product is
                // claimable right away.
                bool productTimeout = lastPurchaseTime <= 0 || totalServerMillis > timerMillis;
                if (productClaimable && productTimeout)
                {
                    totalClaimCount++;
                }

                // Claimable rewards are added on top of any free-product claim.
                totalClaimCount += count;
            }
        }

        bool bHelpshiftEnabled = SingletonBehaviour<HelpshiftkManager>.Instance.IsHelpshiftEnabled();
        // Outside the editor, and only with Helpshift enabled, the refresh waits for the message
        // check; otherwise it reads the count as it stands.
        if (Application.isEditor == false && bHelpshiftEnabled == true)
        {
            // Wait for help shift manager to return the number of messages it needs
            yield return StartCoroutine(SingletonBehaviour<HelpshiftkManager>.Instance.CheckForMessages());
        }
        // now we can get the updated number of messages
        int updatedRequestsCount = SingletonBehaviour<HelpshiftkManager>.Instance.UpdatedRequests;

        _vaultNotification.SetActive(totalClaimCount > 0);
        _vaultNotification.GetComponentInChildren<TMPro.TextMeshProUGUI>(true).text = totalClaimCount.ToString();

        List<Deck> decks = ApplicationContextProxy.UserProfile.Collection.Decks;
        int deckNotifCount = decks.Count(d=>d.IsClaimable);
        _planeswalkerNotification.SetActive(deckNotifCount > 0);
        _planeswalkerNotification.GetComponentInChildren<TMPro.TextMeshProUGUI>(true).text = deckNotifCount.ToString();

        _zendeskNotification.SetActive(updatedRequestsCount > 0);
        _zendeskNotification.GetComponentInChildren<TMPro.TextMeshProUGUI>(true).text = updatedRequestsCount.ToString();

        // The main badge sums the inbox, vault and deck counts; the Helpshift count isn't
        // included.
        _mainNotification.SetActive(nbInbox + totalClaimCount + deckNotifCount > 0);

        // Clearing the field lets the next UpdateNotifications start a new refresh.
        _updateRoutine = null;
    }

    /// <summary>
    /// Exactly one of the two currency groups is shown.
    /// </summary>
    public void ShowCraftingCurrencies(bool show)
    {
        _regularCurrenciesGroup.SetActive(!show);
        _craftingCurrenciesGroup.SetActive(show);
    }

    private void OnApplicationPause(bool paused)
    {
        if (!paused)
        {
        }
    }

    public void CloseMenu()
    {
        // The menu is toggled only after the drag tween reports it is finished, so a tween still
        // running isn't interrupted.
        if(_mainMenuControlTween.IsFinished())
        {
            _mainMenuControlTween.ToggleTween();
        }
        
    }

}
