/*
 * Search subscreen with two tabs: a random guild list and a search by name. Assigning either guild
 * list property stores the list and pushes it into the matching list controller. A by-name result
 * also hides _hideContentObject. SetViewState only reselects the current tab to refresh the tab
 * view.
 */
using System.Collections.Generic;
using Lorrorio.UI;
using PRIDEREN.Guilds;
using TMPro;
using UnityEngine;


namespace PRIDEREN.View
{
    /// <summary>
    /// class representing view of the search guild subscreen.
    /// </summary>
    public class GuildSearchView : GuildViewBase
    {
        [SerializeField]
        private UGUITabView _tabView;

        // Sub-tab with a random list
        [SerializeField]
        private GameObject _hideContentObject;

        [SerializeField]
        private GuildListController _randomSearchListViewController;

        public UGUITabView TabView { get { return _tabView; } }

        private List<Guild> _currentRandomGuilds;
        public List<Guild> CurrentRandomGuilds
        {
            get
            {
                return _currentRandomGuilds;
            }
            set
            {
                _currentRandomGuilds = value;
                _randomSearchListViewController.SetRangeData(_currentRandomGuilds);
            }
        }

        // Sub-tab allowing search by name
        [SerializeField]
        private TMP_InputField _searchName;

        [SerializeField]
        private GuildListController _byNameSearchListViewController;

        public TMP_InputField SearchName { get { return _searchName; } }

        private List<Guild> _currentByNameGuilds;
        public List<Guild> CurrentByNameGuilds
        {
            get
            {
                return _currentByNameGuilds;
            }
            set
            {
                _currentByNameGuilds = value;
                // The content cover is deactivated on the first by-name result and is not turned
                // back on anywhere in this class.
                DisableHideContentObject();
                _byNameSearchListViewController.SetRangeData(_currentByNameGuilds);
            }
        }

        #region GuildViewBase

        protected override void SetViewState()
        {
            // Reselecting the already selected tab with immediate set to true redraws it without
            // changing the user's choice.
            _tabView.SetSelectedTab(_tabView.GetSelectedTab(), true);
        }
        #endregion GuildViewBase

        public void DisableHideContentObject()
        {
            _hideContentObject.SetActive(false);
        }
    }

}
