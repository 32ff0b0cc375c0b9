/*
 * Handles pointer events on a TextMeshPro text, treating clicks on links as requests to show a
 * card fullscreen. Every other pointer event, and any click that misses a link, is passed to the
 * parent hierarchy so the text does not swallow input meant for its container.
 */
using PRIDEREN.View;
using System.Collections.Generic;
using Lorrorio.Unity.PresentationManager;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(TextMeshProUGUI))]
public class CardViewer : UIBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler {
    private TextMeshProUGUI textMesh;
    private UGUICardView _cardView;
    private GameObject _backdropInstance;
    private PRIDEREN.Model.Card _card;
    [SerializeField]
    private EventDispatcherBase _eventDispatcher;

    protected override void Awake() {
        this.textMesh = GetComponent<TextMeshProUGUI>();
    }

    public void OnPointerClick(PointerEventData eventData) {
        // Returns -1 when the click position lies outside every link in the text.
        int linkIndex = TMP_TextUtilities.FindIntersectingLink(this.textMesh, eventData.position, eventData.pressEventCamera);

        if (linkIndex > -1) {
            // Quote characters are stripped from the link ID, so an ID written as "123" yields
            // 123.
            var cardId = textMesh.textInfo.linkInfo[linkIndex].GetLinkID().Replace("\"", string.Empty);
            Debug.Log(cardId);
            var cardFullscreenParameters = new CardFullscreenParameters()
            {
                CardIDs = new List<string>(),
                TransitionOriginPoint = eventData.position,
            };
            // The list holds exactly this one card; XP, count and the card finder are turned off.
            cardFullscreenParameters.CardIDs.Add(cardId);
            cardFullscreenParameters.ShowCardXp = false;
            cardFullscreenParameters.ShowCount = false;
            cardFullscreenParameters.ShowCardFinder = false;
            // The parameters are assigned before the event is triggered, so they are in place when
            // ShowCardFullscreen is raised.
            _eventDispatcher.ParameterObject = cardFullscreenParameters;
            _eventDispatcher.TriggerEvent("ShowCardFullscreen");
        }
        else {
            // Forwarding starts at the parent so this handler does not receive the event again.
            ExecuteEvents.ExecuteHierarchy(transform.parent.gameObject, eventData, ExecuteEvents.pointerClickHandler);
        }
    }

    public void OnPointerDown(PointerEventData eventData) {
        ExecuteEvents.ExecuteHierarchy(transform.parent.gameObject, eventData, ExecuteEvents.pointerDownHandler);
    }

    public void OnPointerUp(PointerEventData eventData) {
        ExecuteEvents.ExecuteHierarchy(transform.parent.gameObject, eventData, ExecuteEvents.pointerUpHandler);
    }

    public void CloseFullscreen() {
    }
}
