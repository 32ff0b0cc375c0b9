/*
 * Displays one player's planeswalker panel: its name, health, counters, art, mana colours,
 * selection highlight and turn-state animations. The player is set through SetPlayer and later
 * read by the properties and by CreateFullscreen. Most setters do nothing when their serialized UI
 * reference is unassigned. This lets a prefab omit fields it does not show. CreateFullscreen is
 * the entry point for the info view. It checks the game phase, the tutorial and selection state
 * before showing anything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using Lorrorio.Localization;
using Lorrorio.Tween;

using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.Model;
using PRIDEREN.Selectors;

namespace PRIDEREN.View
{
	public class UGUIPlaneswalkerView : MonoBehaviour
	{

		private Player _player;
		public Transform Mover { get { return mover; } }
		public Transform LifePivot { get { return _lifePivot; } }
		public Player Player { get { return _player; } }
		public string PlaneswalkerId { get { return _player.Id; } }
		/// <summary>
		/// Falls back to this object's own position when no trail root is assigned.
		/// </summary>
		public Vector3 TrailRootPosition
		{
			get
			{
				return (null != _trailRoot) ? _trailRoot.position : transform.position;
			}
		}
		public bool IsLeft 
		{ 
			get
			{
				return _isLeft;
			}
			set
			{
				_isLeft = value;
			}
		}

		[SerializeField]
		bool _isLeft = true;

		[SerializeField]
		private Text textName;

		[SerializeField]
		private Text textHealth;

		[SerializeField]
		private Text textSwaps;

		[SerializeField]
		private Text textPhase;

		[SerializeField]
		private Text textLibrary;

		[SerializeField]
		private Text textGraveyard;

        [SerializeField]
		private RawImage _bgPlaneswalker;
		[SerializeField]
		private UGUIPlaneswalkerFullscreenView _fullscreenView;

		// Textes for multiplayer mode.
		[SerializeField]
		private Text username;
		

		[SerializeField, ShowName]
		private TweenGroup OnPlaneswalkerDyingTween;

		[SerializeField]
		private Transform mover;

		private GameObject _selector;

		[SerializeField]
		private Transform _trailRoot;

		[SerializeField]
		private Transform _lifePivot;

		[SerializeField]
		private Transform _colorRoot;

		[SerializeField]
		private GameObject _colorPrefab;

		[SerializeField]
		private Transform m_tGlobalStatsParent;

		public void SetPlayer(Player player)
		{
			_player = player;
		}

		public void SetArt(SeriesType series, string artId)
		{
			if(null != _bgPlaneswalker)
			{
				ArtManager.RequestRawImageSprite(artId, _bgPlaneswalker, ArtManager.GetPlaneswalkerArtPath(series, artId), Color.white, Color.white);
			}
		}

		public void InstantiateMana(ManaData manaData)
		{
			InstantiateMana(manaData, _colorRoot, _colorPrefab);
		}
		/// <summary>
		/// Static so other views can reuse it with their own root and prefab. It creates one prefab
		/// instance per colour from ManaUtilities.GetCardColors, but only when the root has no
		/// children. Example: with two colours and an empty root, two children are added, and a
		/// later call adds none.
		/// </summary>
		public static void InstantiateMana(ManaData manaData, Transform tRoot, GameObject tPrefab)
		{
			List<Color> colors = ManaUtilities.GetCardColors(manaData);
			
			if(tRoot.childCount == 0) 
			{
				foreach(Color color in colors)
				{
					GameObject manaObject = Instantiate(tPrefab);
					manaObject.GetComponent<UGUIDeckColorView>().SetDeckColor(color);
					RectTransform rectTransform = manaObject.GetComponent<RectTransform>();
					rectTransform.SetParent(tRoot, false);
				}
			}
		}

		/// <summary>
		/// Starts the panel in the sent-to-back state.
		/// </summary>
		void Start()
		{
			StartCoroutine(DeactivateTurn());
		}

		/// <summary>
		/// Works only during the human player's Main phase; it returns early while a tutorial popup
		/// blocks planeswalker input or while the human player's selector has an active selection
		/// request.
		/// </summary>
		public void CreateFullscreen()
		{
			if(GameController.Instance.GetHumanPlayer().Player.Phase == Phase.Main)
			{
				// Each link of the encounter and tutorial chain is null-checked in order before
				// BlockInputs is searched.
				if(null != ApplicationContextProxy.Encounter && null != ApplicationContextProxy.Encounter.CurrentTutorial && ApplicationContextProxy.Encounter.CurrentTutorial.ShowingPopup() && null != ApplicationContextProxy.Encounter.CurrentTutorial.Data.BlockInputs && ApplicationContextProxy.Encounter.CurrentTutorial.Data.BlockInputs.Contains(EncounterTutorialBlockInputData.Planeswalker))
				{
					return ;
				}
				
				SelectorBase selector = GameController.Instance.GetHumanPlayer().Selector;
				
				if(null != selector && null != selector.SelectionRequest && selector.SelectionRequest.IsActive)
				{
					return ;
				}

				EffectController.ShowEffectHelpPopup(false, null, null);
				
				_fullscreenView.Show();

				// Resolves to 0 when there is no encounter.
				int encounterLevel = null != ApplicationContextProxy.Encounter ? ApplicationContextProxy.Encounter.Level : 0;
				// The human player always shows their own planeswalker level. An opponent shows
				// the encounter level unless it is 0. Example: encounter level 7 gives 7 for the
				// opponent; with no encounter, the opponent's own planeswalker level is used.
				int playerLevel = _player == GameController.Instance.GetHumanPlayer().Player ? _player.Planeswalker.Level : (encounterLevel == 0 ? _player.Planeswalker.Level : encounterLevel);

				_fullscreenView.InitData(_player.Planeswalker, playerLevel, _player.Username);
				StartCoroutine(GameController.Instance.TutorialController.OnPlaneswalkerInfoClickedTutorialEvent(_player, GameController.Instance.GetHumanPlayer().Player));
			}
		}

		public void SetUsername(string name)
		{
			if(null != textName && !string.IsNullOrEmpty(name) && null != username)
			{
				// Inserts the name into the localized "GameScene_Username_as" format; a null or
				// empty name leaves the text unchanged.
				username.text = string.Format(Localization.GetString("GameScene_Username_as"), name);
			}
		}

		public void SetName(string name)
		{
			if(null != textName)
			{
				// The name is used as a localization key, not as display text.
				textName.text = Localization.GetString(name);
			}
		}

		public void SetHealth(int health)
		{
			if(null != textHealth)
			{
				textHealth.text = string.Format("{0}", health);
			}
		}

		public void SetSwaps(int swaps)
		{
			if(null != textSwaps)
			{
				textSwaps.text = string.Format("SWAPS: {0}", swaps);
			}
		}

		/// <summary>
		/// Selecting creates the highlight once, with the variant chosen by _isLeft, and parents it
		/// here; deselecting destroys it if it exists.
		/// </summary>
		public void SetSelected(bool selected)
		{
			if(selected)
			{
				if(_selector == null)
				{
					VFXFactory factory = VFXFactory.Instance;

					_selector = factory.CreatePlaneswalkerSelection(_isLeft).gameObject;
					_selector.transform.SetParent(transform, false);
				}
			}
			else
			{
				if(_selector != null)
				{
					Destroy(_selector);
				}
			}
		}

		public void SetPhase(Phase phase)
		{
			if(null != textPhase)
			{
				textPhase.text = string.Format("{0}", phase.ToString());
			}
		}

		public void SetLibraryCount(int count)
		{
			if(null != textLibrary)
			{
				// PadLeft(2) aligns the counts: 5 becomes " 5", while 12 is unchanged.
				textLibrary.text = string.Format("LB: {0}", count.ToString().PadLeft(2));
			}
		}

		public void SetGraveyardCount(int count)
		{
			if(null != textGraveyard)
			{
				textGraveyard.text = string.Format("GY: {0}", count.ToString().PadLeft(2));
			}
		}

		/// <summary>
		/// Brings the panel to the front through UGUIControlView when present; without that
		/// component the coroutine ends at once.
		/// </summary>
		public IEnumerator DoActivateTurn()
		{
			UGUIControlView controlView = GetComponent<UGUIControlView>();
			if(controlView != null) {
				yield return StartCoroutine(controlView.DoBringToFront());
			}
		}

		public IEnumerator DeactivateTurn()
		{
			UGUIControlView controlView = GetComponent<UGUIControlView>();
			if(controlView != null) {
				yield return StartCoroutine(controlView.DoSendToBack());
			}
		}

		/// <summary>
		/// Plays the dying tween and waits for it; when no tween is assigned the coroutine ends
		/// immediately.
		/// </summary>
		public IEnumerator PlanewalkerDead()
		{
			if(null != OnPlaneswalkerDyingTween)
			{
				yield return StartCoroutine(OnPlaneswalkerDyingTween.PlayAndWait());
			}
		}

		public void CreatePlaneswalkerShine(bool isLeft)
		{
			VFXFactory factory = VFXFactory.Instance;
			
			Transform vfx = factory.CreatePlaneswalkerShineAction(isLeft);
			
			// Passing false keeps the effect's local layout relative to this panel.
			vfx.SetParent(this.transform, false);
		}

		/// <summary>
		/// The object is left unparented when no stats parent is assigned.
		/// </summary>
		public void AddGlobalStats(Transform tObject)
		{
			if(m_tGlobalStatsParent != null)
			{
				tObject.SetParent(m_tGlobalStatsParent, false);
			}
		}
	}
}
