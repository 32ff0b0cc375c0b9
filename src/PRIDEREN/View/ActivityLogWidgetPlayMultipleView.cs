/*
 * Fills the activity-log carousel with two kinds of pages, server messages and joinable events,
 * and drives the shared action buttons beneath it. AddMessage and AddEventToJoin instantiate a
 * prefab, fill it from the given data and hand it to AddChild, giving each page the carousel
 * viewport as its width reference. Whenever the base class selects a page it calls RefreshData.
 * For an event page that shows the join, cost, unaccessible and rewards buttons; for a message
 * page, two call-to-action buttons; for any other page type, neither group. Button listeners are
 * cleared before being re-added because the same buttons are rewired on every selection.
 */
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using System;

namespace PRIDEREN.View
{
    public class ActivityLogWidgetPlayMultipleView : ActivityLogWidgetMultipleViewBase
    {
        [SerializeField]
        private GameObject _messagePrefab;

        [SerializeField]
        private GameObject _eventToJoinPrefab;

        [SerializeField]
        private GameObject EventToJoinButtons;
        [SerializeField]
        private Button JoinButton;
        [SerializeField]
        private Text JoinButtonText;
        [SerializeField]
        private Button JoinCostButton;
        [SerializeField]
        private Text JoinCostButtonText;
        [SerializeField]
        private Image JoinCostButtonCurrency;
        [SerializeField]
        private Button RewardsButton;
        [SerializeField]
        private Button UnaccessibleButton;
        [SerializeField]
        private GameObject MessageButtons;
        [SerializeField]
        private Button MessageButton1;
        [SerializeField]
        private TextMeshProUGUI MessageButton1Text;
        [SerializeField]
        private Button MessageButton2;
        [SerializeField]
        private TextMeshProUGUI MessageButton2Text;

        public void AddMessage(PRIDEREN.Data.ActivityLogMessageData messageData)
        {
            GameObject newItem = Instantiate(_messagePrefab);
            ActivityLogWidgetMessageGeneric messageWidget = newItem.GetComponent<ActivityLogWidgetMessageGeneric>();
            // The text area is turned off only when both message and title are null or empty; if
            // just one is set, both setters still run and the other receives its empty value.
            messageWidget.SetData(messageData);

            //Set Title and description depending on Title and Description exist
            if (String.IsNullOrEmpty(messageData.Message) && String.IsNullOrEmpty(messageData.Title))
            {
                messageWidget.DeactivateTextArea();
            }
            else
            {
                messageWidget.SetDescription(messageData.Message);
                messageWidget.SetTitle(messageData.Title);
            }

            // The expiration countdown is shown only when the data asks for one, whatever its
            // ExpirationDate holds.
            if (messageData.ExpirationCountdown)
            {
                messageWidget.SetTimerExpiration(messageData.ExpirationDate);
            }

            if (messageData.BackgroundSolidColor != null)
            {
                messageWidget.SetBackgroundToSolidColor(messageData.BackgroundSolidColor);
            }

            // The list's parent is the viewport; LoadContent in the base class copies its width
            // into this page's LayoutElement minWidth so each page fills the viewport.
            messageWidget.FitWidthReference = _list.transform.parent as RectTransform;

            AddChild(messageWidget);
        }

