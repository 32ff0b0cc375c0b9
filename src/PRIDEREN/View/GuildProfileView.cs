/*
 * Shows another guild reached from search. Setting CurrentlyShownGuild sorts its members by rank
 * and hands them to the member list controller. SetViewState then writes the name, creation date,
 * member count, icon, rank, score and top badge. The join button is shown only to a player without
 * a guild, and is interactable only while the shown guild still has a free slot.
 */
using System;
using Lorrorio.UI;
using PRIDEREN.Guilds;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    /// <summary>
    /// class representing view of another guild, accessed from the search screen.
    /// It enables user to display a guild and check its members.
    /// </summary>
    public class GuildProfileView : GuildViewBase
    {
        [SerializeField]
        private Text _guildName;

        [SerializeField]
        private Text _guildCreationDate;

        [SerializeField]
        private Text _guildMembersNb;

        [SerializeField]
        private RawImage _guildIcon;

        [SerializeField]
        private RawImage _guildTopIcon;

        [SerializeField]
        private Text _guildRank;

        [SerializeField]
        private Text _guildPoints;

        [SerializeField]
        private Button _joinButton;

        [SerializeField]
        private GuildMemberListController _listViewController;

        private Guild _currentlyShownGuild;
        public Guild CurrentlyShownGuild
        {
            get
            {
                return _currentlyShownGuild;
            }
            set
            {
                _currentlyShownGuild = value;
                if (_currentlyShownGuild != null)
                {
                    // Sort reorders the guild's own Members list in place, so any other holder of
                    // this Guild object sees the new order too.
                    _currentlyShownGuild.Members.Sort(GuildComparers.CompareGuildsByRank);
                    _listViewController.SetRangeData(_currentlyShownGuild.Members);
                }
                else
                {
                    // A null guild empties the member list.
                    _listViewController.SetData(null);
                }
            }
        }

        void Awake()
        {
            ShouldBeEnabled[_joinButton.gameObject] = () => { return TopController.PlayerGuild == null; };
        }

        #region GuildViewBase

        protected override void SetViewState()
        {
            var guild = CurrentlyShownGuild;
            if (guild != null)
            {
                _guildName.text = guild.Name;
                // CreatedAt is parsed with its offset, converted to UTC, then to device local
                // time; a string that cannot be parsed makes DateTimeOffset.Parse throw.
                var guildCreationDate = DateTimeOffset.Parse(guild.CreatedAt).UtcDateTime.ToLocalTime();
                _guildCreationDate.text = guildCreationDate.ToShortDateString();

                // For example, 12 members with a limit of 30 shows "12/30".
                _guildMembersNb.text = string.Format("{0}/{1}", guild.Members.Count, GuildsContext.GuildMaxNumberOfPlayers);
                ArtManager.RequestRawImageSprite(guild.IconId, _guildIcon, Constants.kIconsSubPath + guild.IconId);

                _guildRank.text = guild.Rank.ToString();
                _guildPoints.text = guild.Score.ToString();

                var GuildTopTextures = IconFactory.Instance.TopGuildIcons;
                // A negative index means the guild has no top badge, so the texture is cleared;
                // the icon object itself stays active here.
                var topGuildIndex = GuildsContext.GetGuildTopTextureIndex(guild);
                if (topGuildIndex >= 0)
                {
                    _guildTopIcon.texture = GuildTopTextures[topGuildIndex];
                }
                else
                {
                    _guildTopIcon.texture = null;
                }
                _listViewController.UpdateList();
                // With a limit of 30, a guild of 29 members keeps the button interactable and a
                // guild of 30 disables it.
                _joinButton.interactable = TopController.PlayerGuild == null && CurrentlyShownGuild.Members.Count < GuildsContext.GuildMaxNumberOfPlayers;
            }
        }
        #endregion GuildViewBase
    }
}
