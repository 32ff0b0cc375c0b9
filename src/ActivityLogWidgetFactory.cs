/*
 * Builds the activity-log (inbox) widgets from entities and wires each message button to an
 * action. CreateWidget looks at which data components an entity carries and clones one of the
 * prefab templates for it. Message widgets get their button handlers from
 * CreateCallToActionCallback, which maps each call-to-action type to navigation events, purchases,
 * gift claims or message deletion. Gift claims and deletions talk to the backend through queued
 * service requests. Each coroutine polls its request every frame and refreshes the activity log
 * when it finishes. A static Instance and a static claiming flag are shared with callbacks that
 * can outlive the widget that created them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Lorrorio.Core;
using Lorrorio.Unity.BuildTools;
using Lorrorio.Helpshift;
using Lorrorio.Localization;
using PRIDEREN;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Service.Generic;
using PRIDEREN.Utilities;
using PRIDEREN.View;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using Object = UnityEngine.Object;

/// <summary>
/// Lives in the scene with its prefabs, sprites and dispatchers assigned in the inspector. Every
/// widget-building method clones one of those prefabs, so an unassigned field only fails when the
/// matching widget type is first built.
/// </summary>
public class ActivityLogWidgetFactory : MonoBehaviour {

    /// <summary>
    /// Prefab templates cloned with Instantiate and cast to RectTransform. A template whose root is
    /// not a RectTransform yields a null widget, and the GetComponent call that follows would then
    /// fail.
    /// </summary>
    [SerializeField] public Transform _dailyReward;
    [SerializeField] public Transform _expiredEvent;
    [SerializeField] public Transform _expiredEventV2;

	[SerializeField] public Transform _playContainer;
    [SerializeField] public Transform _promoContainer;
    [SerializeField] public Transform _inboxMessage;

    /// <summary>
    /// The win and lost result prefabs are chosen by CreateSingleResultWidget according to
    /// ActivityLogResultData.Win.
    /// </summary>
    [SerializeField] public Transform _resultSingeWin;
    [SerializeField] public Transform _resultSingeLost;
    [SerializeField] public Transform _resultMultiple;

    // Icons
    [SerializeField] public Sprite _iconAchievement;
    /// <summary>
    /// Sprites returned by GetWidgetIcon for each WidgetCategory; several of them are not
    /// referenced in its switch.
    /// </summary>
    [SerializeField] public Sprite _iconAlert;
    [SerializeField] public Sprite _iconDailyChallenge;
    [SerializeField] public Sprite _iconDailyReward;
    [SerializeField] public Sprite _iconEvent;
    [SerializeField] public Sprite _iconFight;
    [SerializeField] public Sprite _iconFriend;
    [SerializeField] public Sprite _iconGift;
    [SerializeField] public Sprite _iconMessage;

    [SerializeField] public Sprite _iconPack;
    [SerializeField] public Sprite _iconPromo;
    [SerializeField] public Sprite _iconStats;
    [SerializeField] public Sprite _iconStory;
    [SerializeField] public Sprite _iconUnlock;
    [SerializeField] public Sprite _iconAlliance;

    /// <summary>
    /// Dispatcher used for direct navigation by the buy-product branch, event joining, event
    /// selection and the rules popup.
    /// </summary>
    [SerializeField] MainMenuEventDispatcher _mainMenuDispatcher;

	[Header("Salvage")]
	[SerializeField] RewardEventDispatcher m_pEventRewardDispatcher;
	[SerializeField] UGUIConvertDuplicatesView m_pConvertDuplicatesView;

    bool _isBusy;

    /// <summary>
    /// Static handle set in Awake and cleared in OnDestroy; the GoToEvent callback checks it before
    /// searching joined events.
    /// </summary>
    public static ActivityLogWidgetFactory Instance;

	/// <summary>
	/// Static guard shared by all claims so only one gift claim runs at a time; set and cleared
	/// inside ClaimGift.
	/// </summary>
	public static bool m_bIsClaiming = false;

    /// <summary>
    /// If several factories awaken, the last one to run Awake owns Instance.
    /// </summary>
    void Awake() {
        Instance = this;
    }

    /// <summary>
    /// Clearing here makes callbacks created earlier fall back to the events menu instead of using
    /// a destroyed factory.
    /// </summary>
    void OnDestroy() {
        Instance = null;
    }

    /// <summary>
    /// Categories with no case here, and categories whose sprite was left unassigned, both return
    /// null and log a warning instead of throwing.
    /// </summary>
    public Sprite GetWidgetIcon(WidgetCategory category) {
        Sprite ret = null;
        switch (category) {
            case WidgetCategory.Achievement:
                ret = _iconAchievement;
                break;
            case WidgetCategory.Event:
                ret = _iconEvent;
                break;
            case WidgetCategory.Fight:
                ret = _iconFight;
                break;
            case WidgetCategory.Friend:
                ret = _iconFriend;
                break;
            case WidgetCategory.Gift:
                ret = _iconGift;
                break;
            case WidgetCategory.Message:
                ret = _iconMessage;
                break;
            case WidgetCategory.Stats:
                ret = _iconStats;
                break;
            case WidgetCategory.Story:
                ret = _iconStory;
                break;
            case WidgetCategory.Unlock:
                ret = _iconUnlock;
                break;
            case WidgetCategory.Alliance:
                ret = _iconAlliance;
                break;
            case WidgetCategory.Promo:
                ret = _iconPromo;
                break;
            case WidgetCategory.CustomPack:
                ret = _iconPack;
                break;
        }
        if (ret == null) {
            Debug.LogWarning("No icon found for : " + category);
        }
        return ret;
    }

    /// <summary>
    /// Returns null when data is null. Otherwise it returns a multicast delegate whose first part
    /// logs the inbox click and whose later part performs the action for data.Type. A type with no
    /// case gets only the tracking part. The context and account service are looked up once here
    /// and captured, so every later click uses these same instances.
    /// </summary>
    public UnityAction CreateCallToActionCallback(CallToActionData data, string messageId = "", string giftId = "", Button originButton = null, ReferralType referralType = ReferralType.None) {
        UnityAction callback = null;
        if (data != null) {
            ActivityLogContext context = FindObjectOfType<ActivityLogContext>();
            var AccountService = ApplicationContextProxy.ServiceLocator.Get<IAccountService>();

            // Combined first with +=, so the click is always tracked before the navigation or
            // request added below runs.
            callback = () => { SingletonBehaviour<MixpanelManager>.Instance.TrackInboxClick(messageId, data.Type.ToString()); };
            switch (data.Type) {
                case CallToActionType.GoToStoryMode:
                case CallToActionType.InboxGoToStoryMode:
                    callback += () => {
                        // ParameterObject must be set before TriggerEvent so the story-mode state
                        // can read the encounter shortcut built from the argument.
                        context.ActivityLogDispatcher.ParameterObject = PRIDEREN.Utilities.GameUtility.GetEncounterShortcut(data.Argument);
                        context.ActivityLogDispatcher.TriggerEvent(ActivityLogEvents.StoryMode);
                    };
                    break;
                case CallToActionType.GoToEvent:
                    callback += () => {
                        // Matches data.Argument against each joined event's EntityStaticId. With
                        // no match, or with no live Instance, it opens the general events menu
                        // instead of continuing an event.
                        GameEvent joinedEvent = null;
                        if (Instance != null) {
                            foreach (var evt in ApplicationContextProxy.UserProfile.JoinedEvents) {
                                if (evt.EntityStaticId == data.Argument) {
                                    joinedEvent = evt;
                                    break;
                                }
                            }
                        }
                        if (joinedEvent != null) {
                            Instance.ContinueEvent(joinedEvent);
                        }
                        else {
                            ApplicationContextProxy.MainMenuEventDispatcher.TriggerEvent(MainMenuEvents.Events);
                        }
                    };
                    break;
                case CallToActionType.GoToStoreFeatured:
                    callback += () => {
                        context.ActivityLogDispatcher.TriggerEvent(ActivityLogEvents.UpgradeVaultFeatured);
                    };
                    break;
                case CallToActionType.GoToVaultBooster:
                    callback += () => {
                        context.ActivityLogDispatcher.TriggerEvent(ActivityLogEvents.UpgradeVaultBooster);
                    };
                    break;
                case CallToActionType.GoToVaultPlaneswalker:
                    callback += () => {
                        context.ActivityLogDispatcher.TriggerEvent(ActivityLogEvents.UpgradeVaultPlaneswalker);
                    };
                    break;
                case CallToActionType.GoToInventory:
                    callback += () => {
                        // Parameter is set before the trigger so deck edit opens straight on the
                        // collection view.
                        context.MainMenuEventDispatcher.Parameter = new DeckEditStateParameters { ViewCollection = true };
                        context.MainMenuEventDispatcher.TriggerEvent(MainMenuEvents.DeckEdit);
                    };
                    break;
                case CallToActionType.GoToSettings:
                    callback += () => {
                        context.MainMenuEventDispatcher.TriggerEvent(MainMenuEvents.Settings);
                    };
                    break;
                case CallToActionType.GoToDeckBuilding:
                    callback += () => {
                        context.ActivityLogDispatcher.TriggerEvent(ActivityLogEvents.DeckBuilding);
                    };
                    break;
                case CallToActionType.GoToIAPStore:
                    callback += () => {
                        context.MainMenuEventDispatcher.TriggerEvent(MainMenuEvents.HardCurrencyStore);
                    };
                    break;
                case CallToActionType.OpenExternalLink:
                    callback += () => {
                        Application.OpenURL(data.Argument);
                    };
                    break;
				// Each click appends giftId to data.Rewards on the shared data object, so a second
				// click adds it again. The claim coroutine runs on CoroutineHelper rather than on
				// this component.
				case CallToActionType.CollectReward:
					callback += () => {
						if (data.Rewards == null) 
						{
							data.Rewards = new List<string>();
						}
						data.Rewards.Add(giftId);
						CoroutineHelper.Instance.StartCoroutine(ClaimGift(data, messageId, referralType));
                    };
                    break;
                case CallToActionType.BuyProduct:
                    callback += () => {
                        // Each of the three balances must cover its cost. Example: soft 500, hard
                        // 20, elite 0 against a cost of soft 0, hard 50 fails the hard check, so
                        // the hard-currency store opens. A shortfall only in soft or elite
                        // currency opens the out-of-currency screen instead.
                        Entity product = ApplicationContextProxy.StaticDatabaseLocator.Get<IProductDatabase>().GetProduct(data.Argument);
                        ProductCurrencyCostData cost = product.GetComponent<ProductCurrencyCostData>();
                        var storeProduct = new Product(ApplicationContextProxy.StaticDatabaseLocator.Get<IIAPDatabase>(),ApplicationContextProxy.StaticDatabaseLocator.Get<IBoxDatabase>(), ApplicationContextProxy.StaticDatabaseLocator.Get<IBoosterDatabase>(), product);
                        if (ApplicationContextProxy.UserProfile.Currency.Soft >= cost.SoftCurrency
                            && ApplicationContextProxy.UserProfile.Currency.Hard >= cost.HardCurrency
                            && ApplicationContextProxy.UserProfile.Currency.Elite >= cost.EliteCurrency) {

                            if (originButton != null) {
                                // The originating button is disabled for the purchase, and nothing
                                // in this branch re-enables it.
                                originButton.interactable = false;
                            }
                            // Special packs go through the showcase popup and refresh only when
                            // its purchase callback fires. Other products start the
                            // post-transaction refresh straight away.
                            if (storeProduct.IsSpecialPack) {
                                var parameters = new ShowcasePoupParameters {
                                    Product = storeProduct,
                                    OnPurchaseCallback = (productId) => {
                                        CoroutineHelper.Instance.StartCoroutine(RefreshAfterTransaction(storeProduct));
                                    }
                                };
                                (ApplicationContextProxy.ApplicationEventDispatcher).ParameterObject = parameters;
                                ApplicationContextProxy.ApplicationEventDispatcher.TriggerEvent(ApplicationEvents.ShowProductShowcase);
                            }
                            else {
                                CoroutineHelper.Instance.StartCoroutine(RefreshAfterTransaction(storeProduct));
                            }
                        }
                        else if (ApplicationContextProxy.UserProfile.Currency.Hard < cost.HardCurrency) {
                            SingletonBehaviour<MixpanelManager>.Instance.OpenStoreMethod = MixpanelManager.StoreMethod.OutOfCoins;
                            _mainMenuDispatcher.TriggerEvent(MainMenuEvents.HardCurrencyStore);
                        }
                        else {
                            _mainMenuDispatcher.TriggerEvent(MainMenuEvents.OutOfCurrency);
                        }
                    };
                    break;
                case CallToActionType.GoToStoryModeBFZ:
                    callback += () => {
                        // Fixed series number and an empty plane are stored on the account before
                        // the story-mode event, so the story screen opens at that series.
                        AccountService.SetCurrentSeries(10);
                        AccountService.SetCurrentPlane(string.Empty);
                        context.ActivityLogDispatcher.TriggerEvent(ActivityLogEvents.StoryMode);
                    };
                    break;
                case CallToActionType.GoToStoryModeHeroic:
                    callback += () => {
                        AccountService.SetCurrentSeries(3);
                        AccountService.SetCurrentPlane(string.Empty);
                        context.ActivityLogDispatcher.TriggerEvent(ActivityLogEvents.StoryMode);
                    };
                    break;
                case CallToActionType.GoToColorMasteryInfoPopup:
                    // PlayerPrefs.GetInt returns 0 for a missing key, so a first run counts as not
                    // shown. The popup is opened once, while the callback is being built, unless a
                    // tutorial is pending, and the flag is saved so later builds skip it. Clicking
                    // the button reopens it every time.
                    bool hasShownColorMasteryPopup = (PlayerPrefs.GetInt("ColorMasteryInfoPopupAlreadyShown") == 0) ? false : true;
                    bool willShowTutorial = WillShowTutorial();
                    if (!hasShownColorMasteryPopup && !willShowTutorial) {
                        context.ActivityLogDispatcher.TriggerEvent(ActivityLogEvents.ColorMasteryInfoPopup);
                        PlayerPrefs.SetInt("ColorMasteryInfoPopupAlreadyShown", 1);
                    }

                    callback += () => {
                        context.ActivityLogDispatcher.TriggerEvent(ActivityLogEvents.ColorMasteryInfoPopup);
                    };
                    break;
                case CallToActionType.GoToColorMasteryPlatinumInfoPopup:
                    // Same one-time auto-show rule as the color mastery popup, kept under its own
                    // PlayerPrefs key.
                    bool hasShownColorMasteryPlatinumPopup = (PlayerPrefs.GetInt("ColorMasteryPlatinumInfoPopupAlreadyShown") == 0) ? false : true;
                    bool willShowTutorialPlatinum = WillShowTutorial();
                    if (!hasShownColorMasteryPlatinumPopup && !willShowTutorialPlatinum) {
                        context.ActivityLogDispatcher.TriggerEvent(ActivityLogEvents.ColorMasteryPlatinumInfoPopup);
                        PlayerPrefs.SetInt("ColorMasteryPlatinumInfoPopupAlreadyShown", 1);
                    }

                    callback += () => {
                        context.ActivityLogDispatcher.TriggerEvent(ActivityLogEvents.ColorMasteryPlatinumInfoPopup);
                    };
                    break;
                case CallToActionType.GoToTrainingSOI:
                    callback += () => {
                        // Story mode is opened with a fixed series and the training plane constant
                        // stored on the account first.
                        AccountService.SetCurrentSeries(25);
                        AccountService.SetCurrentPlane(Constants.kTrainingSOIPlaneId);
                        context.ActivityLogDispatcher.TriggerEvent(ActivityLogEvents.StoryMode);
                    };
                    break;
                case CallToActionType.Dismiss:
                    callback += () => {
                        // Unlike the claim path, this coroutine runs on this component, so
                        // destroying the factory stops it.
                        StartCoroutine(DeleteMessage(messageId));
                    };
                    break;
                case CallToActionType.UpdateApp:
                    callback += () => {
                        Application.OpenURL(BuildInfo.StoreUrl);
                    };
                    break;
                case CallToActionType.OpenZendesk:
                    callback += () => {
                        // The help center only opens outside the editor when the help manager
                        // reports it enabled. The activity-log refresh below runs in every case.
                        var helpshiftManager = SingletonBehaviour<HelpshiftkManager>.Instance;
                        var enabled = helpshiftManager.IsHelpshiftEnabled();
                        if (!Application.isEditor && enabled) {
                            helpshiftManager.OpenHelpCenter();
                        }

                        CoroutineHelper.Instance.StartCoroutine(context.ActivityLogController.RefreshActivityLog());
                    };
                    break;
                case CallToActionType.GoToSocial:
                    callback += () => {
                        context.MainMenuEventDispatcher.TriggerEvent(MainMenuEvents.Social);
                    };
                    break;
                case CallToActionType.ShowFacebookLoginPopup:
                    callback += () => {
                        context.MainMenuEventDispatcher.TriggerEvent(MainMenuEvents.ShowFacebookLoginPopup);
                    };
                    break;
                case CallToActionType.GoToSubscriptionsStore:
                    callback += () => {
                        context.MainMenuEventDispatcher.TriggerEvent(MainMenuEvents.UpgradeVaultMember);
                    };
                    break;
                case CallToActionType.OpenHelpCenterSingleFaq:
                    callback += () => {
                        if (data != null) { 
                            Debug.Log("OpenHelpCenterSingleFaq: " + data.Argument);
                        }
                        else
                        {
                            Debug.Log("OpenHelpCenterSingleFaq: sem data");
                        }
                        HelpshiftBridge.OpenHelpCenterSingleFaq(data.Argument);
                    };
                    break;
            }
        }
        return callback;
    }



    /// <summary>
    /// Queues the delete request and polls it every frame until it completes. On success the
    /// activity log is refreshed; on failure nothing more happens.
    /// </summary>
    IEnumerator DeleteMessage(string messageId)
    {
        var factory = ServiceRequestFactory.CreateFactory(() => ProfileService.DeleteMessage(messageId));
        var backendService = ApplicationContextProxy.BackendServiceRequestRepo;

        // AllowCancelOnError is set on the request settings so a failed delete can be cancelled.
        var requestId = backendService.QueueBackendServiceRequest(" ", factory, new BackendServiceRequestSettings(true) {AllowCancelOnError = true});
        while (!backendService.IsBackendServiceRequestCompleted(requestId))
        {
            yield return null;
        }

        if (backendService.IsBackendServiceRequestSuccessful(requestId))
        {
            var controller = FindObjectOfType<ActivityLogController>();
            if (controller != null)
            {
                StartCoroutine(controller.RefreshActivityLog());
            }
        }
    }

    /// <summary>
    /// True when the user owns duplicates and has not finished the duplicate-cards tutorial, or has
    /// not finished the menu tutorial. Example: menu tutorial done, duplicates present, duplicate
    /// tutorial not done gives true.
    /// </summary>
    bool WillShowTutorial() {
        bool willShowestDuplicatesTutorial = GameUtility.UserHasDuplicate()
            && ApplicationContextProxy.UserProfile.Tutorials.CompletedDuplicateCardsFTUE == false;
        return willShowestDuplicatesTutorial || !ApplicationContextProxy.UserProfile.Tutorials.CompletedMenuTutorialFTUE;
    }

    /// <summary>
    /// Returns the shared utility coroutine so callers can start it on CoroutineHelper.
    /// </summary>
    IEnumerator RefreshAfterTransaction(Product pProduct) {
        return GameUtility.RefreshAfterTransaction(pProduct);
    }

	/// <summary>
	/// Claims the gift on the backend, builds the reward list shown by RewardController and raises
	/// OnClaimReward. It then refreshes the log and reopens the inbox once the activity-log state
	/// is active again.
	/// </summary>
	private static IEnumerator ClaimGift(CallToActionData data, string messageId, ReferralType referralType = ReferralType.None) {

		// A second claim started while one is in flight ends at once and is dropped, not queued.
		if (m_bIsClaiming) {
			yield break;
		}

		m_bIsClaiming = true;
		var backendServiceRequestRepo = ApplicationContextProxy.BackendServiceRequestRepo;
        // The enumerator is kept so its Current status, and later its payload, can be read after
        // the queued request has stepped through it.
        IEnumerator<IServiceRequestStatus> request = ProfileService.ClaimGiftReward(messageId);
        var factory = ServiceRequestFactory.CreateFactory(() => request);
         
        // ShowWaitingPopup is set so the user sees a waiting popup for the duration of the claim.
        int iRequestId = backendServiceRequestRepo.QueueBackendServiceRequest(Localization.GetString("Service_Profile_Retrieve"), factory, new BackendServiceRequestSettings(true) { AllowCancelOnError = true, ShowWaitingPopup = true });
        while (!backendServiceRequestRepo.IsBackendServiceRequestCompleted(iRequestId)) {
            yield return null;
        }

        // Only success is handled. Any other final state skips straight to clearing the claiming
        // flag.
        if (request.Current.State == ServiceRequestStatusState.Success) {

            if (ApplicationContextProxy.UserProfile.LogDebug) {
                Debug.Log("ClaimGift success");
            }

            var rewardsDataBase = ApplicationContextProxy.StaticDatabaseLocator.Get<IRewardsDatabase>();
            var rewards = new List<RewardData>();
            bool containsBoxes = false;
            // Each reward static id in data.Rewards is expanded into its reward entries. Box
            // products are not shown directly; they only set containsBoxes so their contents can
            // be read from the server reply.
            foreach (var rewardStaticId in data.Rewards) {
                Entity rewardEntity = rewardsDataBase.GetReward(rewardStaticId);
                RewardsData rewardsData = rewardEntity.GetComponent<RewardsData>();
                foreach (var rewardData in rewardsData.Rewards) {
                    if (rewardData.RewardType != RewardType.BoxProduct) {
                        rewards.Add(rewardData);
                    }
                    else {
                        containsBoxes = true;
                    }
                }
            }

            if (containsBoxes) {
                // The cards the server returned are each added as a UniqueCard reward with amount
                // 1. Example: three cards in the inventory give three separate entries.
                GiftResponse response = ((ServiceRequestStatus<GiftResponse>)request.Current).Payload;
                InfoItems items = NetworkSerializationUtilities.ConvertServerItemsToInfoItems(response.Inventory);
                foreach (var card in items.Cards) {
                    var staticId = card.StaticId;
                    RewardData rewardData = new RewardData();
                    rewardData.Id = card.Id;
                    rewardData.Amount = 1;
                    rewardData.ProductId = staticId;
                    rewardData.RewardType = RewardType.UniqueCard;
                    rewards.Add(rewardData);
                }
            }

            // The previous reward list is replaced, not appended to, so only this claim's rewards
            // are shown.
            RewardController.CurrentRewards.Clear();
            RewardController.CurrentRewards.AddRange(rewards);

            // A referral claim is tagged as a social reward and also tracked as a completed
            // invitation; any other claim is tagged as a gift.
            if (referralType == ReferralType.None) {
                SingletonBehaviour<MixpanelManager>.Instance.RewardSource = "Gift";
            }
            else {
                SingletonBehaviour<MixpanelManager>.Instance.RewardSource = "Social";
                SingletonBehaviour<MixpanelManager>.Instance.TrackSocialCompleteInvitation(referralType);
            }

            var context = FindObjectOfType<ApplicationContext>();
            context.ApplicationDispatcher.TriggerEvent(ApplicationEvents.OnClaimReward);

            ActivityLogController controller = FindObjectOfType<ActivityLogController>();
            if (controller != null) {
                CoroutineHelper.Instance.StartCoroutine(controller.RefreshActivityLog());
            }
            // The loop waits at least one frame, then keeps waiting until the presentation's
            // current state is named ActivityLogState. The claiming flag stays set for that whole
            // wait.
            do {
                yield return null;
            }
            while (context.PresentationHostComponent.Presentation.GetCurrentState().Name != "ActivityLogState");

            if (controller != null) {
                // Opens the inbox only once the activity-log state is current again.
                controller.ShowInbox();
            }
        }

		m_bIsClaiming = false;
    }

    /// <summary>
    /// Stores the event id on the main menu context before the trigger so the event widgets screen
    /// opens on that event.
    /// </summary>
    public void GoToEvent(GameEvent gameEvent) {
        var context = FindObjectOfType<MainMenuContext>();
        context.SelectedEventId = gameEvent.Id;
        _mainMenuDispatcher.TriggerEvent(MainMenuEvents.EventWidgets);
    }

    public void ContinueEvent(GameEvent gameEvent) {
        MainMenuContext context = FindObjectOfType<MainMenuContext>();
        context.SelectedEventId = gameEvent.Id;
        _mainMenuDispatcher.TriggerEvent(MainMenuEvents.EventWidgets);
    }

    public void JoinEvent(GameEvent gameEvent) {
        StartCoroutine(DoJoinEvent(gameEvent));
    }

    /// <summary>
    /// Pay-to-join events are checked against the balance for their CostCurrency string. A cost
    /// currency other than the three listed strings skips the check. Example: cost 100 in
    /// hardCurrency with 80 hard opens the store and stops. Nothing is deducted here; the join is
    /// handed to the JoinFromEventWidgets handler.
    /// </summary>
    public IEnumerator DoJoinEvent(GameEvent gameEvent) {
        if (gameEvent.PayToJoin) {
            switch (gameEvent.CostCurrency) {
                case "softCurrency":
                    if (ApplicationContextProxy.UserProfile.Currency.Soft < gameEvent.Cost) {
                        _mainMenuDispatcher.TriggerEvent(MainMenuEvents.OutOfCurrency);
                        yield break;
                    }
                    break;
                case "hardCurrency":
                    if (ApplicationContextProxy.UserProfile.Currency.Hard < gameEvent.Cost) {
                        SingletonBehaviour<MixpanelManager>.Instance.OpenStoreMethod = MixpanelManager.StoreMethod.OutOfCoins;
                        _mainMenuDispatcher.TriggerEvent(MainMenuEvents.HardCurrencyStore);
                        yield break;
                    }
                    break;
                case "eliteCurrency":
                    if (ApplicationContextProxy.UserProfile.Currency.Elite < gameEvent.Cost) {
                        _mainMenuDispatcher.TriggerEvent(MainMenuEvents.OutOfCurrency);
                        yield break;
                    }
                    break;
            }
        }

        var context = FindObjectOfType<MainMenuContext>();
        context.SelectedEventId = gameEvent.Id;
        _mainMenuDispatcher.TriggerEvent(MainMenuEvents.JoinFromEventWidgets);
    }

    /// <summary>
    /// Decides whether a non-story message may be shown. The Facebook-login kind is hidden once the
    /// profile has Facebook linked, the referral kind only while rewarded invites remain, and every
    /// other kind is shown.
    /// </summary>
    public static bool CheckMessageBehaviour(ActivityLogMessageData messageData) {
        switch (messageData.OnBoardingBehaviorType) {
            case OnBoardingBehaviorType.None:
                return true;
                
            case OnBoardingBehaviorType.FacebookLoggin:
                return !ApplicationContextProxy.UserProfile.HasFacebook;
                
            case OnBoardingBehaviorType.ReferralInvite:
                return ApplicationContextProxy.UserProfile.HasRewardedInviteLeft();

            default: return true;
        }
    }

    /// <summary>
    /// Returns at most one widget per entity. It checks, in order, events to join or messages, an
    /// expired event, an expired V2 event, a daily reward, then custom pack promos. Null is
    /// returned with a warning when none of them applies.
    /// </summary>
    public RectTransform CreateWidget(Entity entity) {
        RectTransform widget = null;

        ActivityLogDailyRewardData report = entity.GetComponent<ActivityLogDailyRewardData>();
        ActivityLogDailyEventExpiredData expiredEvent = entity.GetComponent<ActivityLogDailyEventExpiredData>();
        ActivityLogDailyEventV2ExpiredData expiredEventV2 = entity.GetComponent<ActivityLogDailyEventV2ExpiredData>();

        List<ActivityLogDailyEventToJoinData> eventToJoin = entity.GetComponents<ActivityLogDailyEventToJoinData>();
        List<ActivityLogMessageData> messages = entity.GetComponents<ActivityLogMessageData>();

        if (eventToJoin.Count > 0 || messages.Count > 0) {
            ActivityLogWidgetPlayMultipleView playWidget = null;
            int playMultipleViewCount = 0;

            // Crea o widget Play Multiple e Adiciona os Eventos Daily Events
            if(eventToJoin.Count > 0) {
                // The play container is created lazily on the first item, and every event to join
                // is added to that same container.
                for(int index = 0; index < eventToJoin.Count; index++) {
                    if(playWidget == null) {
                        widget = Instantiate(_playContainer) as RectTransform;
                        playWidget = widget.GetComponent<ActivityLogWidgetPlayMultipleView>();
                    }
                    playWidget.AddEventToJoin(eventToJoin[index]);
                    playMultipleViewCount++;
                }
            }

            // Find message for play
            if (messages.Count > 0) {
                for(int messageIndex = 0; messageIndex < messages.Count; messageIndex++) {
                    //Separando os tutorials de Story do resto
                    ActivityLogMessageData currentMessage = messages[messageIndex];
                    // Story-mode messages join the same play container as the events.
                    if (currentMessage.CallToAction1.Type == CallToActionType.GoToStoryMode) {
                        if (playWidget == null) {
                            widget = Instantiate(_playContainer) as RectTransform;
                            playWidget = widget.GetComponent<ActivityLogWidgetPlayMultipleView>();
                        }
                        playWidget.AddMessage (currentMessage);
                        playMultipleViewCount++;
                    }
                    else {
                        // The first message without a story-mode action ends the method here. It
                        // returns a message widget only if the message is unclaimed, not dismissed
                        // through RemoveMessage's PlayerPrefs key, and allowed by
                        // CheckMessageBehaviour. Otherwise it returns whatever widget was already
                        // built.
                        ActivityLogMessageData messageData = currentMessage;
                        var claimed = messageData.Claimed;
                        var removeWidget = PlayerPrefs.HasKey ("RemoveWidget_" + messageData.Id);
                        var canShow = CheckMessageBehaviour(messageData);
                        if (!claimed && !removeWidget && canShow) {
                            widget = CreateSingleMessageWidget (messageData);
                            ActivityLogWidgetMessageGeneric mssgWidget = widget.GetComponent<ActivityLogWidgetMessageGeneric>();
                            mssgWidget.SetEntity (entity);
                        }
                        return widget;
                    }
                }
            }

            // Count and entity are set only after all items have been added, so the count shown
            // covers every item.
            if (playWidget != null) {
                playWidget.RefreshCount();
                playWidget.SetEntity(entity);
            }
        }
        else if (expiredEvent != null) {
            widget = Instantiate(_expiredEvent) as RectTransform;
            AcitvityLogWidgetExpiredEvent eventWidget = widget.GetComponent<AcitvityLogWidgetExpiredEvent>();
            eventWidget.SetEntity(entity);
            // Formats the player's leaderboard rank into the localized rank string.
            eventWidget.Rank.text = string.Format(Localization.GetString("Play_Story_QuickBattle_Rank"), expiredEvent.LeaderboardRank);

            // The expired event is found by id among the joined events. Without leaderboard data
            // the title and background are left as in the prefab.
            GameEvent gameEvent = ApplicationContextProxy.UserProfile.JoinedEvents.Find(e => e.Id == expiredEvent.EventId);
            LeaderboardData leaderboardData = gameEvent.LeaderboardData;
            if (leaderboardData != null) {
                var backgroundStaticId = leaderboardData.Background;
                eventWidget.Title.text = string.Format(Localization.GetString("QuickBattle_Leaderboard_Expired"), Localization.GetString(leaderboardData.Title));
                ArtManager.RequestRawImageSprite(backgroundStaticId, eventWidget.Background, Constants.kBackgroundSubPath + backgroundStaticId);
            }
        }
        else if (expiredEventV2 != null) {
            widget = Instantiate(_expiredEventV2) as RectTransform;
            AcitvityLogWidgetExpiredEventV2 eventWidget = widget.GetComponent<AcitvityLogWidgetExpiredEventV2>();
            eventWidget.SetEntity(entity);            
            
            GameEvent gameEvent = ApplicationContextProxy.UserProfile.JoinedEvents.Find(e => e.Id == expiredEventV2.EventId);
            // Duel-deck events hide the player icon. Other events show the rank when they have
            // competition objectives and the score otherwise.
            if(gameEvent.DisplayData.Type == GameEventDisplayType.DuelDecks) {
                if (eventWidget.PlayerIcon != null) {
                    eventWidget.PlayerIcon.SetActive(false);
                }
            }
            else {
                if (eventWidget.PlayerIcon != null) {
                    eventWidget.PlayerIcon.SetActive(true);
                }
                if (gameEvent.GetCompetitionObjectives(false).Count > 0) {
                    eventWidget.Player.text = string.Format(Localization.GetString("Event_Reward_Rank"), gameEvent.Rank);
                    eventWidget.PlayerTitle.text = Localization.GetString("Event_PlayerRank");
                }
                else {
                    eventWidget.Player.text = string.Format(Localization.GetString("Event_Reward_Score"), gameEvent.Score);
                    eventWidget.PlayerTitle.text = Localization.GetString("Event_PlayerScore");
                }
            }
            
            var hasGuildCompetition = gameEvent.GetGuildCompetitionObjectives(false).Count > 0;
            var hasGuildProgression = gameEvent.GetGuildProgressionObjectives(false).Count > 0;
            // The coalition line appears only for a player in a guild when the event has guild
            // objectives. Guild competition takes precedence over guild progression, so rank is
            // shown over score.
            var showCoalition = ApplicationContextProxy.UserProfile.PlayerGuild != null && (hasGuildCompetition || hasGuildProgression);
            eventWidget.Coalition.gameObject.SetActive(showCoalition);
            if (showCoalition) {
                if (hasGuildCompetition) {
                    eventWidget.Coalition.text = string.Format(Localization.GetString("Event_Reward_Rank"), gameEvent.GuildRank);
                    eventWidget.CoalitionTitle.text = Localization.GetString("Event_CoalitionRank");
                }
                else {
                    eventWidget.Coalition.text = string.Format(Localization.GetString("Event_Reward_Score"), gameEvent.GuildScore);
                    eventWidget.CoalitionTitle.text = Localization.GetString("Event_CoalitionScore");
                }
            }

            ArtManager.RequestRawImageSprite(gameEvent.BackgroundSmall, eventWidget.Background, Constants.kBackgroundSubPath + gameEvent.BackgroundSmall);
            // The localized event name is used as a format string, with the localized "is over"
            // text substituted for its first placeholder.
            eventWidget.Title.text = string.Format(Localization.GetString(gameEvent.Name), Localization.GetString("Expired_Event_V2_Is_Over"));
        }
        else if (report != null) {
            widget = Instantiate(_dailyReward) as RectTransform;
            ActivityLogWidgetDailyReward reportWidget = widget.GetComponent<ActivityLogWidgetDailyReward>();
            reportWidget.SetEntity(entity);
        }
        else {
            // Fallback branch: each custom pack record is added to one promo container, and
            // hasMultiplePacks tells each pack whether it shares the container.
            var productDB = ApplicationContextProxy.StaticDatabaseLocator.Get<IProductDatabase>();
            // Custom Promos
            var customPromoList = entity.GetComponents<ActivityLogCustomPackData>();
            if (customPromoList.Count > 0) {
                widget = Instantiate(_promoContainer) as RectTransform;
                var packPromoWidget = widget.GetComponent<ActivityLogWidgetMultiplePromotionView>();

                int packCount = 0;
                var hasMultiplePacks = customPromoList.Count > 1;
                foreach (var messageData in customPromoList) {
                    var productId = messageData.ProductId;
                    var productDetails = productDB.GetProduct(productId).GetComponent<ProductStoreData>();
                    var isCreated = packPromoWidget.AddPack(messageData, productDetails, hasMultiplePacks); 
                    if (isCreated) {
                        packCount++;
                    }
                }
                packPromoWidget.RefreshCount();
                packPromoWidget.SetEntity(entity);
            }
        }
        // Reached when no branch built a widget, for example an entity whose only message was
        // filtered out.
        if (widget == null) {
            Debug.LogWarning("Could not find appropriate widget for entity : " + entity.Id);
        }

        return widget;
    }

    /// <summary>
    /// The PlayerPrefs key written here is the one CreateWidget checks. Refreshing the log rebuilds
    /// the widgets, so the message disappears and stays hidden across sessions.
    /// </summary>
    void RemoveMessage(ActivityLogMessageData message) {
        PlayerPrefs.SetInt ("RemoveWidget_" + message.Id, 1);
        ActivityLogController controller = FindObjectOfType<ActivityLogController>();
        if (controller != null) {
            CoroutineHelper.Instance.StartCoroutine(controller.RefreshActivityLog());
        }
    }

    /// <summary>
    /// Builds a generic inbox widget: texts, optional countdown, two call-to-action buttons, a
    /// remove button and an optional solid background.
    /// </summary>
    RectTransform CreateSingleMessageWidget(ActivityLogMessageData message) {
        RectTransform widget = null;
        
        widget = Instantiate(_inboxMessage) as RectTransform;
        ActivityLogWidgetMessageGeneric messageWidget = widget.GetComponent<ActivityLogWidgetMessageGeneric>();
        messageWidget.SetData(message);
        // With both message and title empty the text area is hidden and no localization is
        // attempted.
        if (string.IsNullOrEmpty(message.Message) && string.IsNullOrEmpty(message.Title)) {
            messageWidget.DeactivateTextArea();
        }
        else {
            var messageLocalized = Localization.GetString (message.Message);
            var titleLocalized = Localization.GetString (message.Title);

            // Se a string não foi localizada e tem uma "{" será formatada aqui
            var titleFormatted = titleLocalized.Contains("{") && titleLocalized.Contains("}") && message.TitleLocVariable != null && message.TitleLocVariable.Count > 0;
            if (titleFormatted) {
                titleLocalized = String.Format (titleLocalized, message.TitleLocVariable.ToArray());
            }

            // Se a string não foi localizada e tem uma "{" será formatada aqui
            var messageFormatted = messageLocalized.Contains("{") && messageLocalized.Contains("}") && message.MessageTitleLocVariable != null && message.MessageTitleLocVariable.Count > 0;
            if (messageFormatted) {
                messageLocalized = String.Format (messageLocalized, message.MessageTitleLocVariable.ToArray());
            }

            // Garante que a mensagem será "formatada" caso ela venha "desformatada"
            if (messageLocalized.Contains("{0}") && !messageFormatted)  {
                if (message.Variables.Count > 0) {
                    messageLocalized = String.Format (messageLocalized, message.Variables [0]);
                }
                else {
                    messageLocalized = String.Format (messageLocalized, Localization.GetString ("Referral_AFriend"));
                }
            }

            messageWidget.SetDescription(messageLocalized);
            messageWidget.SetTitle(titleLocalized);
        }

        if (message.ExpirationCountdown) {
            // The countdown is started only when the message asks for it.
            messageWidget.SetTimerExpiration(message.ExpirationDate);
        }

        // Both buttons get callbacks from the same factory method with the message id, gift id and
        // referral type. A null call-to-action produces a null callback.
        messageWidget.SetCallToAction1(message.CallToAction1, CreateCallToActionCallback(message.CallToAction1, message.Id, message.GiftId, null, message.ReferralType));
        messageWidget.SetCallToAction2(message.CallToAction2, CreateCallToActionCallback(message.CallToAction2, message.Id, message.GiftId, null, message.ReferralType));
        // The listener captures this message so the remove button dismisses exactly this one.
        messageWidget.RemoveButton.onClick.AddListener(() => {
            RemoveMessage(message);
        });

        if (message.BackgroundSolidColor != null) {
            messageWidget.SetBackgroundToSolidColor(message.BackgroundSolidColor);
        }

        return widget;
    }

    /// <summary>
    /// Picks the win or the lost prefab from result.Win and sets the result message on it.
    /// </summary>
    RectTransform CreateSingleResultWidget(ActivityLogResultData result) {
        RectTransform widget = null;

        if (result.Win) {
            widget = Instantiate(_resultSingeWin) as RectTransform;
        }
        else {
            widget = Instantiate(_resultSingeLost) as RectTransform;
        }

        ActivityLogWidgetSingleResultView resultWidget = widget.GetComponent<ActivityLogWidgetSingleResultView>();
        resultWidget.SetMessage(result.Message);
        return widget;
    }

    /// <summary>
    /// Opens the rules popup with CloseRulesPopup as its close handler and pauses every
    /// multiple-view widget while it is open. CloseRulesPopup undoes the pause.
    /// </summary>
    public void OpenRules(GameEvent gameEvent) {
        _mainMenuDispatcher.Parameter = new GenericPopupParameters { Layout = "EventRulesPopup", GameEvent = gameEvent, OnClose = CloseRulesPopup };
        _mainMenuDispatcher.TriggerEvent(MainMenuEvents.DisplayGenericPopup);

        var widgets = Object.FindObjectsOfType<ActivityLogWidgetMultipleViewBase>();
        for (int i = 0; i < widgets.Length; i++) {
            widgets[i].paused = true;
        }
    }

    public void CloseRulesPopup() {
        // Unpauses every multiple-view widget found in the scene, including ones created after the
        // popup opened.
        var widgets = Object.FindObjectsOfType<ActivityLogWidgetMultipleViewBase>();
        for(int i = 0; i < widgets.Length; i++) {
            widgets[i].paused = false;
        }
    }
}
