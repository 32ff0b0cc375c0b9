using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using PRIDEREN.Service;
using Xunit;

namespace Game.Tests
{
    public class EventsTests
    {
        static void Done(IEnumerator<IServiceRequestStatus> request)
        {
            ScreensTests.RunUntil(() => !request.MoveNext() || !request.Current.IsActive);
            Assert.Equal(ServiceRequestStatusState.Success, request.Current.State);
        }

        // A returning player, named as the events ask a new guest, joins the event from its list; its fight's deck is assigned through
        // the prefight, and a fight won as the result screen saves it (EventService), its damage kept by the planeswalker. Launched
        // again, the rules show the event's time left, the rank button's leaderboard ranks the event's players by points, the reward screen's claim button claims the
        // reached tier, whose reward lands once (a second claim is refused), and the quick battle's play button matchmakes the
        // fight (the fighting node controller) against the data set's player who joined the event with the nearest points; its
        // view ranks the player in the event's room; a deck transferred onto a saved event deck asks first, and a cancel keeps it.
        [Fact]
        public void EventFightIsMatchedAgainstADataSetPlayerAndAReachedTierIsClaimedOnce()
        {
            System.Net.HttpListener server = ScreensTests.StartServer(world => { });
            string url = "http://127.0.0.1:" + ScreensTests.Port(server) + "/";
            string persistent = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "events-" + System.Guid.NewGuid());
            try
            {
                // Before a deck is assigned the fight offers no play (the tap finds no full play button); Sun Warden's deck, the second,
                // is assigned through the prefight (the first, the theme deck's, would claim it).
                string assigned = ScreensTests.AtTheMenu(server, persistent, "wait 1000\nclick OK\nwait 100\nclick EventsButton\nwait 400\ntype PlayerNameInput Arena1\n"
                    + "click PlayerNameContinue\nwait 300\nclick _joinButton\nwait 300\nclick RewardsCloseButton\nwait 100\nclick _playButton\nwait 300\nscreen\nclick _playButtonFull\nwait 100\n"
                    + "click _playButtonSwitchDeck\nwait 300\nclick PrefightPlaneswalker(Clone)#1\nwait 300\nclick Deck_smallUseButton#2\nwait 300\nquit\n");
                Assert.DoesNotContain("Exception:", assigned);
                Assert.Contains("_playerName text=\"???\"", assigned); // no opponent yet
                Assert.Contains("PUT /api/v2/events/1/%5B%22EVT_ARENA_1%22%5D/deck -> 200", assigned);
                var profile = ApplicationContextProxy.UserProfile;
                PRIDEREN.Model.GameEvent arena = profile.JoinedEvents[0];
                Done(EventService.StartEventEncounter(profile.CurrentPlaneswalker.Id, null, "EVT_ARENA_1", arena.Id, null, false));
                int hurt = profile.CurrentPlaneswalker.DamageTaken;
                Done(EventService.EndEventEncounter(new GameStats() { Win = true, DamagesTaken = 2 }, false));
                Assert.Equal(hurt + 2, ApplicationContextProxy.UserProfile.CurrentPlaneswalker.DamageTaken);
                int soft = profile.Currency.Soft;
                // A saved one-card event deck of Sun Warden (kept in the persistent folder), which the prefight's transfer below asks to replace.
                string folder = UnityEngine.EngineLoop.PersistentFolder;
                UnityEngine.EngineLoop.PersistentFolder = persistent;
                profile.EventDecks.SetDeck(arena, "EVT_ARENA_1", "PW_SUN", new List<string> { "W01" });
                profile.PersistEventDecks();
                UnityEngine.EngineLoop.PersistentFolder = folder;

                var log = new System.Text.StringBuilder();
                ScreensTests.Play("wait 1000\nclick EventsButton\nwait 400\nclick _rulesButton\nwait 100\nscreen\nclick EventRulesPopupClose\nwait 100\nclick _rankButton\nwait 300\nscreen\nclick RewardsCloseButton\nwait 100\n" +
                    "click _rewardsButton\nwait 100\nclick ClaimButton\nwait 100\nclick ClaimButton\nwait 100\n" +
                    "click Cancel\nwait 100\nclick RewardsCloseButton\nwait 100\nclick _joinedButton\nwait 100\nclick _playButton\nwait 300\nscreen\n" +
                    "click _playButtonSwitchDeck\nwait 300\nclick PrefightPlaneswalker(Clone)#1\nwait 300\nclick Deck_smallTransferButton\nwait 100\nclick DeckItem(Clone)#1\nwait 300\nscreen\nclick Cancel\nwait 300\nquit\n",
                    log, "--server", url, "--persistent", persistent);
                string text = log.ToString();
                // The row's rules button opens the event's rules (closed, the rank button is reached).
                Assert.Contains("_rulesText text=\"Win fights in Arena to score.\"", text);
                Assert.Contains("_duration text=\"Ends in 6 days\"", text); // the running event's time left
                // The rank button's leaderboard: the event's room ranked by points, the player third with its win's 10.
                Assert.Contains("_rankButtonText text=\"3\"", text);
                Assert.Equal(new[] { "Mira 1 40", "Oren 2 20", "Arena1 3 10", "Tamsin 4 0" }, Regex.Matches(text,
                    "_playerName text=\"(\\w+)\"\\s+_rank text=\"(\\d+)\"\\s+_score text=\"(\\d+)\"").Cast<Match>().Take(4).Select(m => m.Groups[1] + " " + m.Groups[2] + " " + m.Groups[3]));
                Assert.Contains("POST /api/v2/userevents/1/claim -> 200", text);
                Assert.Contains("POST /api/v2/userevents/1/claim -> 409", text);
                Assert.Equal(soft + 100, ApplicationContextProxy.UserProfile.Currency.Soft);
                // Oren (20 points) and Tamsin (0) are as near as the player's 10 points: the first to have joined is picked.
                Assert.Contains("GET /api/v2/events/1/EVT_ARENA_1/match -> 200", text);
                Assert.Contains("_playerName text=\"Oren\"", text);
                // The quick battle's rank among the event's room: the data set's three players and the player.
                Assert.Contains("_rank text=\"Rank 3/4\"", text);
                Assert.DoesNotContain("_finishedRank", text);
                // A transfer onto the saved event deck asks first; cancelled, the saved deck is kept.
                Assert.Contains("_title text=\"Replace the event deck?\"", text);
                Assert.Single(ApplicationContextProxy.UserProfile.EventDecks.GetDeck(ApplicationContextProxy.UserProfile.JoinedEvents[0], "EVT_ARENA_1", "PW_SUN").Cards);
            }
            finally
            {
                ScreensTests.Finish(server, persistent);
            }
        }
    }
}
