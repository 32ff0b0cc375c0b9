/*
 * Gathers the inspector-wired scroll areas, tab toggles and message objects of an event reward
 * screen and exposes each through a read-only property, with no logic of its own. The fields come
 * in player and guild pairs for progression rewards, competition rewards and leaderboards. Toggles
 * choose between the progression, competition and leaderboard tabs, between player and coalition
 * views, and between top and around listings. A separate duel decks group pairs PVE and PVP
 * toggles with their scroll rects.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EventRewardView : MonoBehaviour
{
	[SerializeField] ScrollRect _progressionRewardScrollRect = null;
	[SerializeField] ScrollRect _guildProgressionRewardScrollRect = null;
	[SerializeField] ScrollRect _competitionRewardScrollRect = null;
	[SerializeField] ScrollRect _guildCompetitionRewardScrollRect = null;
	[SerializeField] GameObject _leaderboardTab = null;
	/// <summary>
	/// Each leaderboard side keeps two scroll rects, one named for ranks and one for players, so
	/// code that fills a leaderboard has to handle both rects of that side.
	/// </summary>
	[SerializeField] ScrollRect _leaderboardPlayerRect = null;
	[SerializeField] ScrollRect _leaderboardRankRect = null;
	[SerializeField] ScrollRect _guildLeaderboardPlayerRect = null;
	[SerializeField] ScrollRect _guildLeaderboardRankRect = null;
	[SerializeField] Toggle _progressionToggle = null;
	[SerializeField] Toggle _competitionToggle = null;
	[SerializeField] Toggle _leaderboardToggle = null;
	[SerializeField] Toggle _playerToggle = null;
	[SerializeField] Toggle _coalitionToggle = null;
	/// <summary>
	/// The top and around toggles name two listings of the same leaderboard; which listing is shown
	/// is decided outside this class.
	/// </summary>
	[SerializeField] Toggle _topLeaderboardSelected = null;
	[SerializeField] Toggle _aroundLeaderboardSelected = null;
	[SerializeField] GameObject _buttonRoot = null;
	/// <summary>
	/// Exposed through NoLeaderboardMessage for code that has no leaderboard entries to show.
	/// </summary>
	[SerializeField] GameObject _noLeaderboardMessage = null;

	#region Duel Decks

	/// <summary>
	/// The Header attribute only groups the following fields under a label in the inspector and
	/// changes nothing at runtime.
	/// </summary>
	[Header("Duel Decks")]
	[SerializeField] Toggle m_pDuelDecksPVEToggle = null;
	[SerializeField] Toggle m_pDuelDecksPVPToggle = null;
	[SerializeField] ScrollRect m_pDuelDecksPVEScrollRect = null;
	[SerializeField] ScrollRect m_pDuelDecksPVPScrollRect = null;

	#endregion




	public GameObject NoLeaderboardMessage { get { return _noLeaderboardMessage; } }
	public GameObject ButtonRoot { get { return _buttonRoot; } }
	public GameObject LeaderboardTab { get { return _leaderboardTab; } }
	public ScrollRect LeaderboardRankRect { get { return _leaderboardRankRect; } }
	public ScrollRect LeaderboardPlayerRect { get { return _leaderboardPlayerRect; } }
	public ScrollRect GuildLeaderboardRankRect { get { return _guildLeaderboardRankRect; } }
	public ScrollRect GuildLeaderboardPlayerRect { get { return _guildLeaderboardPlayerRect; } }
	public Toggle LeaderboardToggle { get { return _leaderboardToggle; } }
	public Toggle CompetitionToggle { get { return _competitionToggle; } }
	public Toggle ProgressionToggle { get { return _progressionToggle; } }
	public Toggle PlayerToggle { get { return _playerToggle; } }
	public Toggle CoalitionToggle { get { return _coalitionToggle; } }
	public ScrollRect GuildProgressionRewardScrollRect { get { return _guildProgressionRewardScrollRect; } }
	public ScrollRect ProgressionRewardScrollRect { get { return _progressionRewardScrollRect; } }
	public ScrollRect CompetitionRewardScrollRect { get { return _competitionRewardScrollRect; } }
	public ScrollRect GuildCompetitionRewardScrollRect { get { return _guildCompetitionRewardScrollRect; } }
	public Toggle TopLeaderboardSelected { get { return _topLeaderboardSelected; } }
	public Toggle AroundLeaderboardSelected { get { return _aroundLeaderboardSelected; } }

    /// <summary>
    /// These four properties return the duel decks fields, whose names use the m_p prefix rather
    /// than an underscore, so a rename has to cover both naming patterns.
    /// </summary>
    public Toggle DuelDecksPVEToggle { get { return m_pDuelDecksPVEToggle; } }
    public Toggle DuelDecksPVPToggle { get { return m_pDuelDecksPVPToggle; } }
    public ScrollRect DuelDecksPVEScrollRect { get { return m_pDuelDecksPVEScrollRect; } }
    public ScrollRect DuelDecksPVPScrollRect { get { return m_pDuelDecksPVPScrollRect; } }


}
