/*
 * A scene singleton holding inspector-assigned prefabs, textures, tier colors and per-subtype
 * assets for the event screens. Each Create method returns a new, unparented instance, so the
 * caller has to parent and fill it, as EventRewardShowcaseController does. The other members are
 * lookups: tier colors by index and subtype icon and subtitle through a linear search of the
 * subtype list.
 */
using UnityEngine;
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Data;
using Lorrorio.Localization;

namespace PRIDEREN.Controller
{
	/// <summary>
	/// Serializable so a list of these can be edited in the inspector. Each entry maps one subtype
	/// to its icon and the localization key of its subtitle.
	/// </summary>
	[System.Serializable]
	public class EventSubtypeAssets
	{
		public GameEventSubType Subtype;
		public Sprite Icon;
		public string Subtitle;
	}

	public class EventUIFactory : SingletonBehaviour<EventUIFactory> 
	{
		#region Serialized Fields
		/// <summary>
		/// Indexed directly by tier number, so it needs one color for each tier from 0 up.
		/// </summary>
		[SerializeField] private List<Color> _tiersColor;
		/// <summary>
		/// If a subtype appears twice, only the first entry is ever used, because lookups use
		/// List.Find.
		/// </summary>
		[SerializeField] private List<EventSubtypeAssets> _eventSubtypesAssets;
		[SerializeField] private GameObject _eventListItemPrefab;
		[SerializeField] private GameObject _progressionRewardPrefab;
		[SerializeField] private GameObject _competitionRewardPrefab;
		[SerializeField] private GameObject _rewardEntryPrefab;
		[SerializeField] private GameObject _chapterViewPrefab;
		[SerializeField] private GameObject _chapterViewNodePrefab;
		[SerializeField] private GameObject _encounterListElementPrefab;
		[SerializeField] private GameObject _leaderboardEntryView;
		[SerializeField] private GameObject _leaderboardEntryPlayerView;
		[SerializeField] private GameObject _guildLeaderboardEntryView;
		[SerializeField] private GameObject _guildLeaderboardEntryPlayerView;
		[SerializeField] private GameObject _showcaseEntryCurrencyPrefab;
		[SerializeField] private GameObject _showcaseEntryCardPrefab;
		[SerializeField] private GameObject _showcaseEntryPlaneswalkerPrefab;
		[SerializeField] private GameObject _showcaseEntryProductPrefab;
		[SerializeField] private Texture _hardCurrencyRewardBG;
		[SerializeField] private Texture _softCurrencyRewardBG;
		[SerializeField] private Texture _randomCardRewardBG;
		[SerializeField] private GameObject _fightingNodePrefab;
		[SerializeField] private GameObject _enrageModePrefab;

		[Header("Duel Decks")]
		[SerializeField] private GameObject m_pDuelDecksNodePrefab;
		[SerializeField] private GameObject m_pPVEEntryView;
		[SerializeField] private GameObject m_pPVPEntryView;
		/// <summary>
		/// Typed as the component, so CreateTeamEntryView returns the TeamDisplayView on the clone
		/// rather than a GameObject.
		/// </summary>
		[SerializeField] private TeamDisplayView m_pTeamEntryView;
		[SerializeField] private GameObject m_pPVPWinnerView;
		[SerializeField] private GameObject m_pPVPLoserView;
		#endregion

		#region Public Properties
		public Texture RandomCardRewardBG
		{
			get
			{
				return _randomCardRewardBG;
			}
		}

		public Texture SoftCurrencyRewardBG
		{
			get
			{
				return _softCurrencyRewardBG;
			}
		}

