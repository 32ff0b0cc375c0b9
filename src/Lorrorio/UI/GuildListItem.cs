/*
 * Fills one guild row from a Guild: its rank, its name, its member count against the guild size
 * cap, its icon, an optional top-rank logo, and a row color that marks the player's own guild.
 */
namespace Lorrorio.UI
{
	using System;
	using TMPro;
	using UnityEngine;
	using UnityEngine.UI;

	using PRIDEREN;
	using PRIDEREN.Guilds;

	public class GuildListItem : ListViewItemBase
	{
		public TextMeshProUGUI _rank;
		public Text _guildName;
		public Text _members;
		public RawImage _guildIcon;
		public RawImage _guildTopLogo;

		[SerializeField]
		private Color _normalEntry;
		[SerializeField]
		private Color _myGuildEntry;

		public Guild _guild;

		public void SetData(Guild guild)
		{
			// Skips all work when the same Guild reference is assigned again, so changes made
			// inside that object are not redrawn.
			if (_guild == guild)
				return;

			_guild = guild;

			_rank.text = guild.Rank.ToString();
			_guildName.text = guild.Name;
			_members.text = string.Format("{0}/{1}", guild.Members.Count, GuildsContext.GuildMaxNumberOfPlayers);

			ArtManager.RequestRawImageSprite(guild.IconId, _guildIcon, Constants.kIconsSubPath + guild.IconId);

			Texture[] icons = IconFactory.Instance.TopGuildIcons;
			int topLogoIndex = GuildsContext.GetGuildTopTextureIndex(guild);

			// A negative index means the guild has no top logo, and the logo object is hidden
			// below.
			if (topLogoIndex < 0)
				_guildTopLogo.texture = null;
			else
				_guildTopLogo.texture = icons[topLogoIndex];

			if (ApplicationContextProxy.UserProfile.PlayerGuild != null && guild.Id == ApplicationContextProxy.UserProfile.PlayerGuild.Id)
			{
				m_pRowImage.color = _myGuildEntry;
			}
			else
			{
				m_pRowImage.color = _normalEntry;
			}

			_guildTopLogo.gameObject.SetActive(topLogoIndex >= 0);
		}
	}
}
