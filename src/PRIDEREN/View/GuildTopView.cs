/*
 * Root guild panel. Awake keeps the three main tabs always enabled and ties the creation, profile
 * and popup overlays to the controller's screen flags. It then starts a coroutine that, at the end
 * of the frame, refreshes the view and selects the YourGuild tab immediately.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


namespace PRIDEREN.View
{
    /// <summary>
    /// Main Panel for the Guild UI. Handles popup display and management, and the tabView for sub-panels.
    /// </summary>
    public class GuildTopView : GuildViewBase
    {
        // "Default" panel
        [Header("Main Panel")]
        public GameObject MainPanel;
        public GameObject TabObject;
        public GameObject YourGuild;
        public GameObject TopGuild;
        public GameObject Search;
        public GameObject SearchRandom;
        public GameObject SearchByName;
        // Management Panel
        [Header("Guild Creation")]
        public GameObject CreateGuild;
        // Profile Panel
        [Header("Guild Profile")]
        public GameObject GuildProfile;
        // Popup Panel
        [Header("Popup")]
        public GameObject Popup;

        private void Awake()
        {
            ShouldBeEnabled[YourGuild] = () => { return true; };
            ShouldBeEnabled[TopGuild] = () => { return true; };
            ShouldBeEnabled[Search] = () => { return true; };
            ShouldBeEnabled[CreateGuild] = () => { return TopController.ShowingGuildManagementScreen; };
            ShouldBeEnabled[GuildProfile] = () => { return TopController.ShowingGuildProfileScreen; };
            ShouldBeEnabled[Popup] = () => { return TopController.ShowingPopupScreen; };
            SetInitialState();
        }

        private void SetInitialState()
        {
            StartCoroutine(SetSelected((int)MainTabIndex.YourGuild, true));
        }

        private IEnumerator SetSelected(int tab, bool immediate)
        {
            // Resuming at end of frame runs after the Start calls and updates of that frame, so
            // other components are set up before the first refresh and tab selection.
            yield return new WaitForEndOfFrame();
            UpdateView();
            // TabObject must carry a UGUITabView component for the initial selection to happen.
            TabObject.GetComponent<UGUITabView>().SetSelectedTab(tab, immediate);
        }
    }
}
