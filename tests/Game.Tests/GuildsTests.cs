using System.Collections.Generic;
using System.Linq;
using PRIDEREN.Service;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The guild and social screens' jobs, played through the player's Main from the main menu, as README's commands play them.
    public class GuildsTests
    {
        // The returning player (ScreensTests.AtTheMenu) runs the script from the main menu against a game server of its own (its data set
        // changed by edit, if given); check gets the run's log while the game and the server are still up.
        static void FromMainMenu(string script, System.Action<string> check, System.Action<Newtonsoft.Json.Linq.JObject> edit = null)
        {
            System.Net.HttpListener server = ScreensTests.StartServer(edit ?? (world => { }));
            string persistent = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "guilds-" + System.Guid.NewGuid());
            try
            {
                check(ScreensTests.AtTheMenu(server, persistent, "wait 600\nclick OK\nwait 100\n" + script + "quit\n"));
            }
            finally
            {
                ScreensTests.Finish(server, persistent);
            }
        }

        // The texts of the active rows under a list.
        static List<string[]> Rows(string list)
        {
            return GameObject.Find(list + "Content").GetComponentsInChildren<Lorrorio.UI.ListViewItemBase>()
                .Select(row => row.GetComponentsInChildren<Component>().Select(c => c is UnityEngine.UI.Text ? ((UnityEngine.UI.Text)c).text
                    : c is TMPro.TMP_Text ? ((TMPro.TMP_Text)c).text : null).Where(t => t != null).ToArray()).ToList();
        }

        // A search by name lists the data set's guild; its row opens its profile, whose join button makes the player a member,
        // listed third of three by score (the game server's rank from 0, shown plus one); a member's row opens that player's profile.
        [Fact]
        public void SearchByNameThenJoinButtonJoinsTheGuild()
        {
            FromMainMenu("click GuildsButton\nwait 600\ntype PlayerNameInput Guilder1\nclick PlayerNameContinue\nwait 300\n" +
                "click SearchTab\nwait 200\nclick ByNameTab\ntype _searchName Vanguard\nwait 200\n" +
                "click GuildItem(Clone)#3\nwait 100\nclick JoinButton\nwait 300\nclick _okButton\nclick m_pOpenProfile#1\nwait 400\nscreen\n" +
                "click m_pCloseButton\nwait 300\n", log =>
            {
                Assert.Contains("GET /api/v2/guilds?name=Vanguard -> 200", log);
                // The first member's profile (its guild asked by its id), closed back to the guilds.
                Assert.Contains("_nameText text=\"Dara\"", log);
                Assert.Contains("GET /api/v2/player-guild/4 -> 200", log);
                Assert.Contains("[state] GuildsState", log.Substring(log.LastIndexOf("[state] PlayerProfileState")));
                Assert.DoesNotContain("NullReferenceException", log);
                Assert.Equal("IronVanguard", ApplicationContextProxy.UserProfile.PlayerGuild.Name);
                string[] me = Rows("YourGuildMembers").Single(row => row.Contains(ApplicationContextProxy.UserProfile.Username));
                Assert.Equal("3", me[0]);
            });
        }

        // The top guilds tab lists the guilds ranked by their members' scores (a data set whose last guild, the private one, scores most).
        [Fact]
        public void TopGuildsTabListsTheGuildsByScore()
        {
            FromMainMenu("click GuildsButton\nwait 600\nclick TopGuildsTab\nwait 300\n", log =>
                Assert.Equal(new[] { "1 MoonCircle 2000", "2 StormRiders 1360", "3 IronVanguard 550" }, Rows("TopGuildList").Select(row => string.Join(" ", row))),
                world => world["guilds"][2]["members"][0]["score"] = 2000);
        }

        // A guild's only member leaves it (the info's leave button, confirmed): the player has no guild, and the guild is gone, so
        // its name is free for a guild created again, whose logo its leader changes (an edit token bought with gems).
        [Fact]
        public void LeaveButtonLeavesTheGuildAndItsNameIsFreeAgain()
        {
            const string create = "click CreateGuildButton\nwait 100\ntype GuildNameInput GemWardens\nclick CreateButton\nwait 300\nclick _okButton\n";
            FromMainMenu("click GuildsButton\nwait 600\n" + create + "click GuildInfoButton\nwait 100\nclick LeaderLeaveButton\nwait 100\n" +
                "click _confirmButton\nwait 300\nscreen\nclick _okButton\n" + create + "click GuildInfoButton\nwait 100\nclick GuildNextIconButton\nclick SaveGuildButton\nwait 300\nclick _confirmButton\nwait 300\n", log =>
            {
                Assert.Contains("You left GemWardens.", log);
                Assert.Equal(2, log.Split("POST /api/v2/guilds -> 200").Length - 1);
                Assert.Equal("GemWardens", ApplicationContextProxy.UserProfile.PlayerGuild.Name);
                Assert.Equal("GUILD_ICON_2", ApplicationContextProxy.UserProfile.PlayerGuild.IconId);
            });
        }

        // Each of a leader's changes buys an edit token with the guest's gems (20, two tokens) and spends it; a third, with no token
        // and too few gems, gets the popup and no request (the first spent token came back with the second's purchase: sent, 402).
        [Fact]
        public void GuildChangeWithNoTokenAndTooFewGemsSendsNothing()
        {
            const string change = "click GuildInfoButton\nwait 100\nclick GuildNextIconButton\nclick SaveGuildButton\nwait 300\n";
            const string paid = change + "click _confirmButton\nwait 300\nclick _okButton\n";
            FromMainMenu("click GuildsButton\nwait 600\nclick CreateGuildButton\nwait 100\ntype GuildNameInput GemWardens\nclick CreateButton\nwait 300\nclick _okButton\n" +
                paid + paid + change + "screen\n", log =>
            {
                Assert.Equal(2, log.Split("PUT /api/v2/guilds/").Length - 1);
                Assert.Contains("_popupMessage text=\"You have not enough gems.\"", log);
            });
        }

        // A data-set player's referral code typed on the social screen is accepted (the friend's code field goes) and its card shown
        // on the reward screen; the same code a second time is refused.
        [Fact]
        public void ReferralCodeIsAcceptedOnceThenRefused()
        {
            FromMainMenu("click SocialButton\nwait 400\ntype ReferralCodeInput AYLA2REF\nclick ValidateCodeButton\nwait 300\n", log =>
            {
                Assert.Contains("POST /api/v1/player/referral/AYLA2REF -> 200", log);
                Assert.Null(GameObject.Find("ReferralCodeInput"));
                Assert.NotNull(GameObject.Find("RewardCard").GetComponentInChildren<UGUIDetailedCardView>());
                IEnumerator<IServiceRequestStatus> again = ProfileService.ValidateReferralCode("AYLA2REF");
                ScreensTests.RunUntil(() => !again.MoveNext() || !again.Current.IsActive);
                Assert.Equal(409, ((ServiceRequestStatus)again.Current).Error.StatusCode);
            });
        }
    }
}
