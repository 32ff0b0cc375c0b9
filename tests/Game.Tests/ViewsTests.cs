using System.Collections.Generic;
using System.Reflection;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.View;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ViewsTests
    {
        static GameObject LoadScene(string scene, params ObjectSpec[] roots)
        {
            ContentTable.Scenes.Add(new KeyValuePair<string, ObjectSpec[]>(scene, roots));
            SceneManager.LoadScene(scene, LoadSceneMode.Additive);
            EngineLoop.RunFrame();
            return GameObject.Find(roots[0].Name);
        }

        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        // A board as the encounter would deal it (Board.Create needs a running encounter): gem types in rows.
        static Board MakeBoard(int width, int height)
        {
            GemType[] types = { GemType.Red, GemType.Blue, GemType.Green, GemType.White, GemType.Black };
            var gems = new List<Gem>();
            for (int i = 0; i < width * height; i++) gems.Add(new Gem { Type = types[(i + i / width) % types.Length] });
            var board = new Board();
            SetField(board, "_width", width);
            SetField(board, "_height", height);
            SetField(board, "_gems", gems);
            return board;
        }

        static void SetField(object o, string name, object value)
        {
            o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
        }

        // The board view lays out one gem view a cell and shows each cell's gem; a swipe from a gem to its right
        // asks the board's dispatcher for that swap, and the board controller answering it (as GameController does
        // in a match) swaps the two gems on the board.
        [Fact]
        public void BoardViewShowsTheBoardsGemsAndASwipeReachesTheBoardController()
        {
            var boardSpec = new ObjectSpec("ViewsBoard", "BoardView", "BoardController");
            var factory = new ObjectSpec("ViewsBoardFactory", "BoardViewFactory");
            factory.Values["prefabGem"] = "ViewsGemPrefab";
            factory.Values["prefabBoardSlot"] = "ViewsSlotPrefab";
            GameObject go = LoadScene("views_board", boardSpec, factory,
                new ObjectSpec("ViewsGemPrefab", "GemView"), new ObjectSpec("ViewsSlotPrefab", "BoardSlotView"));
            var view = go.GetComponent<BoardView>();
            var controller = go.GetComponent<BoardController>();
            var dispatcher = new GlobalEventDispatcher();
            controller.Board = MakeBoard(7, 7);
            controller.BoardView = view;
            controller.BoardEventDispatcher = dispatcher;
            controller.Animated = false;
            view.BoardEventDispatcher = dispatcher;
            Board board = controller.Board;

            view.SetWidth(board.Width);
            view.SetHeight(board.Height);
            controller.UpdateView(true);
            EngineLoop.RunFrame();
            for (int y = 0; y < board.Height; y++)
                for (int x = 0; x < board.Width; x++)
                    Assert.Equal(board.Gems[y * board.Width + x].Type, view.GemViews[x, y].Type);

            dispatcher.OnSwapGems.AddListener((a, b, ai) => controller.StartCoroutine(controller.DoSwapGems(a, b)));
            GemType first = board.Gems[0].Type, second = board.Gems[1].Type;
            GemView gem = view.GemViews[0, 0];
            Input.SetMouseButton(0, true);
            gem.OnPointerExit(new PointerEventData(null) { pointerPress = gem.gameObject, pressPosition = new Vector2(100, 100), position = new Vector2(140, 100) });
            Input.SetMouseButton(0, false);
            EngineLoop.RunFrame();

            Assert.Equal(second, board.Gems[0].Type);
            Assert.Equal(first, board.Gems[1].Type);
        }

        // A card tile fills its name from the card's title, its cost from the mana it costs and, for a creature, its
        // power and toughness from its stats.
        [Fact]
        public void CardViewShowsTheCardsNameCostAndPowerFromItsCardData()
        {
            GameObject go = LoadScene("views_card", new ObjectSpec("ViewsCardTile", "UGUICardDataHook"), new ObjectSpec("ViewsIcons", "IconFactory"));
            var hook = go.GetComponent<UGUICardDataHook>();
            var entity = new Entity(System.Guid.NewGuid());
            var card = entity.AddComponent<CardData>();
            card.Title = "Grizzly Bears";
            card.Types = new List<CardType> { CardType.Creature };
            var mana = entity.AddComponent<ManaData>();
            mana.Green = 2;
            mana.Colorless = 1;
            var stats = entity.AddComponent<StatsData>();
            stats.Power = 2;
            stats.Toughness = 3;

            hook.HookData(entity);

            string name = Field<Text>(hook, "_cardName").text;
            Assert.False(string.IsNullOrEmpty(name));
            Assert.Equal(DescriptionGenerator.GetTitleLocalized(card), name);
            Assert.Equal("3", Field<Text>(hook, "_manaCost").text);
            Assert.Equal("2", Field<Text>(hook, "_power").text);
            Assert.Equal("3", Field<Text>(hook, "_toughness").text);
        }

        // A planeswalker's deck list shows one visible tile a card of the deck, in the deck's order, and its empty-deck note
        // only when the deck has no card.
        [Fact]
        public void DeckListViewListsADecksCardsAndNotesAnEmptyDeck()
        {
            var deckView = new ObjectSpec("ViewsDeckView", "UGUIPlaneswalkerDeckView");
            deckView.Values["_selectionList"] = "ViewsDeckList";
            var list = new ObjectSpec("ViewsDeckList", "UISelectionList");
            list.Values["_itemPrefab"] = "ViewsDeckItem";
            deckView.Children.Add(list);
            GameObject go = LoadScene("views_decklist", deckView, new ObjectSpec("ViewsDeckItem", "UISelectionListItem"));
            var view = go.GetComponent<UGUIPlaneswalkerDeckView>();
            var selection = GameObject.Find("ViewsDeckList").GetComponent<Lorrorio.UI.UISelectionList>();
            var cards = new List<CollectionCard>();
            for (int i = 0; i < 3; i++)
            {
                var entity = new Entity(System.Guid.NewGuid());
                entity.AddComponent<CardData>().Title = "Card " + i;
                cards.Add(new CollectionCard(entity, new CardInfo()));
            }
            Text empty = Field<Text>(view, "_deckEmpty");

            view.Show(cards);
            for (int f = 0; f < 10; f++) EngineLoop.RunFrame();

            List<Lorrorio.UI.UISelectionListItem> items = selection.GetItems();
            Assert.Equal(cards.Count, items.Count);
            for (int i = 0; i < cards.Count; i++)
            {
                Assert.Same(cards[i], items[i].data);
                Assert.True(items[i].gameObject.activeInHierarchy);
            }
            Assert.False(empty.gameObject.activeSelf);

            view.Show(new List<CollectionCard>());
            for (int f = 0; f < 10; f++) EngineLoop.RunFrame();

            Assert.Empty(selection.GetItems());
            Assert.True(empty.gameObject.activeSelf);
        }

        // A card view handed a card with no art, after it asked for another card's art, shows the placeholder art of
        // the application context (and not what it showed before); the art request for no art leaves it there.
        [Fact]
        public void ACardWithNoArtGetsThePlaceholder()
        {
            ContentTable.Prefabs["ViewsContext"] = new ObjectSpec("ViewsContext", "ApplicationContext", "PlaceholderArtProvider");
            var context = Resources.Load<ApplicationContext>("ViewsContext");
            var placeholder = new Texture2D(2, 2);
            SetField(context.GetComponent<PlaceholderArtProvider>(), "_placeholderCardArt", placeholder);
            typeof(ApplicationContextProxy).GetProperty("ApplicationContext").SetValue(null, context);
            var view = LoadScene("views_art", new ObjectSpec("ViewsArtCard", "UGUICardView")).GetComponent<UGUICardView>();
            var shown = new Texture2D(2, 2);
            view.ImageBackground.texture = shown;
            var art = new CardArtData { ArtId = "views_art_a" };

            view.SetBackground(art, SeriesType.Origins);
            Assert.Same(shown, view.ImageBackground.texture);
            view.SetBackground(new CardArtData(), SeriesType.Origins);

            typeof(ApplicationContextProxy).GetProperty("ApplicationContext").SetValue(null, null);
            Assert.Same(placeholder, view.ImageBackground.texture);
        }

        // The settings' support badge is hidden while no support request has news, and its count is written on it all the same.
        [Fact]
        public void SettingsSupportBadgeIsHiddenAndStillCounted()
        {
            var other = new ObjectSpec("ViewsSettingsOther", "UGUISettingsOtherView");
            other.Values["supportNotification"] = "ViewsSupportBadge";
            var badge = new ObjectSpec("ViewsSupportBadge");
            badge.Children.Add(new ObjectSpec("ViewsSupportCount", "TextMeshProUGUI"));
            other.Children.Add(badge);
            GameObject go = LoadScene("views_settings", other);
            EngineLoop.RunFrame();

            GameObject shown = go.transform.GetChild(0).gameObject;
            Assert.False(shown.activeSelf);
            Assert.Equal("0", shown.GetComponentInChildren<TMPro.TextMeshProUGUI>(true).text);
        }

        // The store view stays hidden until its bundles are made; then it shows one bundle view a product, made by the
        // store's factory from its prefab under the bundles' root.
        [Fact]
        public void StoreViewMakesOneBundleViewAProductUnderItsRoot()
        {
            var store = new ObjectSpec("ViewsStore", "UGUIStoreView");
            store.Values["_root"] = "ViewsStoreContent";
            store.Values["_hardBundlesView"] = "ViewsHardBundles";
            var content = new ObjectSpec("ViewsStoreContent");
            var bundles = new ObjectSpec("ViewsHardBundles", "UGUIHardCurrencyBundleView");
            bundles.Values["_bundlesRoot"] = "ViewsBundles";
            bundles.Children.Add(new ObjectSpec("ViewsBundles", "RectTransform"));
            content.Children.Add(bundles);
            store.Children.Add(content);
            var factory = new ObjectSpec("ViewsStoreFactory", "UGUIStoreViewFactory");
            factory.Values["prefabIAPBundleHard"] = "ViewsBundlePrefab";
            var prefab = new ObjectSpec("ViewsBundlePrefab", "UGUICurrencyBundleView");
            prefab.Active = false;
            var view = LoadScene("views_store", store, factory, prefab).GetComponent<UGUIStoreView>();
            Assert.Null(GameObject.Find("ViewsStoreContent"));

            view.InitAllBundles(2);

            Transform root = GameObject.Find("ViewsBundles").transform;
            Assert.True(root.gameObject.activeInHierarchy);
            Assert.Equal(2, view.HardBundlesView.BundleViews.Count);
            foreach (UGUICurrencyBundleView bundle in view.HardBundlesView.BundleViews) Assert.Same(root, bundle.transform.parent);
        }

        // An unlocked ability shows its cost and hides its lock; the lock's level label is cleared though it is hidden.
        [Fact]
        public void AnUnlockedAbilityHidesItsLockAndClearsItsLevel()
        {
            var ability = new ObjectSpec("ViewsAbility", "UGUIPlaneswalkerAbilityView");
            ability.Values["_abilityLock"] = "ViewsAbilityLock";
            var lockSpec = new ObjectSpec("ViewsAbilityLock");
            lockSpec.Children.Add(new ObjectSpec("ViewsAbilityLockLevel", "Text"));
            ability.Children.Add(lockSpec);
            var view = LoadScene("views_ability", ability).GetComponent<UGUIPlaneswalkerAbilityView>();
            GameObject abilityLock = Field<GameObject>(view, "_abilityLock");
            Text level = abilityLock.GetComponentInChildren<Text>();
            level.text = "Level 2";

            view.Setup(null, new PlaneswalkerAbilityData { Cost = 5, AbilityRank = 1, TitleKey = "", DescriptionKey = "" }, false);

            Assert.False(abilityLock.activeSelf);
            Assert.Equal("", level.text);
            Assert.Equal("5", Field<Text>(view, "_abilityCost").text);
        }

        // A plane's encounters are listed while the story's content is still hidden: each objective's line gets its text all the same.
        [Fact]
        public void ObjectivesListedWhileHiddenGetTheirText()
        {
            var list = new ObjectSpec("ViewsObjectives", "UGUIEncounterObjectiveListView");
            list.Values["_objectivePrefab"] = "ViewsObjectiveItem";
            var item = new ObjectSpec("ViewsObjectiveItem", "RectTransform");
            item.Children.Add(new ObjectSpec("ViewsObjectiveText", "TextMeshProUGUI"));
            list.Children.Add(item);
            var view = LoadScene("views_objectives", list).GetComponent<UGUIEncounterObjectiveListView>();
            view.gameObject.SetActive(false);
            var objective = new EncounterObjective(new ObjectiveData { Description = "Views_Objective_Win", Conditions = new List<ObjectiveCondition> { new ObjectiveCondition() } }, null);

            view.SetObjectives(null, new List<EncounterObjective> { objective }, null, null);

            var items = Field<List<GameObject>>(view, "_items");
            Assert.Single(items);
            Assert.Equal("Views_Objective_Win", items[0].GetComponentInChildren<TMPro.TextMeshProUGUI>(true).text);
        }
    }
}
