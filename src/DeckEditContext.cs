/*
 * Presentation-state context holding a root, a content root and a deck edit controller; only the
 * controller is exposed.
 */
using UnityEngine;
using Lorrorio.Unity.PresentationManager;

public class DeckEditContext : PresentationStateContext
{
	[SerializeField, PresentationStateContextField(0)] private GameObject _root;
	[SerializeField] private GameObject _contentRoot;

	[SerializeField] private DeckEditController _deckEditController;

	public DeckEditController DeckEditController { get { return _deckEditController; } }
}