		public Texture HardCurrencyRewardBG
		{
			get
			{
				return _hardCurrencyRewardBG;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Only ClaimableReward, UniqueCard and Planeswalker get their own prefab. The currency
		/// types, BoxProduct and any other value all get the currency prefab.
		/// </summary>
		public GameObject CreateShowcaseEntry(RewardType type)
		{
			switch (type)
			{
				case RewardType.ClaimableReward:
					return GameObject.Instantiate(_showcaseEntryProductPrefab);
				case RewardType.UniqueCard:
					return GameObject.Instantiate(_showcaseEntryCardPrefab);
				case RewardType.Planeswalker:
					return GameObject.Instantiate(_showcaseEntryPlaneswalkerPrefab);
				default:
					return GameObject.Instantiate(_showcaseEntryCurrencyPrefab);
			}
		}

		public GameObject CreateFightingNodeView()
		{
			return GameObject.Instantiate(_fightingNodePrefab);
		}

		public GameObject CreateDuelDecksNodeView()
		{
			return GameObject.Instantiate(m_pDuelDecksNodePrefab);
		}

		public GameObject CreatePVPEntryView()
		{
			return GameObject.Instantiate(m_pPVPEntryView);
		}

		public GameObject CreatePVEEntryView()
		{
			return GameObject.Instantiate(m_pPVEEntryView);
		}

		public GameObject CreatePVPWinnerView()
		{
			return GameObject.Instantiate(m_pPVPWinnerView);
		}

		public GameObject CreatePVPLoserView()
		{
			return GameObject.Instantiate(m_pPVPLoserView);
		}

		public TeamDisplayView CreateTeamEntryView()
		{
			return GameObject.Instantiate(m_pTeamEntryView);
		}

		/// <summary>
		/// isPlayer selects the player's own row prefab instead of the standard one.
		/// </summary>
		public GameObject CreateLeaderboardEntryView(bool isPlayer)
		{
			return GameObject.Instantiate(isPlayer ? _leaderboardEntryPlayerView : _leaderboardEntryView);
		}

		public GameObject CreateGuildLeaderboardEntryView(bool isPlayerGuild)
		{
			return GameObject.Instantiate(isPlayerGuild ? _guildLeaderboardEntryPlayerView : _guildLeaderboardEntryView);
		}

		/// <summary>
		/// A tier outside 0 to Count-1 throws ArgumentOutOfRangeException, for example tier 3 with
		/// three colors.
		/// </summary>
		public Color GetTierColor(int tier)
		{
			return _tiersColor[tier];
		}

		public GameObject CreateEncounterListElementView()
		{
			return GameObject.Instantiate(_encounterListElementPrefab);
		}

		public GameObject CreateChapterView()
		{
			return GameObject.Instantiate(_chapterViewPrefab);
		}

		public GameObject CreateChapterNodeView()
		{
			return GameObject.Instantiate(_chapterViewNodePrefab);
		}

		public GameObject CreateRewardEntry()
		{
			return GameObject.Instantiate(_rewardEntryPrefab);
		}

		public GameObject CreateEventListView()
		{
			return GameObject.Instantiate(_eventListItemPrefab);
		}

		public GameObject CreateProgressionRewardView()
		{
			return GameObject.Instantiate(_progressionRewardPrefab);
		}

		public GameObject CreateCompetitionRewardView()
		{
			return GameObject.Instantiate(_competitionRewardPrefab);
		}

		/// <summary>
		/// Returns null when no entry matches the subtype.
		/// </summary>
		public Sprite GetEventTypeIcon(GameEventSubType eventType)
		{
			EventSubtypeAssets assets = _eventSubtypesAssets.Find((sa) => sa.Subtype == eventType);
			if (assets != null)
			{
				return assets.Icon;
			}

			return null;
		}

		/// <summary>
		/// Localizes the stored key on each call. An unknown subtype returns null rather than an
		/// empty string.
		/// </summary>
		public string GetEventTypeSubtitle(GameEventSubType eventType)
		{
			EventSubtypeAssets assets = _eventSubtypesAssets.Find((sa) => sa.Subtype == eventType);
			if (assets != null)
			{
				return Localization.GetString(assets.Subtitle);
			}

			return null;
		}

		#endregion
	}
}
