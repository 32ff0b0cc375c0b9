using System.Collections.Generic;
using PRIDEREN.Service;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The main menu's activity log, settings, profile, VIP area and rate-me, as a returning player reaches them (the screens tests' helpers).
    public class ActivityTests
    {
        static void Frames(int n)
        {
            for (int i = 0; i < n; i++) EngineLoop.RunFrame();
        }

        static string NewFolder()
        {
            return System.IO.Path.Combine(System.IO.Path.GetTempPath(), "activity-" + System.Guid.NewGuid());
        }

        // The activity log's daily reward: its info button shows the rules, today's collect button claims it (the data set's first day, 25 coins), and the log built
        // again by its controller the same day offers it no more, which the game server refuses too; a day later (the game's clock
        // moved on, the claim made yesterday at this hour) it offers it again.
        [Fact]
        public void DailyRewardIsClaimedOnceADayFromTheActivityLog()
        {
            System.Net.HttpListener server = ScreensTests.StartServer(world => { });
            string persistent = NewFolder();
            try
            {
                string log = ScreensTests.AtTheMenu(server, persistent, "wait 1000\nclick OK\nwait 100\nclick DailyRewardInfoButton\nwait 100\nscreen\n"
                    + "click InfoPopupClose\nwait 100\nclick DailyRewardTodayCollect\nwait 300\nquit\n");

                Assert.Contains("_text text=\"Come back each day for the next reward.\"", log); // the rules, from the widget's info button
                Assert.Contains("GET /api/v2/reward/daily -> 200", log);
                Assert.Equal(525, ApplicationContextProxy.UserProfile.Currency.Soft);
                ActivityLogController controller = Object.FindObjectOfType<ActivityLogController>();
                controller.StartCoroutine(controller.RefreshActivityLog());
                Frames(100);
                Assert.False(GameObject.Find("DailyRewardTodayCollect").GetComponent<Button>().interactable);
                IEnumerator<IServiceRequestStatus> again = ProfileService.ClaimDailyReward();
                ScreensTests.RunUntil(() => !again.MoveNext() || !again.Current.IsActive);
                Assert.Equal(ServiceRequestStatusState.Error, again.Current.State);
                Assert.Equal(525, ApplicationContextProxy.UserProfile.Currency.Soft);

                NetworkTime.SetNetworkTime(NetworkTime.UtcTimestamp() + 86400000L);
                controller.StartCoroutine(controller.RefreshActivityLog());
                Frames(100);
                Assert.True(GameObject.Find("DailyRewardTodayCollect").GetComponent<Button>().interactable);
            }
            finally
            {
                NetworkTime.SetNetworkTime(System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()); // the stand-in's clock, as the boot set it
                ScreensTests.Finish(server, persistent);
            }
        }
        // The inbox's message dismissed by its second button (the widget factory's Dismiss action): the game server deletes it for the
        // player, and the log built again after it no longer lists it.
        [Fact]
        public void DismissedMessageLeavesTheInbox()
        {
            System.Net.HttpListener server = ScreensTests.StartServer(world => { });
            string persistent = NewFolder();
            try
            {
                string log = ScreensTests.AtTheMenu(server, persistent, "wait 1000\nclick OK\nwait 100\nclick _inboxToggle\nwait 100\nclick Dismiss\nwait 300\nscreen\nquit\n");

                int dismissed = log.IndexOf("DELETE /api/v1/messages/MSG_WELCOME/users -> 200");
                Assert.True(dismissed > 0);
                Assert.DoesNotContain("Welcome, planeswalker", log.Substring(dismissed));
            }
            finally
            {
                ScreensTests.Finish(server, persistent);
            }
        }
        // A settings toggle (the music's), joined to its view's method, keeps its value after the settings are left and entered again:
        // the game's audio wrote its default (on), the tap turns it off, and the view entered again reads it off.
        [Fact]
        public void SettingsToggleKeepsItsValue()
        {
            System.Net.HttpListener server = ScreensTests.StartServer(world => { });
            string persistent = NewFolder();
            try
            {
                string log = ScreensTests.AtTheMenu(server, persistent, "wait 1000\nclick OK\nwait 100\nclick SettingsButton\nwait 300\nscreen\nclick SettingsAudioViewMX\nwait 30\n"
                    + "click HomeButton\nwait 300\nclick SettingsButton\nwait 300\nscreen\nquit\n");

                Assert.Contains("SettingsAudioViewMX [x]", log);
                Assert.False(GameObject.Find("SettingsAudioViewMX").GetComponent<Toggle>().isOn);
            }
            finally
            {
                ScreensTests.Finish(server, persistent);
            }
        }
        // The profile's avatar and title picked (README's commands: a new guest's name first): each pick is saved on the game server, and
        // the profile read back has the second avatar and the Duelist title.
        [Fact]
        public void AvatarAndTitlePickedAreSavedAndReadBack()
        {
            System.Net.HttpListener server = ScreensTests.StartServer(world => { });
            string persistent = NewFolder();
            try
            {
                string log = ScreensTests.AtTheMenu(server, persistent, "wait 1000\nclick OK\nwait 100\nclick ProfileButton\nwait 300\ntype PlayerNameInput Profiler1\n"
                    + "click PlayerNameContinue\nwait 300\nclick ChangeAvatarButton\nwait 200\nclick AvatarTile#2\nclick m_pSelectAvatarButton\nwait 200\n"
                    + "click ChangeTitleButton\nwait 200\nclick Duelist\nclick m_pSelectTitleButton\nwait 300\nclick CloseProfileButton\nwait 300\nquit\n");
                Assert.True(log.LastIndexOf("[state] MainMenuState") > log.LastIndexOf("[state] PlayerProfileState"), log); // one close leaves the profile

                Assert.Equal(ServiceRequestStatusState.Success, ServicesTests.Done(ProfileService.LoadProfile()).State);
                PRIDEREN.Data.PlayerCustomData custom = ApplicationContextProxy.UserProfile.GetCustomData();
                Assert.Equal(new[] { "AVATAR_2", "TITLE_DUELIST" }, new[] { custom.Avatar, custom.Title });
            }
            finally
            {
                ScreensTests.Finish(server, persistent);
            }
        }
        // The menu's VIP area, locked for a player without a membership, opens the vault's member tab; its plan's buy goes to the
        // device's store, whose stand-in answers unpaid: the purchase is cancelled and no membership is given.
        [Fact]
        public void VipAreaPlanBoughtUnpaidGivesNoMembership()
        {
            System.Net.HttpListener server = ScreensTests.StartServer(world => { });
            string persistent = NewFolder();
            try
            {
                string log = ScreensTests.AtTheMenu(server, persistent, "wait 1000\nclick OK\nwait 100\nclick MemberAreaLockedButton\nwait 300\n"
                    + "click SubscriptionPlanBuy\nwait 300\nscreen\nquit\n");

                Assert.True(log.IndexOf("PURCHASE CANCELED") > log.IndexOf("[state] ProcessProductTransactionState"), log);
                Assert.False(ApplicationContextProxy.UserProfile.Vip.IsActive());
            }
            finally
            {
                ScreensTests.Finish(server, persistent);
            }
        }
        // The settings' chat notification toggle, joined to its view's method, is saved in PlayerPrefs: on by default, the tap turns it
        // off, and the settings entered again show it off.
        [Fact]
        public void ChatNotificationToggleKeepsItsValue()
        {
            System.Net.HttpListener server = ScreensTests.StartServer(world => { });
            string persistent = NewFolder();
            try
            {
                ScreensTests.AtTheMenu(server, persistent, "wait 1000\nclick OK\nwait 100\nclick SettingsButton\nwait 300\nclick SettingsChatNotificationToggle\nwait 30\n"
                    + "click HomeButton\nwait 300\nclick SettingsButton\nwait 300\nquit\n");

                Assert.False(GameObject.Find("SettingsChatNotificationToggle").GetComponent<Toggle>().isOn);
            }
            finally
            {
                ScreensTests.Finish(server, persistent);
            }
        }
        // Rate-me, asked once per version: with the data set asking after no win streak, story mode brings it up; its stars and store
        // button rate this version and its close leaves it. The next run (a new session) enters story mode without it.
        [Fact]
        public void RateMeIsAskedOncePerVersion()
        {
            System.Net.HttpListener server = ScreensTests.StartServer(world => world["gameConfiguration"]["rate_me_win_streak"] = "0");
            string persistent = NewFolder();
            try
            {
                string log = ScreensTests.AtTheMenu(server, persistent, "wait 1000\nclick OK\nwait 100\nclick StoryModeButton\nwait 400\nscreen\nclick RateMeStar5\nclick RateMeValidate\n"
                    + "click RateMeGoToStore\nclick RateMeClose\nwait 200\nscreen\nquit\n");

                Assert.Contains("[state] RateMeState", log);
                var second = new System.Text.StringBuilder();
                List<string> states = ScreensTests.Play("wait 1000\nclick StoryModeButton\nwait 400\nquit\n", second, "--server", "http://127.0.0.1:" + ScreensTests.Port(server) + "/", "--persistent", persistent);
                Assert.Contains("StoryModeState", states);
                Assert.DoesNotContain("RateMeState", states);
            }
            finally
            {
                ScreensTests.Finish(server, persistent);
            }
        }
    }
}
