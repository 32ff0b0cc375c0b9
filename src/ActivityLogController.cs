/*
 * Drives the main-menu activity feed. It fetches the activity log from the backend and builds one
 * widget per entry through the widget factory. Each widget goes either to the inbox list or to the
 * main feed. Inbox unread counts come from PlayerPrefs keys, and the vault badge is counted from
 * product categories and claimable rewards. Each frame, Update loads or unloads widget content by
 * distance, activates a pending VIP banner and refreshes event timers. When an event widget ends,
 * the whole log is fetched again and both lists are rebuilt by PopulateWidgets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lorrorio.Core.Extensions;
using Lorrorio.Localization;
using PRIDEREN;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Utilities;
using PRIDEREN.View;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ActivityLogController : MonoBehaviour
{
  /// <summary>
  /// Widgets placed in the main feed, refilled by each PopulateWidgets call; Update streams their
  /// content in and out.
  /// </summary>
  private readonly List<ActivityLogWidgetViewBase> _widgets = new List<ActivityLogWidgetViewBase>();
  /// <summary>
  /// Widgets placed in the inbox; MarkMessagesAsSeen reads message ids from this list.
  /// </summary>
  private readonly List<ActivityLogWidgetViewBase> _inboxWidgets = new List<ActivityLogWidgetViewBase>();
  /// <summary>
  /// Feed widgets carrying an event timer, which Update refreshes each frame until the event ends.
  /// </summary>
  private readonly List<ActivityLogWidgetToJoinEvent> _widgetsToJoinEvent = new List<ActivityLogWidgetToJoinEvent>();
  /// <summary>
  /// Set while a refresh is pending so Update leaves the timer list alone during the rebuild; it is
  /// cleared when RefreshActivityLog finishes, on success or exception.
  /// </summary>
  private bool _isRefreshingWidgetsToJoinEvent;
  public GameObject _prefabVIPBanner;
  /// <summary>
  /// True once the VIP banner has been placed during the current PopulateWidgets; reset at the
  /// start of each populate so at most one banner is created per build.
  /// </summary>
  private bool bVIPBannerIsInstanciated;
  /// <summary>
  /// Set on the first play-multiple widget and not cleared anywhere in this class, so later
  /// rebuilds insert the banner after the first feed widget.
  /// </summary>
  private bool isAfterPlayMultipleview;
  private GameObject pVIPBanner;
  /// <summary>
  /// The banner is created with this false; Update activates it on the next frame and sets this so
  /// activation happens once.
  /// </summary>
  private bool bVIPBannerIsActived;

  public Canvas MainCanvas { get; set; }

  public ActivityLogView ActivityLogView { get; set; }

  public InboxView InboxView { get; set; }

  public ActivityLogButtonsView ButtonsView { get; set; }

  public LoadingIndicator LoadingView { get; set; }

  public ActivityLogWidgetFactory WidgetFactory { get; set; }

  public ActivityLogTutorial ActivityLogTutorial { get; set; }

  public UGUIConvertDuplicatesView ConvertDuplicatesView { get; set; }

  public UGUINewFeatureView NewFewatureView { get; set; }

  /// <summary>
  /// Unity runs this on start. The main menu stays locked until the log is loaded. Then the
  /// tutorial starts or the menu is unlocked, the profile and collection are awaited, migration
  /// runs if needed, and the buttons are wired.
  /// </summary>
  private IEnumerator Start()
  {
    this.ActivityLogTutorial.ActivityLogSetMainMenuInteractable(false);
    // Yielding the nested coroutine makes the rest of Start wait until the widgets are built.
    yield return this.StartCoroutine(this.RequestActivityLog());
    if (!ApplicationContextProxy.UserProfile.Tutorials.CompletedMenuTutorialFTUE)
      this.ActivityLogTutorial.ActivityLogTutorialStart();
    else
      this.ActivityLogTutorial.ActivityLogSetMainMenuInteractable(true);
    ApplicationContextProxy.ShowLoadingScreen(true);
    // Polled once per frame behind the loading screen until the profile is initialized and has a
    // collection.
    while (!ApplicationContextProxy.UserProfile.Initialized || !ApplicationContextProxy.UserProfile.HasCollection)
      yield return null;
    ApplicationContextProxy.ShowLoadingScreen(false);
    if (ApplicationContextProxy.UserProfile.IsLevelMigrationNeeded())
      yield return this.StartCoroutine(this.DoLevelMigration());
    GameUtility.CheckDuplicates(this.ConvertDuplicatesView);
    // Clearing listeners before adding leaves exactly one handler on each control.
    this.ButtonsView.InboxToggle.onValueChanged.RemoveAllListeners();
    this.ButtonsView.InboxToggle.onValueChanged.AddListener(this.ToggleInbox);
    this.ButtonsView.VaultButton.onClick.RemoveAllListeners();
    this.ButtonsView.VaultButton.onClick.AddListener(this.OpenVault);
    // Without a new-feature view the coroutine ends here, after all the setup above has already
    // run.
    if (this.NewFewatureView == null)
      yield break;
    bool enableNewFeatureBanner = false;
    enableNewFeatureBanner = UGUINewFeatureView.IsNewVersion();
    this.NewFewatureView.gameObject.SetActive(enableNewFeatureBanner);
  }

  public IEnumerator DoLevelMigration()
  {
    UserProfile pUserProfile = ApplicationContextProxy.UserProfile;
    BackendServiceRequestRepo backendServiceRequestRepo = ApplicationContextProxy.BackendServiceRequestRepo;
    // The level-up request is queued with a waiting popup and without cancel on error, then polled
    // each frame until the repo reports it complete.
    int requestId = backendServiceRequestRepo.QueueBackendServiceRequest(Localization.GetString("Service_Profile_Retrieve"), ServiceRequestFactory.CreateFactory(() => ProfileService.LevelUpPlayer(pUserProfile.ProfileId)), new BackendServiceRequestSettings(true, false, -1, (List<int>) null, false, false)
    {
      AllowCancelOnError = false,
      ShowWaitingPopup = true
    });
    while (!backendServiceRequestRepo.IsBackendServiceRequestCompleted(requestId))
      yield return null;
    // Progression is shown only when the start level is above 1. The request payload becomes the
    // level-up context and is set on ParameterObject before TriggerEvent, so the listener can read
    // it.
    if (pUserProfile.GetStartLevel() > 1)
    {
      PlayerProgressParameters progressParameters = new PlayerProgressParameters()
      {
        m_pLevelupContext = backendServiceRequestRepo.GetBackendServiceRequestPayload<MagicContext>(requestId)
      };
      ApplicationContextProxy.ApplicationEventDispatcher.ParameterObject = progressParameters;
      ApplicationContextProxy.ApplicationEventDispatcher.TriggerEvent(ApplicationEvents.ShowPlayerProgression);
      yield return new WaitForPlayerProgress();
    }
    else
      Debug.Log("Nothing changed.");
  }

  public void OnStateFocusChanged(bool focused)
  {
    // Disabling the Canvas stops drawing the menu, but it leaves the GameObject active, so this
    // component's Update and coroutines keep running.
    this.MainCanvas.enabled = focused;
  }

  /// <summary>
  /// Runs the first load. It hides the feed, inbox and both badges and shows the loading indicator
  /// until the service call returns.
  /// </summary>
  private IEnumerator RequestActivityLog()
  {
    this.ActivityLogView.gameObject.SetActive(false);
    this.InboxView.gameObject.SetActive(false);
    this.ButtonsView.InboxNotification.SetActive(false);
    this.ButtonsView.VaultNotification.SetActive(false);
    this.LoadingView.gameObject.SetActive(true);
    this.LoadingView.SetSpinning(true);
    this.LoadingView.SetText("Sending Request...");
    IEnumerator<ServiceRequestStatus> request = ActivityLogService.GetActivityLog(Application.systemLanguage, 0);
    yield return this.StartCoroutine(request);
    // Once the nested coroutine is done, Current holds the last status, and its payload is cast to
    // ActivityLog.
    ActivityLog payload = (ActivityLog) request.Current.Payload;
    this.LoadingView.SetSpinning(false);
    this.LoadingView.SetText("Received.");
    this.LoadingView.gameObject.SetActive(false);
    // Widgets are built before the feed is shown. The vault badge is set by a separate coroutine,
    // so it can appear a few frames later.
    this.PopulateWidgets(payload);
    this.UpdateVaultNotification();
    this.ActivityLogView.gameObject.SetActive(true);
  }

  /// <summary>
  /// Reloads the profile, then fetches the log again and rebuilds both widget lists from it.
  /// </summary>
  public IEnumerator RefreshActivityLog()
  {
    IEnumerator<IServiceRequestStatus> profileRequest = ProfileService.LoadProfile();
    // The profile request is stepped once per frame by calling MoveNext until it runs out.
    while (profileRequest.MoveNext())
      yield return null;
    IEnumerator<ServiceRequestStatus> request = ActivityLogService.GetActivityLog(Application.systemLanguage, 0);
    // Unity's == reports a destroyed component as null, so this catches the controller being
    // destroyed during the profile load.
    if (this == null)
    {
      Debug.LogError("this is null!");
    }
    else
    {
      yield return this.StartCoroutine(request);
      // iCrash counts the steps started before an exception, so the log names the step that threw.
      // For example, "null at 3" comes from clearing the feed list: steps 1 and 2 read Current and
      // cast the payload.
      int iCrash = 0;
      try
      {
        ++iCrash;
        ServiceRequestStatus current = request.Current;
        ++iCrash;
        ActivityLog payload = (ActivityLog) current.Payload;
        ++iCrash;
        // Old widgets are removed from both containers before PopulateWidgets parents new ones
        // into them.
        this.ActivityLogView.WidgetList.DestroyAllChildrenImmediate();
        ++iCrash;
        this.InboxView.WidgetList.DestroyAllChildrenImmediate();
        ++iCrash;
        this.PopulateWidgets(payload);
        this._isRefreshingWidgetsToJoinEvent = false;
      }
      catch (Exception)
      {
        Debug.LogError("null at " + iCrash);
        // The flag is cleared on failure too, otherwise Update would never refresh timers again.
        this._isRefreshingWidgetsToJoinEvent = false;
      }
    }
  }

  /// <summary>
  /// Rebuilds the three widget lists from the log entries and sets the inbox badge to the number of
  /// unseen inbox entries.
  /// </summary>
  private void PopulateWidgets(ActivityLog activityLog)
  {
    // Lists are cleared and any old banner destroyed so a rebuild keeps no references from the
    // previous build.
    this._widgets.Clear();
    this._inboxWidgets.Clear();
    this._widgetsToJoinEvent.Clear();
    this.bVIPBannerIsInstanciated = false;
    if (this.pVIPBanner != null)
      UnityEngine.Object.Destroy(this.pVIPBanner);
    int unseenCount = 0;
    string[] viewedMessageIds;
    // The stored value is the comma-separated id list written by MarkMessagesAsSeen.
    if (!string.IsNullOrEmpty(PlayerPrefs.GetString("lastViewedMessages")))
      viewedMessageIds = PlayerPrefs.GetString("lastViewedMessages").Split(',');
    else
      viewedMessageIds = new string[0];
    for (int index = 0; index < activityLog.Entries.Count; ++index)
    {
      PRIDEREN.Data.Entity entry = activityLog.Entries[index];
      RectTransform widget = this.WidgetFactory.CreateWidget(entry);
      // Entries for which the factory returns null get no widget and are not counted.
      if (widget != null)
      {
        ActivityLogWidgetMessageGeneric message = widget.GetComponent<ActivityLogWidgetMessageGeneric>();
        AcitvityLogWidgetExpiredEvent expiredEvent = widget.GetComponent<AcitvityLogWidgetExpiredEvent>();
        AcitvityLogWidgetExpiredEventV2 expiredEventV2 = widget.GetComponent<AcitvityLogWidgetExpiredEventV2>();
        // Because && binds tighter than ||, an entry goes to the inbox when it is a generic
        // message that is neither an alert nor a GoToStoryMode call-to-action, or when it is an
        // expired-event widget of either version. Everything else goes to the feed.
        if (message != null && message.GetData().Category != WidgetCategory.Alert && message.GetData().CallToAction1.Type != CallToActionType.GoToStoryMode || (expiredEvent != null || expiredEventV2 != null))
        {
          widget.SetParent(this.InboxView.WidgetList, false);
          ActivityLogWidgetViewBase widgetView = widget.GetComponent<ActivityLogWidgetViewBase>();
          this._inboxWidgets.Add(widgetView);
          bool isUnseen = true;
          if (message != null)
          {
            ActivityLogMessageData data = message.GetData();
            // A RemoveWidget_ key marks the message as seen whether or not its id is in the viewed
            // list.
            if (PlayerPrefs.HasKey("RemoveWidget_" + data.Id))
            {
              isUnseen = false;
            }
            else
            {
              for (int seenIndex = 0; seenIndex < viewedMessageIds.Length; ++seenIndex)
              {
                if (data.Id == viewedMessageIds[seenIndex])
                {
                  isUnseen = false;
                  break;
                }
              }
            }
          }
          // Inbox widgets without a message component, such as expired events, always count as
          // unseen.
          if (isUnseen)
            ++unseenCount;
        }
        else
        {
          widget.SetParent(this.ActivityLogView.WidgetList, false);
          ActivityLogWidgetViewBase widgetView = widget.GetComponent<ActivityLogWidgetViewBase>();
          ActivityLogWidgetPlayMultipleView playMultipleView = widget.GetComponent<ActivityLogWidgetPlayMultipleView>();
          if (playMultipleView != null)
            this.isAfterPlayMultipleview = true;
          this._widgets.Add(widgetView);
          // The banner is parented right after the current widget, so it sits just below the
          // play-multiple widget. It is added only when VIP is inactive, or active without
          // auto-renew.
          if (this.isAfterPlayMultipleview && !this.bVIPBannerIsInstanciated)
          {
            Vip vip = ApplicationContextProxy.UserProfile.Vip;
            if (!vip.IsActive())
            {
              this.pVIPBanner = UnityEngine.Object.Instantiate<GameObject>(this._prefabVIPBanner);
              this.pVIPBanner.transform.SetParent(this.ActivityLogView.WidgetList, false);
              this.bVIPBannerIsInstanciated = true;
              // Activation is left to Update on the next frame.
              this.bVIPBannerIsActived = false;
            }
            else if (vip.IsActive() && !vip.IsAutoRenew())
            {
              this.pVIPBanner = UnityEngine.Object.Instantiate<GameObject>(this._prefabVIPBanner);
              this.pVIPBanner.transform.SetParent(this.ActivityLogView.WidgetList, false);
              this.bVIPBannerIsInstanciated = true;
              this.bVIPBannerIsActived = false;
            }
          }
          ActivityLogWidgetToJoinEvent widgetToJoinEvent = widget.GetComponent<ActivityLogWidgetToJoinEvent>();
          if (widgetToJoinEvent != null)
            this._widgetsToJoinEvent.Add(widgetToJoinEvent);
          // A nested ScrollRect gets a ForwardDragEvents that passes drags to the outer feed
          // ScrollRect and to the view's end-drag handler, with verticalOnly set.
          ScrollRect nestedScrollRect = widget.GetComponentInChildren<ScrollRect>();
          if (nestedScrollRect != null)
          {
            ForwardDragEvents forwardDragEvents = nestedScrollRect.gameObject.AddComponent<ForwardDragEvents>();
            forwardDragEvents.AddHandler(this.ActivityLogView.GetComponent<ScrollRect>());
            forwardDragEvents.AddHandler((IEndDragHandler) this.ActivityLogView);
            forwardDragEvents.verticalOnly = true;
          }
        }
      }
    }
    // Frees assets no longer referenced once the previous widgets have been destroyed.
    Resources.UnloadUnusedAssets();
    this.ButtonsView.InboxNotification.SetActive(unseenCount > 0);
    this.ButtonsView.InboxNotificationText.text = unseenCount.ToString();
  }

  public void UpdateVaultNotification()
  {
    // Runs as a coroutine because each category's products load over several frames; the badge
    // changes only when all categories are counted.
    this.StartCoroutine(this.DoUpdateVaultNotification());
  }

  /// <summary>
  /// Counts, for each product, its claimable rewards plus one when the product is free and its
  /// cooldown since the last purchase has passed.
  /// </summary>
  private IEnumerator DoUpdateVaultNotification()
  {
    List<PRIDEREN.Data.Entity> productCategories = ApplicationContextProxy.StaticDatabaseLocator.Get<ICategoryDatabase>().GetCategories();
    PRIDEREN.Model.Collection playerCollection = ApplicationContextProxy.UserProfile.Collection;
    List<ClaimableRewardInfo> allClaimableRewards = playerCollection.GetClaimableRewards();
    int totalClaimCount = 0;
    foreach (PRIDEREN.Data.Entity category in productCategories)
    {
      ProductCategory productCategory = new ProductCategory(category);
      // Categories are awaited one after another, each polled per frame until its products are
      // loaded.
      while (!productCategory.ProductsLoaded)
        yield return null;
      bool isInDateRanges = true;
      if (productCategory.Dates != null && productCategory.Dates.Count > 0)
        isInDateRanges = NetworkTime.IsInDateRangeList(productCategory.Dates);
      foreach (Product product in productCategory.GetProducts())
      {
        Product currentProduct = product;
        int num = allClaimableRewards.Where<ClaimableRewardInfo>((Func<ClaimableRewardInfo, bool>) (info => info.StaticId == currentProduct.Id)).Count<ClaimableRewardInfo>();
        // Products that are not purchasable, out of date or disabled are skipped only when they
        // also have no claimable rewards.
        if ((!productCategory.Purchasable || !isInDateRanges || !currentProduct.Enabled) && num == 0)
          continue;
        else
        {
          PurchaseHistoryInfo purchaseHistoryInfo = ApplicationContextProxy.UserProfile.PurchaseHistory.Purchases.Find((Predicate<PurchaseHistoryInfo>) (history => history.Id == currentProduct.Id));
          // -1 marks a product never purchased.
          long num1 = purchaseHistoryInfo != null ? purchaseHistoryInfo.LastPurchaseTime : -1L;
          long num2 = NetworkTime.UtcTime().Subtract(new DateTime(1970, 1, 1, 0, 0, 0, 0)).Ticks;
          // Everything is compared in 100 ns ticks since the Unix epoch: milliseconds times 10,000
          // and seconds times 10,000,000. For example, a purchase at 1,000 ms with Timer 60 gives
          // 10,000,000 + 600,000,000 = 610,000,000 ticks.
          long num3 = num1 * 10000L;
          long num4 = currentProduct.Timer * 10000000L;
          long num5 = num3 + num4;
          bool flag1 = currentProduct.HardCurrencyPrice == 0 && currentProduct.SoftCurrencyPrice == 0 && currentProduct.EliteCurrencyPrice == 0 && productCategory.Purchasable && currentProduct.Enabled;
          // True when the product was never bought or the current time is past the end of its
          // cooldown.
          bool flag2 = num1 <= 0L || num2 > num5;
          if (flag1 && flag2)
            ++totalClaimCount;
          // Claimable rewards are added whether or not the free check passed, so a disabled
          // product with two rewards adds 2.
          totalClaimCount += num;
        }
      }
    }
    this.ButtonsView.VaultNotification.SetActive(totalClaimCount > 0);
    this.ButtonsView.VaultNotificationText.text = totalClaimCount.ToString();
  }

  private void Update()
  {
    foreach (ActivityLogWidgetViewBase widget in this._widgets)
    {
      if (widget != null && widget.Entity != null)
      {
        // Distance is vertical, measured from the feed list's parent. Content is unloaded beyond
        // the unload distance and loaded inside the load distance. A widget that meets neither
        // condition keeps its current state.
        float distance = Mathf.Abs(widget.transform.position.y - this.ActivityLogView.WidgetList.parent.position.y);
        if (distance > Constants.kActivityLogUnloadDistance && widget.IsContentLoaded)
          widget.UnloadContent();
        else if (distance < Constants.kActivityLogLoadDistance && !widget.IsContentLoaded)
          widget.LoadContent();
      }
    }
    // Activates the banner created by PopulateWidgets exactly once.
    if (this.bVIPBannerIsInstanciated && !this.bVIPBannerIsActived)
    {
      this.bVIPBannerIsActived = true;
      this.pVIPBanner.SetActive(true);
    }
    // Inbox widgets are streamed only while the inbox is open, using the same feed parent as the
    // reference point.
    if (this.InboxView.gameObject.activeSelf)
    {
      foreach (ActivityLogWidgetViewBase inboxWidget in this._inboxWidgets)
      {
        if (inboxWidget != null && inboxWidget.Entity != null)
        {
          float distance = Mathf.Abs(inboxWidget.transform.position.y - this.ActivityLogView.WidgetList.parent.position.y);
          if (distance > Constants.kActivityLogUnloadDistance && inboxWidget.IsContentLoaded)
            inboxWidget.UnloadContent();
          else if (distance < Constants.kActivityLogLoadDistance && !inboxWidget.IsContentLoaded)
            inboxWidget.LoadContent();
        }
      }
    }
    if (this._isRefreshingWidgetsToJoinEvent)
      return;
    foreach (ActivityLogWidgetToJoinEvent widgetToJoinEvent in this._widgetsToJoinEvent)
    {
      if (!widgetToJoinEvent.GameEvent.IsFinished() && widgetToJoinEvent.Timer != null)
      {
        // Events that end by time, or are joinable but not yet started, show a countdown; events
        // that end by health show the remaining score percent.
        if (widgetToJoinEvent.GameEvent.DisplayData.EventEnd == EventEndType.Time || widgetToJoinEvent.GameEvent.IsJoinable() && !widgetToJoinEvent.GameEvent.IsStarted())
          TimerUI.SetTimer(widgetToJoinEvent.GameEvent, widgetToJoinEvent.Timer, false);
        else if (widgetToJoinEvent.GameEvent.DisplayData.EventEnd == EventEndType.Health)
          widgetToJoinEvent.Timer.text = string.Format(Localization.GetString("Event_HealthRemaining"), widgetToJoinEvent.GameEvent.ScorePercentRemaining);
      }
      else
      {
        this.RemoveWidgetToJoinEventAndRefreshList(widgetToJoinEvent);
        // The break is needed because removing from the list being iterated would make foreach
        // throw. At most one finished event is handled per refresh.
        break;
      }
    }
  }

  private void RemoveWidgetToJoinEventAndRefreshList(ActivityLogWidgetToJoinEvent widgetToJoinEvent)
  {
    // The flag is set before the refresh starts so Update skips the timers until the rebuild
    // clears it.
    this._isRefreshingWidgetsToJoinEvent = true;
    this._widgetsToJoinEvent.Remove(widgetToJoinEvent);
    this.StartCoroutine(this.RefreshActivityLog());
  }

  public void OnClaimEventReward(ActivityLogWidgetViewBase widget)
  {
    UnityEngine.Object.FindObjectOfType<ActivityLogContext>().ActivityLogDispatcher.TriggerEvent(ActivityLogEvents.ClaimEventReward);
    // The destroyed widget stays in its list; Update's null checks skip it because Unity treats
    // destroyed objects as null.
    UnityEngine.Object.Destroy(widget.gameObject);
  }

  public void OnClaimEventV2Reward(ActivityLogWidgetViewBase widget)
  {
    UnityEngine.Object.FindObjectOfType<ActivityLogContext>().ActivityLogDispatcher.TriggerEvent(ActivityLogEvents.ClaimEventV2Reward);
    UnityEngine.Object.Destroy(widget.gameObject);
  }

  public void ToggleInbox(bool value)
  {
    if (value)
      this.ShowInbox();
    else
      this.HideInbox();
  }

  public void ShowInbox()
  {
    // Marks every inbox message as seen, so the badge then counts only non-message widgets. For
    // example, 3 messages and 1 expired event leave a badge of 1.
    int unreadCount = this.MarkMessagesAsSeen();
    this.InboxView.gameObject.SetActive(true);
    this.ButtonsView.InboxNotification.SetActive(unreadCount > 0);
    this.ButtonsView.InboxNotificationText.text = unreadCount.ToString();
    UGUIMainMenuView mainMenuView = UnityEngine.Object.FindObjectOfType<UGUIMainMenuView>();
    if (mainMenuView == null)
      return;
    // Runs only when a main menu view exists in the scene.
    mainMenuView.UpdateNotifications();
  }

  /// <summary>
  /// Overwrites the stored list with the ids of the current inbox messages, so ids of messages no
  /// longer in the inbox are dropped. Returns the number of non-message widgets.
  /// </summary>
  public int MarkMessagesAsSeen()
  {
    string seenIds = string.Empty;
    int nonMessageCount = 0;
    for (int index = 0; index < this._inboxWidgets.Count; ++index)
    {
      ActivityLogWidgetMessageGeneric message = this._inboxWidgets[index].GetComponent<ActivityLogWidgetMessageGeneric>();
      if (message != null)
        seenIds = seenIds + message.GetData().Id + ",";
      else
        ++nonMessageCount;
    }
    PlayerPrefs.SetString("lastViewedMessages", seenIds);
    PlayerPrefs.Save();
    return nonMessageCount;
  }

  public void HideInbox()
  {
    this.InboxView.gameObject.SetActive(false);
  }

  public void OpenVault()
  {
    // Raises the vault event by its string name on the scene's ActivityLogContext dispatcher.
    UnityEngine.Object.FindObjectOfType<ActivityLogContext>().ActivityLogDispatcher.TriggerEvent("UpgradeVaultBooster");
  }
}
