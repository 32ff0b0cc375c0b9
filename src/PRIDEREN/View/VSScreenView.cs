using System.Collections;
using System.Collections.Generic;
using Lorrorio.Localization;
using Lorrorio.Tween;
using PRIDEREN.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	/// <summary>
	/// The versus screen before and after a battle: both planeswalkers' art, names, usernames and
	/// mana colours, the intro, and the victory or defeat at the end.
	/// </summary>
	public class VSScreenView : MonoBehaviour
	{
		[SerializeField] private RawImage _playerArt;
		[SerializeField] private RawImage _opponentArt;
		[SerializeField] private TextMeshProUGUI _playerName;
		[SerializeField] private TextMeshProUGUI _opponentName;
		[SerializeField] private TextMeshProUGUI _playerUserName;
		[SerializeField] private TextMeshProUGUI _opponentUserName;
		[SerializeField] private Transform _playerManaRoot;
		[SerializeField] private Transform _opponentManaRoot;
		[SerializeField] private Image _manaPrefab;
		[SerializeField] private GameObject _victory;
		[SerializeField] private GameObject _defeat;
		[SerializeField, ShowName] private TweenGroup _introTween;
		[SerializeField] private float _artTimeout = 3f;

		public void Show(bool show)
		{
			gameObject.SetActive(show);
			if (show)
			{
				_victory.SetActive(false);
				_defeat.SetActive(false);
			}
		}

		/// <summary>
		/// One mana icon a colour of the planeswalker, on the player's side or the opponent's.
		/// </summary>
		public void InstantiateMana(ManaData mana, bool player)
		{
			Transform root = player ? _playerManaRoot : _opponentManaRoot;
			for (int i = root.childCount - 1; i >= 0; --i)
				Destroy(root.GetChild(i).gameObject);

			List<Color> colors = ManaUtilities.GetCardColors(mana);
			for (int i = 0; i < colors.Count; ++i)
			{
				Image icon = Instantiate(_manaPrefab);
				icon.transform.SetParent(root, false);
				icon.gameObject.SetActive(true);
				icon.color = colors[i];
			}
		}

		/// <summary>
		/// Fills the names at once and waits, up to a timeout, for both arts; missing art stays blank.
		/// </summary>
		public IEnumerator SetPlaneswalker(string artId, string name, string opponentArtId, string opponentName, string userName, string opponentUserName, SeriesType series, SeriesType opponentSeries)
		{
			_playerName.text = Localization.GetString(name);
			_opponentName.text = Localization.GetString(opponentName);
			_playerUserName.text = userName;
			_opponentUserName.text = opponentUserName;
			_playerArt.texture = null;
			_opponentArt.texture = null;

			var playerRequest = new ArtManager.Texture2DRequest(artId, ArtManager.GetPlaneswalkerArtPath(series, artId), true, tex => _playerArt.texture = tex);
			var opponentRequest = new ArtManager.Texture2DRequest(opponentArtId, ArtManager.GetPlaneswalkerArtPath(opponentSeries, opponentArtId), true, tex => _opponentArt.texture = tex);

			float time = 0f;
			while ((!playerRequest.IsDone || !opponentRequest.IsDone) && time < _artTimeout)
			{
				time += Time.deltaTime;
				yield return null;
			}
		}

		public IEnumerator DoAnimateVSScreen(bool showEndResults, bool winner)
		{
			if (showEndResults)
			{
				_victory.SetActive(winner);
				_defeat.SetActive(!winner);
			}
			if (_introTween != null)
				yield return StartCoroutine(_introTween.PlayAndWait());
		}
	}
}