        public void AddEventToJoin(PRIDEREN.Data.ActivityLogDailyEventToJoinData eventData)
        {
            //Check id if known by the player
            PRIDEREN.Model.GameEvent gameEventData = ApplicationContextProxy.UserProfile.AllEvents.Find(e => { return e.Id == eventData.EventId; });
            // Event ids not in AllEvents are skipped, since Find then returns null.
            if (gameEventData == null)
            {
                return;
            }
            // Events for which HasTag returns false on VisibleSegments get no page either.
            bool isVisible = ApplicationContextProxy.UserProfile.HasTag(gameEventData.VisibleSegments);
            if (!isVisible)
            {
                return;
            }

            // Create Event activity log and assign its datas from server
            GameObject newItem = Instantiate(_eventToJoinPrefab);
            ActivityLogWidgetToJoinEvent activityLogEvent = newItem.GetComponent<ActivityLogWidgetToJoinEvent>();
            // RefreshData later reads this GameEvent back to choose the buttons shown for this
            // page.
            activityLogEvent.GameEvent = gameEventData;

            //Handle Event Images
            ArtManager.RequestRawImageSprite(gameEventData.BackgroundSmall, activityLogEvent.Background, Constants.kBackgroundSubPath + gameEventData.BackgroundSmall);

            // Show Event Name
            activityLogEvent.Title.text = Lorrorio.Localization.Localization.GetString(gameEventData.Name);

            // Hide Description
            activityLogEvent.ShortDescription.transform.parent.gameObject.SetActive(false);

            //Open Rule Page
            activityLogEvent.OnCallToAction3Event.AddListener(() =>
            {
                ActivityLogWidgetFactory.Instance.OpenRules(gameEventData);
            });
            // Both the third call-to-action event and the rules button open the same rules page.
            activityLogEvent.RulesButton.onClick.AddListener(() => { ActivityLogWidgetFactory.Instance.OpenRules(gameEventData); });

            //Show total player
            activityLogEvent.TotalPlayer.text = string.Format(Lorrorio.Localization.Localization.GetString("Leaderboard_playerCount"), gameEventData.TotalPlayer);

            //show if new or not
            activityLogEvent.NewContent.SetActive(ApplicationContextProxy.UserProfile.JoinedEvents.Find(e => { return e.Id == eventData.EventId; }) == null);

            //show legacy
            activityLogEvent.LegacyContent.SetActive(gameEventData.IsLegacy);

            //show solo progression?
            bool hasSoloRank = gameEventData.GetProgressionObjectives(false).Count > 0;
            // As written, competition objectives set hasSoloProgression, which shows the Rank
            // text, while progression objectives alone set hasSoloRank, which shows the Score
            // text; if both exist, Rank wins.
            bool hasSoloProgression = gameEventData.GetCompetitionObjectives(false).Count > 0;
            bool hasSoloObjective = hasSoloRank || hasSoloProgression;
            // DuelDecks events never show the solo section, even when they have objectives.
            if (gameEventData.DisplayData.Type == GameEventDisplayType.DuelDecks)
            {
                hasSoloObjective = false;
            }
            activityLogEvent.SoloProgression.SetActive(hasSoloObjective);
            // The rank line is visible only once the event has started, though its text is filled
            // either way.
            activityLogEvent.SoloRank.gameObject.SetActive(hasSoloObjective && gameEventData.IsStarted());
            if (hasSoloProgression)
            {
                activityLogEvent.SoloRank.text = string.Format(Lorrorio.Localization.Localization.GetString("Event_Reward_Rank"), gameEventData.Rank);
            }
            else if (hasSoloRank)
            {
                activityLogEvent.SoloRank.text = string.Format(Lorrorio.Localization.Localization.GetString("Event_Reward_Score"), gameEventData.Score);
            }
            else
            {
                activityLogEvent.SoloRank.text = string.Empty;
            }

            //show guild progression?
            bool hasGuildRank = gameEventData.GetGuildProgressionObjectives(false).Count > 0;
            // Guild objectives use the same mapping, with competition showing GuildRank and
            // progression alone showing GuildScore; unlike the solo section there is no DuelDecks
            // exception.
            bool hasGuildProgression = gameEventData.GetGuildCompetitionObjectives(false).Count > 0;
            bool hasGuildObjective = hasGuildRank || hasGuildProgression;
            activityLogEvent.GuildProgression.SetActive(hasGuildObjective);
            activityLogEvent.GuildRank.gameObject.SetActive(hasGuildObjective && gameEventData.IsStarted());
            if (hasGuildProgression)
            {
                activityLogEvent.GuildRank.text = string.Format(Lorrorio.Localization.Localization.GetString("Event_Reward_Rank"), gameEventData.GuildRank);
            }
            else if (hasGuildRank)
            {
                activityLogEvent.GuildRank.text = string.Format(Lorrorio.Localization.Localization.GetString("Event_Reward_Score"), gameEventData.GuildScore);
            }
            else
            {
                activityLogEvent.GuildRank.text = string.Empty;
            }


            //Handle Countdown
            if (gameEventData.DisplayData.EventEnd == EventEndType.Time || (gameEventData.IsJoinable() && !gameEventData.IsStarted()))
            {
                // A live timer is set for time-limited events and also for any event that is
                // joinable but not yet started, so even a health-limited event gets the timer
                // before it starts.
                TimerUI.SetTimer(gameEventData, activityLogEvent.Timer, false);
            }
            else if (gameEventData.DisplayData.EventEnd == EventEndType.Health)
            {
                // Health-limited events that are started or not joinable show the percentage of
                // score remaining instead; any other end type leaves the Timer text as the prefab
                // has it.
                activityLogEvent.Timer.text = string.Format(Lorrorio.Localization.Localization.GetString("Event_HealthRemaining"), gameEventData.ScorePercentRemaining);
            }

            activityLogEvent.FitWidthReference = _list.transform.parent as RectTransform;

            //item is created so add it to the list
            AddChild(activityLogEvent);
        }

