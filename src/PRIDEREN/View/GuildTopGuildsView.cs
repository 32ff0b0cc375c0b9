/*
 * Guild leaderboard that switches between the Top list and the AroundUser list of Leaderboards.
 * _showingTopGuilds remembers the chosen mode, so OnRefresh redraws the same list after
 * Leaderboards is replaced. The toggle for the active mode is made non-interactable, leaving only
 * the other one clickable. The bottom buttons appear only when the user profile has a guild.
 */
using Lorrorio.UI;
using PRIDEREN.Service;
using UnityEngine;
using UnityEngine.UI;


namespace PRIDEREN.View
{
    /// <summary>
    /// class representing the top guild leaderboard, highlighting the user's own guild.
    /// It allows filtering by guilds around the user.
    /// </summary>
    public class GuildTopGuildsView : GuildViewBase
    {
        [SerializeField]
        private GuildsLeaderboardListController _listController;
        
        public ServerUserLeaderboard Leaderboards { get; set; }
        
        [SerializeField]
        private Toggle _topRank;

        [SerializeField]
        private Toggle _myRank;
        
        [SerializeField]
        private GameObject _bottomButtons;


        /// <summary>
        /// Starts true, so a refresh before any choice shows the top list.
        /// </summary>
        private bool _showingTopGuilds = true;

        void Awake()
        {
            ShouldBeEnabled[_bottomButtons] = () => { return ApplicationContextProxy.UserProfile.PlayerGuild != null; };
        }

        public void ShowTopGuildRank()
        {
            if (Leaderboards != null)
            {
                _listController.SetRangeData(Leaderboards.Top);
            }
            else
            {
                // Without leaderboard data the list is emptied, but the mode and toggles still
                // switch.
                _listController.SetData(null);
            }
            _showingTopGuilds = true;
            _topRank.interactable = false;
            _myRank.interactable = true;
        }

        public void ShowMyGuildRank()
        {
            if (Leaderboards != null)
            {
                _listController.SetRangeData(Leaderboards.AroundUser);
            }
            else
            {
                _listController.SetData(null);
            }
            _showingTopGuilds = false;
            _topRank.interactable = true;
            _myRank.interactable = false;
        }

        public void OnRefresh()
        {
            if (_showingTopGuilds)
            {
                ShowTopGuildRank();
            }
            else
            {
                ShowMyGuildRank();
            }
        }
    }
}
