/*
 * A two-button period toggle for today or month; each click handler repaints both buttons, so the
 * pressed one takes the active color and the other the inactive one.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventPeriodBarView : MonoBehaviour
{
	[SerializeField]
	private Button _today;

	[SerializeField]
	private Button _month;

	[SerializeField]
	private Color _activeColor;

	[SerializeField]
	private Color _inactiveColor;

	public Button Today => _today;

	public Button Month => _month;

	public void OnClickToday()
	{
		_today.image.color = _activeColor;
		_month.image.color = _inactiveColor;
	}

	public void OnClickMonth()
	{
		_today.image.color = _inactiveColor;
		_month.image.color = _activeColor;
	}
}
