/*
 * Adds a header background image to the shared event reward view.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorrorio;

public class EventCompetitionRewardView : EventRewardViewBase
{
	[SerializeField]
	private Image _headerBkgImage;

	public Image HeaderBkgImage
	{
		get { return _headerBkgImage; }
	}
}
