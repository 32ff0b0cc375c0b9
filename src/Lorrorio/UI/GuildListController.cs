using Lorrorio.UI;
using PRIDEREN;
using PRIDEREN.Guilds;

namespace Lorrorio.UI
{
    /// <summary>
    /// Handles the controller of a guild list 
    /// </summary>
    public class GuildListController : ListViewController<Guild>
    {
        /// <summary>
        /// The guild controller.
        /// </summary>
        public GuildController _guildController;

        #region UI actions

        /// <summary>
        /// Shows the guild's profile.
        /// </summary>
        /// <param name="guild">The selected guild.</param>
        /// <param name="index">Index.</param>
        public void ShowGuildProfile(Guild guild, int index)
        {
            _guildController.ShowGuildProfile(guild);
            this.ClearSelection ();
        }

        #endregion

        #region Mono

        void Start()
        {
            // Every click on a row opens that guild's profile.
            this.OnClick.AddListener (this.ShowGuildProfile);
        }

        #endregion

        #region Overridden methods

        /// <summary>
        /// Only items that are GuildListItem get data; other item types are left as they are.
        /// </summary>
        protected override void Assign(ListViewItemBase item, int index)
        {
            if (item is GuildListItem)
            {
                (item as GuildListItem).SetData (this._data [index]);
            }
        }

        #endregion
    }
}
