/*
 * Your Guild subtab: a guild header plus either the all-time page, at ViewController index 0, or
 * an event page, at a higher index. The PlayerGuild setter sorts members by rank and loads them.
 * The CurrentUserEvent setter builds a member list carrying event scores. SetViewState fills only
 * the page whose root is active, relying on UpdateView to apply ShouldBeEnabled first. Because
 * AsGuildMembers reads TopController.PlayerGuild, that guild must be non-null before a non-null
 * CurrentUserEvent is assigned.
 */
using System;
using System.Collections.Generic;
using Lorrorio.UI;
using PRIDEREN.Guilds;
using PRIDEREN.Service;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    /// <summary>
    /// class representing the sub-tab about Your Guild. It contains a list of guild members, with details about their ranking.
    /// </summary>
    public class GuildYourGuildView : GuildViewBase
    {
        public GameObject InGuild;
        public GameObject NotInGuild;
        public GameObject AllTime;
        public GameObject Events;

        public Lorrorio.Localization.LocalizedTextMeshProUGUI _yourGuildText;
        public Text _guildName;
        public Text _guildCreationDate;

        public Text _guildRank;
        public Text _guildPoints;

        public Text _guildEventRank;
        public Text _guildEventPoints;

        public RawImage _guildIcon;

        public GuildMemberListController _guildMemberListViewController;

        public GuildMemberListController _eventGuildMemberListViewController;

        public Lorrorio.Localization.LocalizedTextMeshProUGUI NavigationText;
        public YourGuildController ViewController;

        [SerializeField]
        private GameObject _previousArrow;

        [SerializeField]
        private GameObject _nextArrow;


        private Guild _playerGuild;
        public Guild PlayerGuild
        {
            get
            {
                return _playerGuild;
            }
            set
            {
                _playerGuild = value;
                if (_playerGuild != null)
                {
                    // In-place sort of the guild's own member list, shared with anyone else
                    // holding this Guild.
                    _playerGuild.Members.Sort(GuildComparers.CompareGuildsByRank);
                    _guildMemberListViewController.SetRangeData(_playerGuild.Members);
                }
                else
                {
                    _guildMemberListViewController.SetData(null);
                }
            }
        }

        private ServerExtendedUserEvent _currentUserEvent;
        public ServerExtendedUserEvent CurrentUserEvent
        {
            get
            {
                return _currentUserEvent;
            }
            set
            {
                _currentUserEvent = value;
                if (_currentUserEvent != null)
                {
                    // Throws if TopController.PlayerGuild is null, since AsGuildMembers
                    // dereferences it.
                    _eventGuildMemberListViewController.SetRangeData(AsGuildMembers(_currentUserEvent));
                }
                else
                {
                    _eventGuildMemberListViewController.SetRangeData(null);
                }
            }
        }

        void Awake()
        {
            ShouldBeEnabled[InGuild] = () => { return TopController.PlayerIsInGuild; };
            ShouldBeEnabled[NotInGuild] = () => { return !TopController.PlayerIsInGuild; };
            // Index 0 is the all-time page and any higher index is an event page, so exactly one
            // page shows for a guild member.
            ShouldBeEnabled[AllTime] = () => { return TopController.PlayerIsInGuild && ViewController.CurrentIndex == 0; };
            ShouldBeEnabled[Events] = () => { return TopController.PlayerIsInGuild && ViewController.CurrentIndex > 0; };
            // Navigation arrows appear only when there is more than one page to step through.
            ShouldBeEnabled[_previousArrow] = () => { return ViewController.TotalElements > 1; };
            ShouldBeEnabled[_nextArrow] = () => { return ViewController.TotalElements > 1; };
        }

        protected override void SetViewState()
        {
            if (PlayerGuild != null)
            {
                _guildName.text = PlayerGuild.Name;
                // CreatedAt is parsed with its offset and shown in local time; an unparsable
                // string throws.
                var guildCreationDate = DateTimeOffset.Parse(PlayerGuild.CreatedAt).UtcDateTime.ToLocalTime();
                _guildCreationDate.text = guildCreationDate.ToShortDateString();

                _yourGuildText.SetTextKey("Guilds_YourGuild");

                if (!string.IsNullOrEmpty(PlayerGuild.IconId))
                {
                    ArtManager.RequestRawImageSprite(PlayerGuild.IconId, _guildIcon, Constants.kIconsSubPath + PlayerGuild.IconId);
                }

                // The key set above is formatted with the member count and the limit, for example
                // 12 and 30.
                _yourGuildText.FormatText(PlayerGuild.Members.Count, GuildsContext.GuildMaxNumberOfPlayers);
            }
            else
            {
                _yourGuildText.SetTextKey("Guilds_YourGuild_None");
            }

            // activeSelf reflects the ShouldBeEnabled pass that UpdateView runs just before
            // SetViewState.
            if (AllTime.activeSelf)
            {
                if (PlayerGuild != null)
                {
                    NavigationText.SetTextKey("Guilds_AllTime");
                    var guild = PlayerGuild;
                    _guildRank.text = guild.Rank.ToString();
                    _guildPoints.text = guild.Score.ToString();

                    _guildMemberListViewController.UpdateList();
                }
            }

            if (Events.activeSelf)
            {
                var currentEvent = ViewController.CurrentEvent;
                if (currentEvent != null)
                {
                    NavigationText.SetTextKey(currentEvent.Name);
                }
                else
                {
                    // With no current event the navigation label gets an empty key.
                    NavigationText.SetTextKey(string.Empty);
                }
                // Every link of the chain is checked, because a user event may carry no guild
                // leaderboard or no entry.
                if (CurrentUserEvent != null 
                    && CurrentUserEvent.GuildLeaderboard != null
                    && CurrentUserEvent.GuildLeaderboard.Entry != null )
                {
                    _guildEventRank.text = CurrentUserEvent.GuildLeaderboard.Entry.Rank.ToString();
                    _guildEventPoints.text = CurrentUserEvent.GuildLeaderboard.Entry.Score.ToString();

                    _eventGuildMemberListViewController.UpdateList();
                }
                else
                {
                    // Missing event data shows zero rank and points, and the event member list is
                    // not refreshed.
                    _guildEventRank.text = "0";
                    _guildEventPoints.text = "0";
                }
            }
        }

        /// <summary>
        /// Descending by score: for scores 50 and 80, rhs 80 compared to lhs 50 is positive, so 80
        /// sorts first.
        /// </summary>
        int SortByScore(GuildMember lhs, GuildMember rhs)
        {
            return rhs.Score.CompareTo(lhs.Score);
        }

        /// <summary>
        /// Ascending by rank, so rank 1 comes first.
        /// </summary>
        int SortByRank(GuildMember lhs, GuildMember rhs)
        {
            return lhs.Rank.CompareTo(rhs.Rank);
        }

        /// <summary>
        /// Builds one entry per member of the player's guild, matched by Id against the event's
        /// members; event members not in the guild are dropped. Matched members copy the event
        /// score and rank. The others get Score -1 and Rank int.MaxValue, so the ascending rank
        /// sort puts them last. Example: ranks 2, MaxValue, 1 come out as 1, 2, MaxValue.
        /// </summary>
        List<GuildMember> AsGuildMembers(ServerExtendedUserEvent userEvent)
        {
            var eventGuild = userEvent.GuildEvent.Members;
            var userGuild = TopController.PlayerGuild;
            var guildMembers = new List<GuildMember>(userGuild.Members.Count);
            for (int i = 0; i < userGuild.Members.Count; i++)
            {
                var member = userGuild.Members[i];
                // Exists and both Find calls each scan the event list linearly, so every member
                // costs up to three scans.
                if (eventGuild.Exists(item => item.Id == member.Id))
                {
                    guildMembers.Add(new GuildMember()
                    {
                        Id = member.Id,
                        Name = member.Name,
                        Role = member.Role,
                        Score = eventGuild.Find(m => m.Id == member.Id).Score,
                        Rank = eventGuild.Find(m => m.Id == member.Id).Rank
                    });
                }
                else
                {
                    guildMembers.Add(new GuildMember()
                    {
                        Id = member.Id,
                        Name = member.Name,
                        Role = member.Role,
                        Score = -1,// Means the member has not taken part in the event yet
                        Rank = int.MaxValue
                    });
                }
                
            }
            guildMembers.Sort(SortByRank);
            return guildMembers;
        }
    }
}
