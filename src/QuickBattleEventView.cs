/*
 * Fills a quick battle event panel from a GameEvent: the localized title, background art, win and
 * loss stats, win streak, two optional rank labels and a timer.
 */
using PRIDEREN;
using Texture2DRequest = PRIDEREN.ArtManager.Texture2DRequest;
using PRIDEREN.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class QuickBattleEventView : MonoBehaviour
{
	[SerializeField] private EventStatsView _eventStatsView;
	[SerializeField] private TextMeshProUGUI _title;
	[SerializeField] private RawImage _background;
	[SerializeField] private TextMeshProUGUI _rank;
	[SerializeField] private TextMeshProUGUI _finishedRank;
	[SerializeField] private EventTimer _timer;
	[SerializeField] private Button _playButton;
	public Button PlayButton {get { return _playButton; }}
	private Texture2DRequest _bgRequest;

	public void ShowQuickBattleEvent(GameEvent gameEvent)
	{
		_title.text = Lorrorio.Localization.Localization.GetString(gameEvent.Name);

		// The previous background request is cancelled before a new one starts, so only the latest
		// request is kept in _bgRequest.
		if (_bgRequest != null)
			_bgRequest.Cancel();

		string bgArtName = gameEvent.BackgroundSmall;
		_bgRequest = ArtManager.RequestRawImageSprite(bgArtName, _background, Constants.kBackgroundSubPath + bgArtName);

		_eventStatsView.SetWinLoss(gameEvent.Win,gameEvent.Loss);
		_eventStatsView.SetWinStreak(gameEvent.WinStreak);

		// Both rank labels are optional. With rank 3 in a room of 10, the first label reads the
		// formatted rank string followed by "/10", while the finished label gets only the
		// formatted rank.
		if (_rank != null)
			_rank.text = string.Format(Lorrorio.Localization.Localization.GetString("Play_Story_QuickBattle_Rank"), gameEvent.Rank) + "/" + gameEvent.NumberOfPLayerInRoom;

		if (_finishedRank != null)
			_finishedRank.text = string.Format(Lorrorio.Localization.Localization.GetString("QuickBattle_FinishedRank"), gameEvent.Rank);

		_timer.StartTimer(gameEvent);
	}
}
