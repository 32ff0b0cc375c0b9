using System.Collections.Generic;
using System.Reflection;
using PRIDEREN.Events;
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

        static void Press(Button button)
        {
            button.OnPointerClick(new PointerEventData(null));
        }

        // The main menu's buttons call its view, as the inspector wires them: a sub-menu button raises the menu event
        // it names on the menu's dispatcher, and the play button raises StartGame.
        [Fact]
        public void MainMenuButtonsRaiseTheirMenuEvents()
        {
            var menu = new ObjectSpec("ViewsMenu", "UGUIAnchorMenuView");
            menu.Children.Add(new ObjectSpec("ViewsStoreButton", "Button"));
            menu.Children.Add(new ObjectSpec("ViewsPlayButton", "Button"));
            GameObject go = LoadScene("views_menu", menu);
            var view = go.GetComponent<UGUIAnchorMenuView>();
            var dispatcher = Field<MainMenuEventDispatcher>(view, "_eventDispatcher");
            var raised = new List<MainMenuEvents>();
            dispatcher.AddListener(MainMenuEvents.Store, () => raised.Add(MainMenuEvents.Store));
            dispatcher.AddListener(MainMenuEvents.StartGame, () => raised.Add(MainMenuEvents.StartGame));
            dispatcher.AddListener(MainMenuEvents.StoryMode, () => raised.Add(MainMenuEvents.StoryMode));

            Button store = GameObject.Find("ViewsStoreButton").GetComponent<Button>();
            Button play = GameObject.Find("ViewsPlayButton").GetComponent<Button>();
            store.onClick.AddListener(() => view.GoToSubMenu("Store"));
            play.onClick.AddListener(view.StartGame);

            Press(store);
            Press(play);

            Assert.Equal(new[] { MainMenuEvents.Store, MainMenuEvents.StartGame }, raised);
        }
    }
}
