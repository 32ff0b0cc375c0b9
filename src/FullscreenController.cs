/*
 * Shows one card or creature at a time in a fullscreen help view and closes it again, driven by
 * events from an injected fullscreen dispatcher. Both dispatchers must be assigned before Start,
 * because Start subscribes to the dispatcher and OnDestroy unsubscribes from it. Card requests
 * that arrive while a card help view is open wait in a queue, and Update opens the next one only
 * after the dismiss callback has cleared the hand view and routine. Creature requests work as a
 * toggle, and the player and card ids they store are what the cast button later sends.
 */
using System.Collections.Generic;
using Lorrorio.Core.Extensions;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.View;
using UnityEngine;

public class FullscreenController : MonoBehaviour
{
    private string _currentPlayerId;
    private string _currentCardId;
    private UGUICardHandViewBase _handView;
    private UGUICreatureView _creatureView;

    public IGameEventDispatcher gameDispatcher { get; set; }
    public IFullscreenEventDispatcher dispatcher { get; set; }

    /// <summary>
    /// Static handle to the live component, set in Awake and cleared in OnDestroy, so it is null
    /// before Awake and after destruction.
    /// </summary>
    public static FullscreenController Instance;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        dispatcher.OnShowCardSlotFullscreenEvent.AddListener(OnShowCardSlotFullscreen);
        dispatcher.OnShowCreatureSlotFullscreenEvent.AddListener(OnShowCreatureSlotFullscreen);
        dispatcher.OnDismissFullscreenEvent.AddListener(OnDismissFullscreen);
    }

    private void OnDestroy()
    {
        Instance = null;
        dispatcher.OnShowCardSlotFullscreenEvent.RemoveListener(OnShowCardSlotFullscreen);
        dispatcher.OnShowCreatureSlotFullscreenEvent.RemoveListener(OnShowCreatureSlotFullscreen);
        dispatcher.OnDismissFullscreenEvent.RemoveListener(OnDismissFullscreen);
    }

    private Coroutine _cardHelpRoutine;
    private readonly Queue<KeyValuePair<string, string>> _cardHelpQueue = new Queue<KeyValuePair<string, string>>();

    /// <summary>
    /// Drains at most one queued card per frame, and only when both the hand view and the running
    /// routine have been cleared by the dismiss callback.
    /// </summary>
    private void Update()
    {
        if (_cardHelpQueue.Count > 0 && _cardHelpRoutine == null && _handView == null)
        {
            var nextCard = _cardHelpQueue.Dequeue();
            OnShowCardSlotFullscreen(nextCard.Key, nextCard.Value);
        }
    }

    private void OnShowCastedCardFullscreen(string playerId, string cardId)
    {
    }

    /// <summary>
    /// If a card help view is already open, the request is queued instead of replacing it, so
    /// repeated taps are shown one after another.
    /// </summary>
    private void OnShowCardSlotFullscreen(string playerId, string cardId)
    {
        if (_handView == null)
        {
            GameController gameController = GameController.Instance;
            PlayerController playerController = gameController.GetPlayerController(playerId);
            Card card = playerController.CardController.GetCard(cardId);
            _handView = playerController.CardController.CardHandView;

            var helpRoutine = _handView.DoShowCardHelp(card);

            // The help enumerator is advanced once by hand, so its first step runs now. If it
            // finishes at once there is nothing to wait for and the hand view is released;
            // otherwise the rest runs as a coroutine.
            if (helpRoutine.MoveNext())
            {
                _cardHelpRoutine = StartCoroutine(helpRoutine);
            }
            else
            {
                _handView = null;
            }
        }
        else
        {
            _cardHelpQueue.Enqueue(new KeyValuePair<string, string>(playerId, cardId));
        }
    }

    /// <summary>
    /// The ids are kept so that OnCastClick can cast the creature currently shown.
    /// </summary>
    private void OnShowCreatureSlotFullscreen(string playerId, string cardId)
    {
        _currentPlayerId = playerId;
        _currentCardId = cardId;

        GameController gameController = GameController.Instance;
        PlayerController playerController = gameController.GetPlayerController(playerId);
        Creature creature = playerController.BattlefieldController.GetCreature(cardId);
        
        ShowCreature(creature);
    }

    /// <summary>
    /// The card view is cleared only in the close callback, so the queue keeps waiting until the
    /// close has finished. The creature view is dropped at once. Clearing the ids means a cast
    /// after dismissal sends empty strings.
    /// </summary>
    public void OnDismissFullscreen()
    {
        EffectController.ShowEffectHelpPopup(false, null, null);

        if (_handView != null)
        {
            _handView.CloseFullscreen(() => { _handView = null; _cardHelpRoutine = null; });
        }

        if (_creatureView != null)
        {
            _creatureView.CloseFullscreen();
            _creatureView = null;
        }

        _currentPlayerId = string.Empty;
        _currentCardId = string.Empty;
    }

    /// <summary>
    /// Toggles: with no creature view open it searches every UGUIControlView in the scene for one
    /// with a UGUICreatureView holding this same creature instance. With a view already open it
    /// closes that view, whichever creature was passed in.
    /// </summary>
    public void ShowCreature(Creature creature)
    {
        if (_creatureView == null)
        {
            List<UGUIControlView> allControlViews = new List<UGUIControlView>(FindObjectsOfType<UGUIControlView>());
            for (int i = 0; i < allControlViews.Count; i++)
            {
                UGUICreatureView creatureView = null;
                if (GameObjectExtensions.TryGetComponent(allControlViews[i].gameObject, ref creatureView))
                {
                    // The loop does not stop at a match, so if several views hold the creature,
                    // each starts its help coroutine and the last one is the view remembered.
                    if (creatureView.Creature == creature)
                    {
                        EffectController.ShowEffectHelpPopup(false, null, null);
                        StartCoroutine(creatureView.DoShowCardHelp());
                        _creatureView = creatureView;
                    }
                }
            }
        }
        else
        {
            EffectController.ShowEffectHelpPopup(false, null, null);
            _creatureView.CloseFullscreen();
            _creatureView = null;
        }
    }

    /// <summary>
    /// Goes through the dispatcher rather than calling OnDismissFullscreen directly, so every
    /// subscriber, including this one, receives the dismissal.
    /// </summary>
    public void OnDismissClick()
    {
        dispatcher.OnDismissFullscreenEvent.Invoke();
    }

    private void OnCastClick()
    {
        gameDispatcher.OnCastCard.Invoke(_currentPlayerId, _currentCardId);
    }
}
