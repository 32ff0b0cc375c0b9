using Lorrorio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    /// <summary>
    /// Bottom panel of the guild screen.
    /// Contains the actions to interact with the player's guild : leave, edit, create or join a guild.
    /// </summary>
    public class GuildBottomPanelView : GuildViewBase
    {
        // Create or Join
        [Header("Bottom Panel")]
        [SerializeField]
        private GameObject _createOrJoin;

        public GameObject JumpToSearch;

        // Edit Or Leave
        [Header("Edit Or Leave")]
        [SerializeField]
        private GameObject _editOrLeave;

        [SerializeField]
        /// <summary>
        /// Guild top logo icon
        /// </summary>
        private RawImage _guildTopLogo;

        [SerializeField]
        /// <summary>
        /// Loading icon
        /// </summary>
        private RawImage _loading;

        // Join Only
        [Header("Join Only")]
        [SerializeField]
        private GameObject _join;

        /// <summary>
        /// The bindings are read on every UpdateView, so each lambda must stay valid while
        /// TopController is assigned; the loading icon shows until the controller reports it is
        /// loaded.
        /// </summary>
        void Awake()
        {
            ShouldBeEnabled[_editOrLeave] = () => { return TopController.PlayerIsInGuild; };
            ShouldBeEnabled[_createOrJoin] = () => { return !TopController.PlayerIsInGuild; };
            ShouldBeEnabled[JumpToSearch] = () => { return TopController.MainPanelTabView.GetSelectedTab() != (int)MainTabIndex.Search; };
            ShouldBeEnabled[_loading.gameObject] = () => { return !TopController.IsLoaded; };
        }

        /// <summary>
        /// The top logo is updated only when the player has a guild; otherwise it keeps whatever
        /// texture and visibility it had before.
        /// </summary>
        protected override void SetViewState()
        {
            var guild = TopController.PlayerGuild;
            var GuildTopTextures = IconFactory.Instance.TopGuildIcons;
            if (guild != null)
            {
                // A negative index means the guild has no top icon, so the logo is cleared and
                // hidden rather than indexing the texture array.
                var topGuildIndex = GuildsContext.GetGuildTopTextureIndex(guild);
                if (topGuildIndex >= 0)
                {
                    _guildTopLogo.texture = GuildTopTextures[topGuildIndex];
                }
                else
                {
                    _guildTopLogo.texture = null;
                }
                _guildTopLogo.gameObject.SetActive(topGuildIndex >= 0);
            }
        }
    }
}
