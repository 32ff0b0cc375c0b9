using System;
using System.Collections.Generic;
using PRIDEREN.Controller;
using PRIDEREN.Model;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ProgressionTests
    {
        // A player's typed input to the player's Main: commands, and between them what the test does in the game (run when Main
        // reads the next line).
        sealed class Typed : System.IO.TextReader
        {
            readonly Queue<object> _lines;
            public Typed(params object[] lines) { _lines = new Queue<object>(lines); }
            public override string ReadLine()
            {
                while (_lines.Count > 0 && _lines.Peek() is Action) ((Action)_lines.Dequeue())();
                return _lines.Count > 0 ? (string)_lines.Dequeue() : null;
            }
        }

        // The running match won as GameController ends it: the opponent's health taken to 0 (PlayerController.DoTakeDamage).
        static void Win()
        {
            PlayerController opponent = GameController.Instance.GetPlayerControllers()[1];
            opponent.StartCoroutine(opponent.DoTakeDamage(DamageInstance.CreateFromPool(opponent.Player.Health)));
        }

        // Runs a new guest from the player's Main against the stand-in (the boot as README's start takes it, then the test's lines).
        static List<string> NewGuest(Action test, params object[] lines)
        {
            System.Net.HttpListener server = ScreensTests.StartServer(world => { });
            string persistent = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "progression-" + Guid.NewGuid());
            try
            {
                KeyChainBinding.DeleteKeyChainData(null);
                var script = new List<object> { "click GuestButton", "wait 2000", "click Accept", "click Confirm", "wait 2000" };
                script.AddRange(lines);
                script.Add("quit");
                List<string> states = ScreensTests.Play(new Typed(script.ToArray()), new System.Text.StringBuilder(), "--server", "http://127.0.0.1:" + ScreensTests.Port(server) + "/", "--persistent", persistent);
                test();
                return states;
            }
            finally
            {
                ScreensTests.Finish(server, persistent);
            }
        }

        // A new guest's story: the first trial won and its menu button taken to the plane's next encounter, ENC_02, won too. The game
        // server answers the win from the data set (75 gold, 15 experience): the gold reaches the profile, the experience the
        // planeswalker (10 + 15) and the cards of the deck played, whose experience the progression screen shows (10 cards, 15 each).
        [Fact]
        public void StoryWinRewardsReachTheProfileAndTheProgressionScreen()
        {
            int soft = 0;
            string planeswalker = null;
            NewGuest(() =>
            {
                Assert.Equal("ENC_02", ApplicationContextProxy.Encounter.Id);
                Assert.Equal(soft + 75, ApplicationContextProxy.UserProfile.Currency.Soft);
                Assert.Equal(25, ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkerByStaticId(planeswalker).TotalExperience);
                TMPro.TextMeshProUGUI total = (TMPro.TextMeshProUGUI)typeof(PlayerProgressController).GetField("_totalExp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .GetValue(UnityEngine.Object.FindObjectOfType<PlayerProgressionContext>().controller);
                ScreensTests.RunUntil(() => total.text != "");
                Assert.Equal("150", total.text);
            }, (Action)Win, "wait 900", "click _menuButton", "wait 1500",
            (Action)(() => { soft = ApplicationContextProxy.UserProfile.Currency.Soft; planeswalker = ApplicationContextProxy.Encounter.SelectedPlaneswalker.StaticId; Win(); }), "wait 2000");
        }

        // The progression screen raised with no parameters (in the first trial) shows no progress but its close button still closes it.
        [Fact]
        public void ProgressionScreenWithoutParametersCloses()
        {
            NewGuest(() => Assert.Null(UnityEngine.Object.FindObjectOfType<PlayerProgressionContext>()),
                (Action)(() =>
                {
                    ApplicationContextProxy.ApplicationEventDispatcher.ParameterObject = null;
                    ApplicationContextProxy.ApplicationEventDispatcher.TriggerEvent(PRIDEREN.Events.ApplicationEvents.ShowPlayerProgression);
                }), "wait 300", (Action)(() => Assert.NotNull(UnityEngine.Object.FindObjectOfType<PlayerProgressionContext>())), "click ProgressionCloseButton", "wait 300");
        }

        // The first plane's last encounter, ENC_03, won from story mode after the trials unlocks the second plane (the data set's
        // planeUnlocks): locked before (its item enters nothing), entered after the win.
        [Fact]
        public void StoryLastEncounterWonUnlocksTheSecondPlane()
        {
            Func<string> planeName = () => GameObject.Find("_planeName")?.GetComponent<TMPro.TextMeshProUGUI>().text;
            NewGuest(() =>
            {
                Assert.True(ApplicationContextProxy.UserProfile.Progression.GetPlanes()[1].Unlocked);
                Assert.Equal("Drowned Coast", planeName());
            }, (Action)Win, "wait 900", "click _menuButton", "wait 1500", (Action)Win, "wait 3000", "click ProgressionCloseButton", "wait 300", "click TierUpCloseButton", "wait 300",
                "click _menuButton", "wait 1500", "click CloseButton", "wait 300", "click PlaneItem(Clone)#2", "wait 300",
                (Action)(() => { Assert.False(ApplicationContextProxy.UserProfile.Progression.GetPlanes()[1].Unlocked); Assert.Null(planeName()); }),
                "click PlaneItem(Clone)#1", "wait 300", "click EncounterNode(Clone)#3", "wait 300", "click PlayButton", "wait 1500",
                (Action)Win, "wait 3000", "click ProgressionCloseButton", "wait 300", "click _menuButton", "wait 1500", "click PlaneItem(Clone)#2", "wait 300");
        }

        // In the first trial, the user's planeswalker view opens its fullscreen view, whose ability button (Sunburst: 2 damage to the
        // opponent, cost 5) is refused without the charge and, once the charge is there (the pool as matched planeswalker gems fill
        // it), casts the ability: the opponent's health drops by 2. First a tap on a hand card opens its fullscreen view (the card on a
        // backdrop), which a tap on the backdrop closes.
        [Fact]
        public void PlaneswalkerAbilityIsCastWithItsChargeAndRefusedWithout()
        {
            PlayerController opponent = null;
            NewGuest(() => Assert.Equal(26, opponent.Player.Health),
                "click Card#1", "wait 60", (Action)(() => Assert.NotNull(GameObject.Find("Backdrop(Clone)").GetComponentInChildren<PRIDEREN.View.UGUICardView>())),
                "click Backdrop(Clone)", "wait 60", (Action)(() => Assert.Null(GameObject.Find("Backdrop(Clone)"))), "click _leftPlaneswalkerView", "click AbilityButton0", "wait 100",
                (Action)(() =>
                {
                    opponent = GameController.Instance.GetPlayerControllers()[1];
                    Assert.Equal(28, opponent.Player.Health);
                    GameController.Instance.GetHumanPlayer().PlaneswalkerAbilityController.PlaneswalkerAbilityPool.AddMana(5);
                }),
                "click FullscreenCloseButton", "wait 30", "click _leftPlaneswalkerView", "click AbilityButton0", "wait 300");
        }

        // In ENC_02, past the trials, a hand card dropped on the trash can opens the exile popup: cancel keeps it in the hand, confirm
        // exiles it. Then Holy Light, cast with an opponent's creature (toughness 4) on the battlefield, opens the target selection
        // ("Deal damage"), where the first creature's select button and the select button apply its 3 damage to that creature.
        [Fact]
        public void HandCardIsExiledOnConfirmAndHolyLightHitsThePickedCreature()
        {
            PlayerController human = null, opponent = null;
            Card exiled = null, creature = null;
            int hand = 0, toughness = 0;
            NewGuest(() => Assert.Equal(toughness - 3, creature.GetComponent<Creature>().CurrentToughness),
                (Action)Win, "wait 900", "click _menuButton", "wait 1500",
                (Action)(() => { human = GameController.Instance.GetHumanPlayer(); hand = human.Player.Hand.Count; }), "drop Card#1 TrashCan", "wait 10", "click ExileCancelButton", "wait 30",
                (Action)(() => { Assert.Equal(hand, human.Player.Hand.Count); Assert.Equal(0, human.Player.Exile.Count); }), "drop Card#1 TrashCan", "wait 10", "click ExileConfirmButton", "wait 60",
                (Action)(() =>
                {
                    Assert.Equal(1, human.Player.Exile.Count);
                    exiled = human.Player.Exile.GetFirst();
                    Assert.Equal(hand - 1, human.Player.Hand.Count);
                    Assert.False(human.Player.Hand.Contains(exiled));
                    opponent = GameController.Instance.GetPlayerControllers()[1];
                    creature = opponent.Player.Library.FindCards(c => c.IsCreature && c.GetComponent<Creature>().MaxToughness > 3)[0];
                    opponent.StartCoroutine(opponent.CardController.DoCastCard(creature));
                }), "wait 200",
                (Action)(() =>
                {
                    Assert.True(opponent.Player.IsCardInBattlefield(creature));
                    toughness = creature.GetComponent<Creature>().CurrentToughness;
                    Card light = human.Player.Hand.FindCardByStaticID("W08") ?? human.Player.Library.FindCardByStaticID("W08");
                    human.StartCoroutine(human.CardController.DoCastCard(light));
                }), "wait 100",
                (Action)(() => { Assert.Equal("Deal damage", GameObject.Find("TargetTitle").GetComponent<UnityEngine.UI.Text>().text); Assert.Equal(toughness, creature.GetComponent<Creature>().CurrentToughness); }),
                "click __SelectButton#1", "click TargetSelectButton", "wait 200");
        }

        // The story's first two encounters won: the second takes white's colour mastery (its planeswalkers' experience, 25) past the
        // first tier (20), whose tier-up screen follows the progression screen; then the menu button goes to the main menu. On the deck
        // screen the first planeswalker's level button, held, buys its experience (the planeswalker_experience product, a soft coin
        // a point) past its next level (100 in all): the game server takes the coins, the planeswalker's level rises and the
        // level-up screen opens (the planeswalker held, its header shows no buy button, nor as the screen opens). A story encounter it then abandons leaves it a tenth of the health it had, out of its levelled maximum.
        [Fact]
        public void PlaneswalkerLevelsUpFromTheDeckScreen()
        {
            int soft = 0, xp = 0;
            Func<Planeswalker> sun = () => ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkerByStaticId("PW_SUN");
            List<string> states = NewGuest(() =>
            {
                Assert.True(sun().Level >= 2);
                Assert.Equal(soft - ApplicationContextProxy.UserProfile.Currency.Soft, sun().TotalExperience - xp);
                Encounter encounter = ApplicationContextProxy.UserProfile.Progression.GetPlanes()[0].GetEncounters()[0];
                encounter.SelectedPlaneswalker = sun();
                encounter.SelectedDeck = ApplicationContextProxy.UserProfile.CurrentDeck;
                int hp = sun().CurrentHp;
                ServicesTests.Done(PRIDEREN.Service.GameService.StartEncounter(encounter));
                ServicesTests.Done(PRIDEREN.Service.GameService.AbandonStoryEncounter(0));
                ServicesTests.Done(PRIDEREN.Service.ProfileService.LoadProfile());
                Assert.Equal(Mathf.RoundToInt(hp * 0.1f), sun().CurrentHp);
            }, (Action)Win, "wait 900", "click _menuButton", "wait 1500", (Action)Win, "wait 3000", "click ProgressionCloseButton", "wait 300", "click TierUpCloseButton", "wait 300", "click _menuButton",
                "wait 1500", "click CloseButton", "wait 300", "click DeckBuildingButton", "wait 600", (Action)(() => Assert.Null(GameObject.Find("_buyButton"))), "click PlaneswalkerItem(Clone)", "wait 300",
                (Action)(() => { Assert.Null(GameObject.Find("_buyButton")); soft = ApplicationContextProxy.UserProfile.Currency.Soft; xp = sun().TotalExperience; }), "hold LevelButton 60", "wait 300");
            Assert.Contains("TierUpState", states);
            Assert.Contains("LevelUpState", states);
        }

        // A returning player's planeswalker, left hurt by the first trial (which the first run started; won, 10 of its 30 kept by the game
        // server), starts the plane's next encounter and quits it from the in-match menu (its button, Quit, the confirm popup's yes; its settings tab shows the
        // profile's auto-cast, all on): the encounter is abandoned on the game server, and the planeswalker keeps a tenth of the 20 it had.
        [Fact]
        public void StoryEncounterQuitFromTheMatchMenuLeavesATenthOfTheHealth()
        {
            System.Net.HttpListener server = ScreensTests.StartServer(world => { });
            string persistent = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "progression-" + Guid.NewGuid());
            try
            {
                ScreensTests.AtTheMenu(server, persistent, "wait 600\nquit\n");
                Planeswalker sun = ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkerByStaticId("PW_SUN");
                sun.TakeDamage(10);
                ServicesTests.Done(PRIDEREN.Service.GameService.EndEncounter(ApplicationContextProxy.UserProfile.Progression.GetPlanes()[0].GetEncounters()[0], sun, new List<EncounterObjective>(), true));

                var log = new System.Text.StringBuilder();
                ScreensTests.Play("wait 600\nclick OK\nclick StoryModeButton\nwait 400\nclick PlaneItem(Clone)#1\nwait 300\nclick EncounterNode(Clone)#2\nwait 300\n"
                    + "click PlayButton\nwait 1500\nclick GameMenuButton\nwait 60\nscreen\nclick SettingsTab\nwait 60\nscreen\nclick QuitButton\nclick QuitConfirmYes\nwait 1500\nquit\n",
                    log, "--server", "http://127.0.0.1:" + ScreensTests.Port(server) + "/", "--persistent", persistent);
                Assert.Matches(@"BattleLogPlayerTurnName text=""Sun Warden""[\s\S]*BattleLogPlayerEntryText text=""You drew \w", log.ToString());
                Assert.Matches(@"AutoCastCreatureToggle \[x\]\s+AutoCastSupportsToggle \[x\]\s+AutoCastSpellsToggle \[x\]", log.ToString());
                Assert.Contains("DELETE /api/v1/encounters/abandon -> 200", log.ToString());
                Assert.Equal(2, ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkerByStaticId("PW_SUN").CurrentHp);
            }
            finally
            {
                ScreensTests.Finish(server, persistent);
            }
        }
    }
}
