/*
 * Builds deck models for two lists of deck infos, updated and completed, and shows them in two
 * list views, with a count label and a toggle button for each. The two panels share one screen
 * position and move through three states: neither open, updated open, or completed open. Each
 * toggle picks the tween groups to play from the current state, and ExecuteTweens plays them one
 * after another. A busy flag drops clicks that arrive while a sequence is still running. Disabling
 * the object resets the state, and enabling it resets the layout of both panels.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using PRIDEREN.Data;
using PRIDEREN.View;
using TMPro;
using Lorrorio.Tween;

public class BoosterDeckProgressionView : MonoBehaviour
{
    /// <summary>
    /// Inspector settings for one panel: its rect, count label and toggle button, plus the pair of
    /// tween groups that open and close it.
    /// </summary>
    [System.Serializable]
    private struct ProgressView
    {
        public RectTransform Rect;
        public TextMeshProUGUI CountText;
        public UnityEngine.UI.Button Button;
        [ShowName]
        public TweenGroup OpenTween;
        [ShowName]
        public TweenGroup CloseTween;
    }

    /// <summary>
    /// Cards means neither panel is open; Updated or Completed names the one panel that is open,
    /// since the toggles never open both.
    /// </summary>
    private enum ProgressionViewState
    {
        Cards,
        Updated,
        Completed
    }

    [SerializeField]
    private UGUIDeckListView _completedDeckListView;
    [SerializeField]
    private UGUIDeckListView _updatedDeckListView;

    [SerializeField]
    private ProgressView _updatedDecks;
    [SerializeField]
    private ProgressView _completedDecks;

    /// <summary>
    /// True for the whole run of ExecuteTweens; both toggle handlers return early while it is set,
    /// so two sequences can't overlap.
    /// </summary>
    private bool _isTweening = false;

    private ProgressionViewState _currentState = ProgressionViewState.Cards;
    /// <summary>
    /// Taken once in Awake from the updated panel and given to both panels in OnEnable, so both sit
    /// at the same world position.
    /// </summary>
    private Vector3 _originPos;

    private void Awake()
    {
        _updatedDecks.Button.onClick.AddListener(OnToggleUpdated);
        _completedDecks.Button.onClick.AddListener(OnToggleCompleted);
        // Unity runs Awake before the first OnEnable, so this value is set before OnEnable reads
        // it.
        _originPos = _updatedDecks.Rect.position;

        // EndTween is called on all four groups here and again in OnDisable, which puts every
        // group in the same condition before any toggle plays.
        _updatedDecks.OpenTween.EndTween();
        _updatedDecks.CloseTween.EndTween();
        _completedDecks.OpenTween.EndTween();
        _completedDecks.CloseTween.EndTween();
    }

    private void OnEnable()
    {
        // Anchors span the top edge from left to right, and a zero sizeDelta makes the panel
        // exactly as wide as its parent with no height of its own.
        _updatedDecks.Rect.anchorMax = new Vector2(1, 1);
        _updatedDecks.Rect.anchorMin = new Vector2(0, 1);
        _updatedDecks.Rect.sizeDelta = new Vector2(0, 0);
        _updatedDecks.Rect.position = _originPos;

        _completedDecks.Rect.anchorMax = new Vector2(1, 1);
        _completedDecks.Rect.anchorMin = new Vector2(0, 1);
        _completedDecks.Rect.sizeDelta = new Vector2(0, 0);
        _completedDecks.Rect.position = _originPos;
    }

    private void OnDisable()
    {
        // If ExecuteTweens stops before its last line, this flag stays true; clearing it here
        // keeps the toggles usable after the next enable, which also starts in the Cards state.
        _isTweening = false;
        _currentState = ProgressionViewState.Cards;

        _updatedDecks.OpenTween.EndTween();
        _updatedDecks.CloseTween.EndTween();
        _completedDecks.OpenTween.EndTween();
        _completedDecks.CloseTween.EndTween();
    }

    /// <summary>
    /// Each info is paired with its static deck entry, looked up by StaticId, to form a model. The
    /// out value is the first completed deck; with zero completed decks the completed button is
    /// hidden and the out value is null.
    /// </summary>
    public void ShowDecks(List<DeckInfo> updatedDeckInfos, List<DeckInfo> completedDeckInfos, out PRIDEREN.Model.Deck completedDeck)
    {
        List<PRIDEREN.Model.Deck> updatedDecks = new List<PRIDEREN.Model.Deck>();
        List<PRIDEREN.Model.Deck> completedDecks = new List<PRIDEREN.Model.Deck>();

        // The deck database is looked up once per call and reused for both loops.
        IDeckDatabase deckDb = ApplicationContextProxy.StaticDatabaseLocator.Get<IDeckDatabase>();

        for (int i = 0; i < updatedDeckInfos.Count; i++)
        {
            PRIDEREN.Model.Deck deck = new PRIDEREN.Model.Deck(deckDb.GetDeck(updatedDeckInfos[i].StaticId), updatedDeckInfos[i]);
            updatedDecks.Add(deck);
        }

        for (int i = 0; i < completedDeckInfos.Count; i++)
        {
            PRIDEREN.Model.Deck deck = new PRIDEREN.Model.Deck(deckDb.GetDeck(completedDeckInfos[i].StaticId), completedDeckInfos[i]);
            completedDecks.Add(deck);
        }

        _completedDeckListView.ShowDecks(completedDecks, null);
        _updatedDeckListView.ShowDecks(updatedDecks, null);
        _completedDecks.CountText.text = completedDecks.Count.ToString();
        _updatedDecks.CountText.text = updatedDecks.Count.ToString();

        // A list with no decks hides its toggle button, so an empty panel can never be opened.
        _completedDecks.Button.gameObject.SetActive(completedDecks.Count > 0);
        _updatedDecks.Button.gameObject.SetActive(updatedDecks.Count > 0);

        completedDeck = completedDecks.Count > 0 ? completedDecks[0] : null;
    }

    public void OnToggleUpdated()
    {
        if (_isTweening)
        {
            return;
        }

        // Going from Completed to Updated first plays the completed close tween and then the
        // updated open tween, in that order. Clicking the open panel's own button closes it and
        // returns to Cards.
        switch(_currentState)
        {
            case ProgressionViewState.Cards: 
                // The state is set before the tween starts, so it names the target state while the
                // animation is still running.
                _currentState = ProgressionViewState.Updated;
                StartCoroutine(ExecuteTweens(_updatedDecks.OpenTween));
                break;
            case ProgressionViewState.Updated:
                _currentState = ProgressionViewState.Cards;
                StartCoroutine(ExecuteTweens(_updatedDecks.CloseTween));
                break;
            case ProgressionViewState.Completed:
                _currentState = ProgressionViewState.Updated;
                StartCoroutine(ExecuteTweens(_completedDecks.CloseTween, _updatedDecks.OpenTween));
                break;
        }
    }

    public void OnToggleCompleted()
    {
        if (_isTweening)
        {
            return;
        }

        // This mirrors OnToggleUpdated with the two panels swapped; from Updated it closes the
        // updated panel before opening the completed one.
        switch (_currentState)
        {
            case ProgressionViewState.Cards:
                _currentState = ProgressionViewState.Completed;
                StartCoroutine(ExecuteTweens(_completedDecks.OpenTween));
                break;
            case ProgressionViewState.Updated:
                _currentState = ProgressionViewState.Completed;
                StartCoroutine(ExecuteTweens(_updatedDecks.CloseTween, _completedDecks.OpenTween));
                break;
            case ProgressionViewState.Completed:
                _currentState = ProgressionViewState.Cards;
                StartCoroutine(ExecuteTweens(_completedDecks.CloseTween));
                break;
        }
    }

    /// <summary>
    /// Each group's PlayAndWait runs as a nested coroutine and must finish before the next group
    /// starts; the busy flag covers the whole sequence.
    /// </summary>
    private IEnumerator ExecuteTweens(params TweenGroup[] groups)
    {
        _isTweening = true;

        for(int i = 0; i < groups.Length; i++)
        {
            yield return StartCoroutine(groups[i].PlayAndWait());
        }

        _isTweening = false;
    }
}
