using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	/// <summary>
	/// The colour mastery info popup; its close button raises ClosePopupEvent.
	/// </summary>
	public class ColorMasteryInfoPopupView : MonoBehaviour
	{
		[SerializeField] private Button _closeButton;

		private readonly UnityEvent _closePopupEvent = new UnityEvent();

		public UnityEvent ClosePopupEvent { get { return _closePopupEvent; } }

		private void Awake()
		{
			_closeButton.onClick.AddListener(_closePopupEvent.Invoke);
		}
	}
}