        /// <summary>
        /// Called by the base class for the page being selected, and also directly by RefreshCount
        /// when there is a single page.
        /// </summary>
        protected override void RefreshData(ActivityLogWidgetViewBase selectedChild)
        {
            if (selectedChild is ActivityLogWidgetToJoinEvent)
            {
                GameEvent gameEvent = (selectedChild as ActivityLogWidgetToJoinEvent).GameEvent;

                EventToJoinButtons.SetActive(true);
                MessageButtons.SetActive(false);

                // The join options appear when AreConditionMet passes or the player has already
                // joined; an already-joined event takes precedence over the paid and free join
                // branches below.
                if (gameEvent.AreConditionMet() || ApplicationContextProxy.UserProfile.JoinedEvents.Contains(gameEvent))
                {
                    UnaccessibleButton.gameObject.SetActive(false);

                    //if player already registered to event
                    if (ApplicationContextProxy.UserProfile.JoinedEvents.Contains(gameEvent))
                    {
                        JoinButton.gameObject.SetActive(true);
                        JoinCostButton.gameObject.SetActive(false);

                        JoinButtonText.text = Lorrorio.Localization.Localization.GetString("Event_Button_InProgress");
                        // Listeners are removed first because this button is rewired each time a
                        // page is selected; without this, one click would run the actions of every
                        // page shown so far.
                        JoinButton.onClick.RemoveAllListeners();
                        JoinButton.onClick.AddListener(() => { ActivityLogWidgetFactory.Instance.ContinueEvent(gameEvent); });
                    }
                    else if (gameEvent.PayToJoin)
                    {
                        //if player can pay
                        JoinButton.gameObject.SetActive(false);
                        JoinCostButton.gameObject.SetActive(true);

                        JoinCostButtonText.text = gameEvent.Cost.ToString();
                        // CostCurrency values other than these three leave whatever sprite was set
                        // before.
                        switch (gameEvent.CostCurrency)
                        {
                            case "softCurrency": JoinCostButtonCurrency.sprite = IconFactory.Instance.GetCurrencyIcon(CurrencyType.Soft); break;
                            case "hardCurrency": JoinCostButtonCurrency.sprite = IconFactory.Instance.GetCurrencyIcon(CurrencyType.Hard); break;
                            case "eliteCurrency": JoinCostButtonCurrency.sprite = IconFactory.Instance.GetCurrencyIcon(CurrencyType.Elite); break;
                        }
                        JoinCostButton.onClick.RemoveAllListeners();
                        JoinCostButton.onClick.AddListener(() => { ActivityLogWidgetFactory.Instance.JoinEvent(gameEvent); });
                    }
                    else
                    {
                        JoinButton.gameObject.SetActive(true);
                        JoinCostButton.gameObject.SetActive(false);

                        JoinButtonText.text = Lorrorio.Localization.Localization.GetString("Event_Button_Join");
                        JoinButton.onClick.RemoveAllListeners();
                        JoinButton.onClick.AddListener(() => { ActivityLogWidgetFactory.Instance.JoinEvent(gameEvent); });
                    }
                }
                else
                {
                    // Both join buttons are hidden so only the unaccessible button shows.
                    JoinButton.gameObject.SetActive(false);
                    JoinCostButton.gameObject.SetActive(false);
                    UnaccessibleButton.gameObject.SetActive(true);
                }

                // The rewards button is shown for every event page, accessible or not.
                RewardsButton.gameObject.SetActive(true);
                RewardsButton.onClick.RemoveAllListeners();
                RewardsButton.onClick.AddListener(() =>
                {
                    EventRewardsParameters param = new EventRewardsParameters();
                    param.GameEvent = gameEvent;
                    param.SelectedTab = RewardTab.PlayerProgression;
                    // All tiers are shown only when the player has not joined and the event is not
                    // PVE_PVP; for example, an unjoined PVE_PVP event gets false.
                    param.ShowAllTier = !ApplicationContextProxy.UserProfile.JoinedEvents.Contains(gameEvent) && gameEvent.EventType != GameEventType.PVE_PVP;

                    // The parameter is stored on the dispatcher before the event fires, so
                    // whatever handles EventRewards can read it.
                    ApplicationContextProxy.MainMenuEventDispatcher.Parameter = param;
                    ApplicationContextProxy.MainMenuEventDispatcher.TriggerEvent(Events.MainMenuEvents.EventRewards);
                });
            }
            else if (selectedChild is ActivityLogWidgetMessageGeneric)
            {
                // SetCallToAction only adds listeners, so both buttons are cleared here first.
                MessageButton1.onClick.RemoveAllListeners();
                MessageButton2.onClick.RemoveAllListeners();

                ActivityLogMessageData messageData = ((ActivityLogWidgetMessageGeneric)selectedChild).GetData();
                // Each callback is built from its call-to-action data plus the message id and gift
                // id, with a null argument and ReferralType.None.
                SetCallToAction(MessageButton1, MessageButton1Text, messageData.CallToAction1, ActivityLogWidgetFactory.Instance.CreateCallToActionCallback(messageData.CallToAction1, messageData.Id, messageData.GiftId, null, ReferralType.None));
                SetCallToAction(MessageButton2, MessageButton2Text, messageData.CallToAction2, ActivityLogWidgetFactory.Instance.CreateCallToActionCallback(messageData.CallToAction2, messageData.Id, messageData.GiftId, null, ReferralType.None));

                EventToJoinButtons.SetActive(false);
                MessageButtons.SetActive(true);
            }
            else
            {
                EventToJoinButtons.SetActive(false);
                MessageButtons.SetActive(false);
            }
        }

