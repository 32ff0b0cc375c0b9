/*
 * Adds a points label and a completed overlay to the shared reward widgets of EventRewardViewBase,
 * and exposes both read-only for other code to fill.
 */
using TMPro;
using UnityEngine;

public class EventProgressionRewardView : EventRewardViewBase
{
    [SerializeField] TextMeshProUGUI _points = null;
    [SerializeField] GameObject _completedOverlay = null;
    public TextMeshProUGUI Points { get { return _points; } }
	public GameObject CompletedOverlay { get { return _completedOverlay; } }
}
