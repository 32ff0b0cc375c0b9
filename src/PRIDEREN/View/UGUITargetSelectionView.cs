/*
 * Runs the battle target-selection dialog. It fills a preview panel for a card or a planeswalker
 * ability, drives the select and cancel buttons, and marks scene control views as selectable by
 * attaching a generated select button that carries a data payload. DoShow opens the dialog with
 * the select button disabled, and callers store the confirm action with SetSelectButton before
 * calling SetSelectableInteractable(true). The Do*Selectable methods scan every UGUIControlView in
 * the scene, DoMakeControlsUnselectable removes what they attached, and DoHide destroys the
 * pick-one card views this dialog created. Most coroutines do all their work synchronously and
 * then yield once or end.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using Lorrorio.UI;
using PRIDEREN.Model;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using Random = UnityEngine.Random;
using Lorrorio.Core;
using Lorrorio.Core.Extensions;
using Lorrorio.Localization;

namespace PRIDEREN.View
{
	/// <summary>
	/// Inherits CoreMonoBehaviour, whose AddBlocking and Wait are used by the private send-to-back
	/// and bring-to-front helpers.
	/// </summary>
	public class UGUITargetSelectionView : CoreMonoBehaviour
	{
		#region IDs
		[SerializeField] GameObject _root = null;
		[SerializeField] Text _titleText = null;
		[SerializeField] TextMeshProUGUI _descriptionText = null;
		[SerializeField] Button _cancelButton = null;
		[SerializeField] Button _selectButton = null;
		[SerializeField] Button _cancelButton2 = null;
		[SerializeField] Button _selectButton2 = null;
		[SerializeField] GameObject _warningMessage = null;
		[SerializeField] Transform _battlefieldTempRoot = null;
		[SerializeField] Color _enabledColor;
		[SerializeField] Color _disabledColor;
		[SerializeField] Transform _cardSelectorViewParent = null;
		[SerializeField] RawImage _background = null;
		[SerializeField] Mask _backgroundMask = null;
		[SerializeField] Text _cardTitle = null;
		[SerializeField] Image _cardType = null;
		[SerializeField] Text _textPower = null;
		[SerializeField] Text _textToughness = null;
		[SerializeField] Button _manaButton = null;
		[SerializeField] GameObject _autocastDisabled = null;
		[SerializeField] GameObject _autocastEnabled = null;
        [SerializeField] LocalizedText _selectButtonText = null;
		
		/// <summary>
		/// Moved by SetContentCenter; it may be left unassigned, and the centering calls then do
		/// nothing.
		/// </summary>
		[SerializeField] RectTransform m_tDialogContent = null;
		#endregion
	
		/// <summary>
		/// Attached to the select buttons only when SetSelectableInteractable(true) runs, so
		/// SetSelectButton must be called first; setting it later does not rewire buttons that are
		/// already enabled.
		/// </summary>
		private UnityAction _selectAction;
		/// <summary>
		/// Card views owned by this dialog. AddCardToPickOneView creates and adds them,
		/// DoMakeCardsSelectablePickOne reads them, and DoHide destroys their GameObjects and
		/// clears the list.
		/// </summary>
		private List<UGUICardView> m_lPickOneCardViews = new List<UGUICardView>();
		private UGUICreatureView _previewedCreature;
		
		/// <summary>
		/// Both cancel buttons get the same action and visibility. RemoveAllListeners runs first,
		/// so calling this again replaces the previous action instead of adding to it. The second
		/// button is optional and is skipped when unassigned.
		/// </summary>
		public void SetCancelButtonEnabled(bool enabled, UnityAction action = null)
		{
            if (null != _cancelButton)
            {
                _cancelButton.onClick.RemoveAllListeners();
                _cancelButton.onClick.AddListener(action);
                _cancelButton.gameObject.SetActive(enabled);
            }

            if (null != _cancelButton2)
            {
                _cancelButton2.onClick.RemoveAllListeners();
                _cancelButton2.onClick.AddListener(action);
                _cancelButton2.gameObject.SetActive(enabled);
            }
		}

		/// <summary>
		/// When disabled, the select buttons are not made inert; they are rewired to show the
		/// warning message. Label choice: showConfirmString wins, then a positive iMaxPicks, then
		/// the plain key. For example, showConfirmString false with 1 and 3 picks uses the survey
		/// key formatted with (1, 3), and iMaxPicks 0 falls through to the plain select text.
		/// </summary>
		public void SetSelectableInteractable(bool interactable, bool showConfirmString = false, int iCurrentPicks = 0, int iMaxPicks = 0)
		{
			if (interactable)
			{
				_selectButton.image.color = _enabledColor;
				_selectButton.onClick.RemoveAllListeners();
				_selectButton.onClick.AddListener(_selectAction);
				if (_selectButton2 != null)
				{
					_selectButton2.image.color = _enabledColor;
					_selectButton2.onClick.RemoveAllListeners();
					_selectButton2.onClick.AddListener(_selectAction);
				}

				//interactable
				_warningMessage.SetActive(false);
			}
			else
			{
				_selectButton.image.color = _disabledColor;
				_selectButton.onClick.RemoveAllListeners();
				_selectButton.onClick.AddListener(ShowWarningMessage);
				if (_selectButton2 != null)
				{
					_selectButton2.image.color = _disabledColor;
					_selectButton2.onClick.RemoveAllListeners();
					_selectButton2.onClick.AddListener(ShowWarningMessage);
				}
			}

            // The label is only touched when a localized text component is assigned, so the pick
            // counts have no visible effect without it.
            if(_selectButtonText != null)
            {
                if(showConfirmString)
                {
	                _selectButtonText.SetTextKey("General_ConfirmButton");
                }
                else if(iMaxPicks > 0)
                {
	                _selectButtonText.SetTextKey("General_SelectButton_Survey");

	                _selectButtonText.FormatText(iCurrentPicks, iMaxPicks);
                }
                else
                {
	                _selectButtonText.SetTextKey("General_SelectButton");
                }
            }
		}

		public void SetSelectButton(UnityAction action)
		{
			_selectAction = action;
		}

		public void SetTitle(string title)
		{
			_titleText.text = title;
		}

		public void SetDescription(string description)
		{
			_descriptionText.text = description;
		}

		/// <summary>
		/// Fills the preview panel from a card. The art is requested through ArtManager into the
		/// masked background using the card's hand full rect. Power and toughness come from the
		/// Stats component, and the mana button toggles autocast for this card.
		/// </summary>
		public void SetCard(Card card)
		{
			var artData = card.GetComponent<CardArt>().Data;
			ArtManager.RequestRawImageTextureWithMask(artData, _background, _backgroundMask.rectTransform, Constants.kCardHandReference, artData.HandFullRect, ArtManager.GetCardArtPath(card.Data.Series.ToString(), artData.ArtId));
			_cardTitle.text = DescriptionGenerator.GetTitleLocalized(card);
			_cardType.sprite = IconFactory.Instance.GetCardTypeIcon(card.Data.Types, card.Data.Rarity);
			// Only a card whose first type is Creature shows stats, and an empty type list also
			// hides them. This check also keeps GetComponent<Stats> from being reached for cards
			// that are not creatures.
			if (card.Data.Types.Count == 0 ||
				card.Data.Types[0] != CardType.Creature)
			{
				_textPower.transform.parent.gameObject.SetActive(false);
				_textToughness.transform.parent.gameObject.SetActive(false);
			}
			else
			{
				var stats = card.GetComponent<Stats>();
				_textPower.text = string.Format("{0}", stats.CurrentPower);
				_textToughness.text = string.Format("{0}", stats.CurrentToughness);
				_textPower.transform.parent.gameObject.SetActive(true);
				_textToughness.transform.parent.gameObject.SetActive(true);
			}

			RefreshManaButton(card);
			// Clearing listeners before adding the closure keeps repeated SetCard calls from
			// toggling autocast once per earlier card.
			_manaButton.onClick.RemoveAllListeners();
			_manaButton.onClick.AddListener(() => OnManaButtonClick(card));

			// The awaken and stored-mana fills are optional; when present, each is shown only if
			// the card has that mechanic, with fillAmount taken from the progress value.
			if (_filledAwaken != null)
			{
				if (card.Mana.HasAwaken)
				{
					_filledAwaken.gameObject.SetActive(true);
					_filledAwaken.fillAmount = card.Mana.AwakenProgress;
				}
				else
				{
					_filledAwaken.gameObject.SetActive(false);
				}
			}

			if (_filledStoredMana != null)
			{
				if (card.Mana.HasStoredMana)
				{
					_filledStoredMana.gameObject.SetActive(true);
					_filledStoredMana.fillAmount = card.Mana.StoredManaProgress;
				}
				else
				{
					_filledStoredMana.gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Shows a planeswalker ability instead of a card: it hides the stats and the whole mana
		/// button group. A later SetCard shows the mana group again through RefreshManaButton.
		/// </summary>
		public void SetPlaneswalkerAbilityView(Planeswalker planeswalker, string abilityTitle)
		{
			var artData = planeswalker.Art;
			ArtManager.RequestRawImageTextureWithMask(artData, _background, _backgroundMask.rectTransform, Constants.kCardHandReference, artData.HandFullRect,  ArtManager.GetPlaneswalkerArtPath(planeswalker.Data.Series, artData.ArtId));
			_cardTitle.text = abilityTitle;
			_textPower.transform.parent.gameObject.SetActive(false);
			_textToughness.transform.parent.gameObject.SetActive(false);
			_manaButton.transform.parent.gameObject.SetActive(false);
		}

		/// <summary>
		/// Shows the mana button group and exactly one of the two autocast indicators, matching the
		/// card's current flag.
		/// </summary>
		void RefreshManaButton(Card card)
		{
			_manaButton.transform.parent.gameObject.SetActive(true);
			_autocastDisabled.SetActive(!card.Castable.AutoCastEnabled);
			_autocastEnabled.SetActive(card.Castable.AutoCastEnabled);
		}

		/// <summary>
		/// While the encounter tutorial blocks AutoCast input, the click is ignored and the flag is
		/// left unchanged. With no encounter present, the toggle always runs.
		/// </summary>
		void OnManaButtonClick(Card card)
		{
			var enc = ApplicationContextProxy.Encounter;
			if (enc != null && enc.IsCurerntTutorialBlockInput(EncounterTutorialBlockInputData.AutoCast))
			{
				return;
			}
			
			card.Castable.AutoCastEnabled = !card.Castable.AutoCastEnabled;
			RefreshManaButton(card);
		}

		/// <summary>
		/// Resets the dialog to its initial state: visible, with select disabled so a click only
		/// shows the warning, the warning hidden, and the label set from the pick counts.
		/// </summary>
		public IEnumerator DoShow(int iCurrentPicks = 0, int iMaxPicks = 0)
		{
			_root.SetActive(true);
			SetSelectableInteractable(false, false, iCurrentPicks, iMaxPicks);
			_warningMessage.SetActive(false);
			if (m_lPickOneCardViews == null)
			{
				m_lPickOneCardViews = new List<UGUICardView>();
			}
			yield return null;	
		}

		/// <summary>
		/// Destroys the pick-one views before clearing the list so no orphaned views stay in the
		/// scene, and resets the content position that SetContentCenter may have moved.
		/// </summary>
		public IEnumerator DoHide()
		{
			_root.SetActive(false);
			for(int i = 0; i < m_lPickOneCardViews.Count; i++)
			{
				Destroy(m_lPickOneCardViews[i].gameObject);
			}
			m_lPickOneCardViews.Clear();
			SetContentCenter(false);

			yield return 0;
		}

		private void ShowWarningMessage()
		{
			_warningMessage.SetActive(true);
		}

		/// <summary>
		/// Searches the whole scene on each call, and every planeswalker view whose Player matches
		/// is highlighted, not only the first.
		/// </summary>
		public IEnumerator DoPreSelectPlayer(Player player)
		{
			var controls = new List<UGUIControlView>(FindObjectsOfType<UGUIControlView>());
			for (int i = 0; i < controls.Count; i++)
			{
				UGUIPlaneswalkerView p = null;
				if (controls[i].gameObject.TryGetComponent(ref p) && 
				    p.Player == player)
				{
					p.SetSelected(true);
				}
			}
			yield break;
		}

		/// <summary>
		/// Mirror of DoPreSelectPlayer: every planeswalker view of the given player loses its
		/// highlight.
		/// </summary>
		public IEnumerator DoUnPreSelectPlayer(Player player)
		{
			var controls = new List<UGUIControlView>(FindObjectsOfType<UGUIControlView>());
			for (int i = 0; i < controls.Count; i++)
			{
				UGUIPlaneswalkerView p = null;
				if (controls[i].gameObject.TryGetComponent(ref p)
				    && p.Player == player)
				{
					p.SetSelected(false);
				}
			}
			yield break;
		}

		/// <summary>
		/// Highlights every creature view in the scene whose Creature equals the argument.
		/// </summary>
		public IEnumerator DoPreSelectCreature(Creature creature)
		{
			var controls = new List<UGUIControlView>(FindObjectsOfType<UGUIControlView>());
			for (int i = 0; i < controls.Count; i++)
			{
				UGUICreatureView p = null;
				if (controls[i].gameObject.TryGetComponent(ref p) && 
						p.Creature == creature)
				{
					p.SetSelected(true);
				}
			}
			yield break;
		}
		/// <summary>
		/// Mirror of DoPreSelectCreature, clearing the highlight on every matching creature view.
		/// </summary>
		public IEnumerator DoUnPreSelectCreature(Creature creature)
		{
			var controls = new List<UGUIControlView>(FindObjectsOfType<UGUIControlView>());
			for (int i = 0; i < controls.Count; i++)
			{
				UGUICreatureView p = null;
				if (controls[i].gameObject.TryGetComponent(ref p) &&
						p.Creature == creature)
				{
					p.SetSelected(false);
				}
			}
			yield break;
		}

		/// <summary>
		/// Works on the given view directly rather than searching the scene; a null view is
		/// ignored.
		/// </summary>
		public IEnumerator DoPreSelectCardPickOne(UGUICardView cardView)
		{
			if(null != cardView)
			{
				cardView.SetSelected(true);
			}
			yield break;
		}

		public IEnumerator DoUnPreSelectCardPickOne(UGUICardView cardView)
		{
			if(null != cardView)
			{
				cardView.SetSelected(false);
			}
			yield break;
		}

		/// <summary>
		/// A null or empty list makes every creature view selectable. Each chosen view is moved
		/// under _battlefieldTempRoot, and DoMakeControlsUnselectable moves it back with
		/// RestoreParent. The same callback serves both click and hold, and the payload is the
		/// Creature.
		/// </summary>
		public IEnumerator DoMakeCreaturesSelectable(List<Creature> creatures, UnityAction<object> pOnClickCallback)
		{
			var controls = new List<UGUIControlView>(FindObjectsOfType<UGUIControlView>());
			for(int i = 0; i < controls.Count; i++)
			{
				UGUICreatureView p = null;
				if(controls[i].gameObject.TryGetComponent(ref p))
				{
					if(creatures == null || creatures.Count <= 0 || creatures.Contains(p.Creature))
					{
						p.TemporaryChangeParent(_battlefieldTempRoot);
						MakeObjectSelectable(p.gameObject, pOnClickCallback, pOnClickCallback, p.Creature);
					}
				}
			}
			yield break;
		}

		public IEnumerator DoMakeSupportsSelectable(List<Support> items, UnityAction<object> callback)
		{
			yield break;
		}

		/// <summary>
		/// Filters by planeswalker id, with a null or empty filter selecting all. The select button
		/// is parented under the view's Mover instead of the view, and the payload is the Player.
		/// The bring-to-front coroutine is started without being awaited.
		/// </summary>
		public IEnumerator DoMakePlaneswalkersSelectable(List<string> filter, UnityAction<object> pOnClickCallback)
		{
			var controls = new List<UGUIControlView>(FindObjectsOfType<UGUIControlView>());
			for (int i = 0; i < controls.Count; i++)
			{
				UGUIPlaneswalkerView p = null;
				if (controls[i].gameObject.TryGetComponent(ref p))
				{
					if (filter == null || filter.Count <= 0 || filter.Contains(p.PlaneswalkerId))
					{
						MakeObjectSelectable(p.gameObject, pOnClickCallback, pOnClickCallback, p.Player, p.Mover);
						StartCoroutine(controls[i].DoBringToFront());
					}
				}
			}
			yield break;
		}


		/// <summary>
		/// Like the creature variant but for card views, with the Card as payload and no
		/// reparenting. A null or empty list selects every card view in the scene.
		/// </summary>
		public IEnumerator DoMakeCardsSelectable(List<Card> lCards, UnityAction<object> pOnClickCallback)
		{
			var controls = new List<UGUIControlView>(FindObjectsOfType<UGUIControlView>());
			for (int i = 0; i < controls.Count; i++)
			{
				UGUICardView p = null;
				if (controls[i].gameObject.TryGetComponent(ref p))
				{
					if (lCards == null || lCards.Count <= 0 || lCards.Contains(p.Card))
					{
						MakeObjectSelectable(p.gameObject, pOnClickCallback, pOnClickCallback, p.Card);
					}
				}
			}
			yield break;
		}

		/// <summary>
		/// Only touches the dialog's own pick-one views, not the scene. It uses a separate hold
		/// callback, and the payload is the UGUICardView itself rather than its Card.
		/// </summary>
		public IEnumerator DoMakeCardsSelectablePickOne(List<Card> lCards, UnityAction<object> pOnClickCallback, UnityAction<object> pOnClickHoldCallback)
		{
			for (int i = 0; i < m_lPickOneCardViews.Count; i++)
			{
				if(lCards == null || lCards.Count <= 0 || lCards.Contains(m_lPickOneCardViews[i].Card))
				{
					MakeObjectSelectable(m_lPickOneCardViews[i].gameObject, pOnClickCallback, pOnClickHoldCallback, m_lPickOneCardViews[i]);
				}
			}			
			yield break;
		}

		/// <summary>
		/// Undoes the selectable state on every control view: it removes a UISelectItem on the
		/// view, restores and unhighlights creatures, and unhighlights planeswalkers. It destroys
		/// only the first child tagged selectorButton per view, which is the tag
		/// MakeObjectSelectable gives its buttons.
		/// </summary>
		public IEnumerator DoMakeControlsUnselectable()
		{
			var controls = new List<UGUIControlView>(FindObjectsOfType<UGUIControlView>());
			for (int i = 0; i < controls.Count; i++)
			{
				if(null != controls[i].GetComponent<UISelectItem>())
				{
					Destroy(controls[i].GetComponent<UISelectItem>());
				}

				UGUICreatureView cv = null;
				if(controls[i].gameObject.TryGetComponent(ref cv))
				{
					cv.RestoreParent();
					cv.SetSelected(false);
				}

				UGUIPlaneswalkerView pv = null;
				if(controls[i].gameObject.TryGetComponent(ref pv))
				{
					pv.SetSelected(false);
				}

				var buttons = controls[i].gameObject.FindChildrenWithTag("selectorButton");
				if(buttons.Length > 0)
				{
					Transform selectButton = buttons[0].transform;
					if(null != selectButton)
					{
						Destroy(selectButton.gameObject);
					}
				}
			}
			yield break;
		}

		/// <summary>
		/// Views that carry a UISelectItem are dropped from the list, and the rest are sent back.
		/// </summary>
		public IEnumerator DoSendUnselectableControlsToBack()
		{
			var controlViews = new List<UGUIControlView>(FindObjectsOfType<UGUIControlView>()); // Grab everything

			for(int i = 0; i < controlViews.Count; i++)
			{
				if(null != controlViews[i].GetComponent<UISelectItem>())
				{
					// Removing shifts the next element into slot i, so decrementing i makes the
					// loop check it. With [A(selectable), B(selectable), C], A is removed at i 0,
					// i returns to 0, B is removed, then C is kept.
					controlViews.RemoveAt(i);
					i--;
				}
			}

			yield return StartCoroutine(DoSendToBack(controlViews));
		}

		/// <summary>
		/// Same filtering as DoSendUnselectableControlsToBack, but brings the remaining views to
		/// the front.
		/// </summary>
		public IEnumerator DoBringUnselectableControlsToFront()
		{
			var controlViews = new List<UGUIControlView>(FindObjectsOfType<UGUIControlView>()); // Grab everything

			for(int i = 0; i < controlViews.Count; i++)
			{
				if(null != controlViews[i].GetComponent<UISelectItem>())
				{
					controlViews.RemoveAt(i);
					i--;
				}
			}

			yield return StartCoroutine(DoBringToFront(controlViews));
		}

		/// <summary>
		/// Both branches name and tag the button identically; only the parent differs. Zeroing
		/// anchoredPosition and sizeDelta makes the button's rect equal its anchor area inside the
		/// parent. The UISelectItem on the button carries the data payload passed back to the
		/// callbacks.
		/// </summary>
		private void MakeObjectSelectable(GameObject obj, UnityAction<object> pClickCallback, UnityAction<object> pOnClickHoldCallback, object data, Transform overrideRoot = null)
		{
			var button = UGUIViewFactory.Instance.CreateSelectButton(Vector3.zero);
			if (overrideRoot == null)
			{
				button.gameObject.name = "__SelectButton";
				button.transform.SetParent(obj.transform, false);
				button.tag = "selectorButton";
			}
			else
			{
				button.gameObject.name = "__SelectButton";
				button.transform.SetParent(overrideRoot, false);
				button.tag = "selectorButton";
			}
			button.transform.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
			button.transform.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
			UISelectItem item = button.GetComponent<UISelectItem>();
			item.data = data;
			// Card views hide their move icon while selectable, so it does not show under the
			// select button.
			UGUICardView cardView = obj.GetComponent<UGUICardView>();
			if(cardView != null)
			{
				cardView.SetMoveIconVisible(false);
			}
			// Click listeners are replaced, while the hold callback is added on top of any
			// existing ones.
			item.onSelect.RemoveAllListeners();
			item.onSelect.AddListener(pClickCallback);
			item.onSelectHold.AddListener(pOnClickHoldCallback);
		}

		/// <summary>
		/// Builds a pick-one card view and keeps it in m_lPickOneCardViews. With loadFromLibrary,
		/// the card art is loaded through the controller first, because CardArt is read right
		/// after. The view is parented under the selector area at 0.7 scale and made visible last.
		/// </summary>
		public void AddCardToPickOneView(Card card, int currentIndex, int totalCards, bool loadFromLibrary = false)
		{
			var view = CreateCardView(card);
			m_lPickOneCardViews.Add(view);
			if (loadFromLibrary)
			{
				card.Controller.CardController.LoadCardArt(card);
			}
			var art = card.GetComponent<CardArt>();
			view.SetCardArt(art);
			view.SetBackground(art.Data, card.Data.Series);
			view.SetToHandSize();
			view.SetExileButtonVisibility(false);
			view.SetTransformButtonVisibility(false);
			view.transform.SetParent(_cardSelectorViewParent, false);
			view.transform.localScale = Vector3.one * 0.7f;
			view.SetVisible(true);
		}

		/// <summary>
		/// With bCenter true, only the local y becomes half the content height, for example
		/// sizeDelta.y 400 gives y 200. With false, the whole local position is reset to the
		/// origin.
		/// </summary>
		public void SetContentCenter(bool bCenter)
		{
			if(null != m_tDialogContent)
			{
				if(bCenter)
				{
					var p = m_tDialogContent.localPosition;
					p.y = m_tDialogContent.sizeDelta.y * 0.5f;
					m_tDialogContent.localPosition = p;
				}
				else
				{
					m_tDialogContent.localPosition = Vector3.zero;
				}
			}
		}

		/// <summary>
		/// The default and custom button groups are mutually exclusive, and either may be
		/// unassigned.
		/// </summary>
		public void SetCustomButtonsVisible(bool bVisible)
		{
			if(null != m_pDefaultButtons)
			{
				m_pDefaultButtons.SetActive(!bVisible);
			}

			if(null != m_pCustomButtons)
			{
				m_pCustomButtons.SetActive(bVisible);
			}
		}

		/// <summary>
		/// Index 0 is the left button and index 1 the right; missing or null entries are skipped.
		/// </summary>
		public void SetButtonsColors(Color stColorLeft, Color stColorRight)
		{
			if(m_vCustomButtons.Length > 0 && null != m_vCustomButtons[0])
			{
				ApplyButtonColor(m_vCustomButtons[0], stColorLeft);
			}

			if(m_vCustomButtons.Length > 1 && null != m_vCustomButtons[1])
			{
				ApplyButtonColor(m_vCustomButtons[1], stColorRight);
			}
		}
		/// <summary>
		/// The pressed color is the base color scaled by 0.4 with alpha forced back to 1, because
		/// scaling also dims alpha. For example, (1, 0.5, 0, 1) gives a pressed color of (0.4, 0.2,
		/// 0, 1).
		/// </summary>
		private void ApplyButtonColor(Button putton, Color stColor)
		{
			ColorBlock stBlock = putton.colors;

			Color stPressed = stColor * 0.4f;
			stPressed.a = 1.0f;

			stBlock.normalColor = stColor;
			stBlock.highlightedColor = stColor;
			stBlock.pressedColor = stPressed;

			putton.colors = stBlock;
		}

		/// <summary>
		/// Sets the label on the first Text found under each custom button, using the same
		/// left/right index order as SetButtonsColors.
		/// </summary>
		public void SetButtonsTexts(string sTextLeft, string sTextRight)
		{
			if(m_vCustomButtons.Length > 0 && null != m_vCustomButtons[0])
			{
				Text text = m_vCustomButtons[0].GetComponentInChildren<Text>();
				if(null != text)
				{
					text.text = sTextLeft;
				}
			}

			if(m_vCustomButtons.Length > 1 && null != m_vCustomButtons[1])
			{
				Text text = m_vCustomButtons[1].GetComponentInChildren<Text>();
				if(null != text)
				{
					text.text = sTextRight;
				}
			}
		}

		private List<T> Filter<T>(List<UGUIControlView> controlViews) where T : Component
		{
			var filteredControlViews = new List<T>();
			for(int i = 0; i < controlViews.Count; i++)
			{
				T controlView = null;
				if (controlViews[i].gameObject.TryGetComponent(ref controlView))
				{
					filteredControlViews.Add(controlView);
				}
			}

			return filteredControlViews;
		}

		/// <summary>
		/// Each view's routine is passed to the inherited AddBlocking instead of being started
		/// here. The method finishes only after the Wait(false) coroutine it starts has completed.
		/// </summary>
		private IEnumerator DoSendToBack(List<UGUIControlView> controlViews)
		{
			for (int i=0; i<controlViews.Count; i++)
			{
				AddBlocking(controlViews[i].DoSendToBack());
			}
			yield return StartCoroutine(Wait(false));
		}

		private IEnumerator DoBringToFront(List<UGUIControlView> controlViews)
		{
			for (int i=0; i<controlViews.Count; i++)
			{
				AddBlocking(controlViews[i].DoBringToFront());
			}
			yield return StartCoroutine(Wait(false));
		}

		/// <summary>
		/// The view is visible while its fields are filled and is hidden again before it is
		/// returned; AddCardToPickOneView shows it after parenting. Stats and Mana are optional,
		/// and the mana animation flag comes from ModifyCost when the card has one.
		/// </summary>
		UGUICardView CreateCardView(Card card)
		{
			var view = UGUIViewFactory.Instance.CreateVisibleCardView();
			view.SetVisible(true);
			view.SetCard(card);
			view.SetTitle(DescriptionGenerator.GetTitleLocalized(card));
			view.SetTypes(card.Data.Types);
			view.SetFullscreenTitle(DescriptionGenerator.GetFullscreenTitleLocalized(card));
			view.SetCenterButtonInteractable(false);
			view.SetRarity(card.Data.Series, card.Data.Rarity);
			Stats stats = card.GetComponent<Stats>();
			if(null != stats)
			{
				view.SetPowerToughness(stats);
				view.SetShieldCount(stats.Data.Shield, card.HasCantBeDestroyed);
			}
			Mana mana = card.GetComponent<Mana>();
			if(null != mana)
			{
				bool animated = false;
				ModifyCost modifyCost = card.GetComponent<ModifyCost>();
				if (modifyCost!=null)
				{
					animated = modifyCost.Animated;
				}
				view.SetMana(mana.Accumulated, mana.Cost, animated, mana.CostModifiedPositive);
				view.SetManaFull();
			}
			var effects = new List<IEvergreenBase>(card.GetComponents<IEvergreenBase>());
			view.SetEffectIcons(effects);
			view.SetVisible(false);

			return view;
		}

		

		#region Awaken
		/// <summary>
		/// Fill image for awaken progress, updated by SetCard.
		/// </summary>
		[Header("Awaken")]
		[SerializeField] Image _filledAwaken = null;
		#endregion

		#region Stored Mana
		[Header("Stored Mana")]
		[SerializeField] Image _filledStoredMana = null;
		#endregion

		#region Button Views
		/// <summary>
		/// Two alternative button rows toggled by SetCustomButtonsVisible.
		/// </summary>
		[Header("Button Views")]
		[SerializeField] GameObject m_pDefaultButtons = null;
		[SerializeField] GameObject m_pCustomButtons = null;
		/// <summary>
		/// Indexed as left (0) and right (1) by SetButtonsColors and SetButtonsTexts.
		/// </summary>
		[SerializeField] Button[] m_vCustomButtons = null;
		#endregion
	}
}