        /// <summary>
        /// Hides the button when there is no call to action and otherwise picks its label from the
        /// data. The listener is added in both cases, so the caller must clear old listeners
        /// beforehand.
        /// </summary>
        private void SetCallToAction(Button button, TextMeshProUGUI buttontext, CallToActionData data, UnityEngine.Events.UnityAction action)
        {
            if (data == null || data.Type == CallToActionType.None)
            {
                button.gameObject.SetActive(false);
            }
            else
            {
                button.gameObject.SetActive(true);

                if (data.TextLocalizationMap != null)
                {
                    string locale = Lorrorio.Localization.Localization.GetLocale();
                    // A map entry under the server localization marker wins and is treated as a
                    // localization key. Next, an entry for the current locale is used as literal
                    // text. Failing both, the first entry the dictionary enumerates is used,
                    // whatever its locale.
                    if (data.TextLocalizationMap.ContainsKey(Constants.kServerMessageLocMarker))
                    {
                        buttontext.text = Lorrorio.Localization.Localization.GetString(data.TextLocalizationMap[Constants.kServerMessageLocMarker]);
                    }
                    else if (data.TextLocalizationMap.ContainsKey(locale))
                    {
                        buttontext.text = data.TextLocalizationMap[locale];
                    }
                    else
                    {
                        buttontext.text = System.Linq.Enumerable.First(data.TextLocalizationMap).Value;
                    }
                }
                else if (data.Text != null)
                {
                    // Without a map, Text is treated as a localization key; with neither, the
                    // label is blanked so no text from a previously shown page remains.
                    buttontext.text = Lorrorio.Localization.Localization.GetString(data.Text);
                }
                else
                {
                    buttontext.text = string.Empty;
                }
            }

            button.onClick.AddListener(action);
        }
    }
}
