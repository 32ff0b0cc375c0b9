/*
 * Holds the widgets of an event rules popup, including five gem images and an inactive gem colour,
 * and refreshes only the duration label, every frame, from SelectedEvent.
 */
using PRIDEREN;
using PRIDEREN.Data;
using PRIDEREN.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RulesPopupView : MonoBehaviour
{

	[SerializeField] TextMeshProUGUI _rulesText = null;
	[SerializeField] TextMeshProUGUI _title = null;
	[SerializeField] TextMeshProUGUI _duration = null;
	[SerializeField] Image _typeIcon = null;
	[SerializeField] TextMeshProUGUI _typeSubtitle = null;

	[SerializeField] Image _whiteGem = null;
	[SerializeField] Image _blueGem = null;
	[SerializeField] Image _blackGem = null;
	[SerializeField] Image _redGem = null;
	[SerializeField] Image _greenGem = null;
	[SerializeField] Color _inactiveGemColor = Color.white;
	[SerializeField] Transform _additionalRulesRoot = null;


	/// <summary>
	/// Set by other code; while it is null, Update leaves the duration label untouched.
	/// </summary>
	public GameEvent SelectedEvent { get; set; }
	public Color InactiveGemColor { get { return _inactiveGemColor; } }
	public TextMeshProUGUI Title { get { return _title; } }
	public Image WhiteGem { get { return _whiteGem; } }
	public Image BlueGem { get { return _blueGem; } }
	public Image BlackGem { get { return _blackGem; } }
	public Image GreenGem { get { return _greenGem; } }
	public Image RedGem { get { return _redGem; } }
	public Image TypeIcon { get { return _typeIcon; } }
	public TextMeshProUGUI TypeSubtitle { get { return _typeSubtitle; } }
	public TextMeshProUGUI Duration { get { return _duration; } }

	public TextMeshProUGUI RulesText { get { return _rulesText; } }
	public Transform AdditionalRulesRoot { get { return _additionalRulesRoot; } }

	void Update()
	{
		if(SelectedEvent != null)
		{
			// The branches are checked in order and the first match wins. A finished event shows
			// an event-over title with its localized name. Otherwise, time-ended events, or
			// joinable events not yet started, get a live timer. Otherwise, health-ended events
			// show a fixed progression text. Any other case leaves the previous text in place.
			if (SelectedEvent.IsFinished())
			{
				Duration.text = string.Format(Lorrorio.Localization.Localization.GetString("Event_IsOver_Title"), Lorrorio.Localization.Localization.GetString(SelectedEvent.Name));
			}
			else if (SelectedEvent.DisplayData.EventEnd == EventEndType.Time || (SelectedEvent.IsJoinable() && !SelectedEvent.IsStarted()))
			{
				TimerUI.SetTimer(SelectedEvent, Duration, false);
			}
			else if (SelectedEvent.DisplayData.EventEnd == EventEndType.Health)
			{
				Duration.text = Lorrorio.Localization.Localization.GetString("Event_Rules_Over_ProgressionBar");
			
            }
		}
	}
}
