/*
 * Shows a potion purchase popup. It relays its close button as ClosePopupEvent, formats a
 * countdown to the next potion, and creates product rows under a container. The rows are kept in
 * creation order so callers can fetch each one by index.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Lorrorio.Localization;
using PRIDEREN;

namespace PRIDEREN.View
{
	public class ClosePopupEvent : UnityEvent {}

	public class PotionPopupView : MonoBehaviour
	{
		[SerializeField]
		private GameObject _potionProductPrefab;
		[SerializeField]
		private GameObject _potionProductContainer;
		[SerializeField]
		private Text _timerText;
		[SerializeField]
		private Button _closeButton;
		private ClosePopupEvent _closePopupEvent = new ClosePopupEvent();
		private List<PotionProductView> _potionProductViews = new List<PotionProductView>();

		public ClosePopupEvent ClosePopupEvent { get { return _closePopupEvent; } }

		private void Awake()
		{
			// The button is optional. The same null check in OnDestroy keeps adding and removing
			// the listener paired.
			if (null != _closeButton)
			{
				_closeButton.onClick.AddListener(OnCloseClicked);
			}
		}

		private void OnDestroy()
		{
			if (null != _closeButton)
			{
				_closeButton.onClick.RemoveListener(OnCloseClicked);
			}
		}

		private void OnCloseClicked()
		{
			_closePopupEvent.Invoke();
		}

		public void SetMillisecondsUntilNextPotion(long milliseconds)
		{
			if (null != _timerText)
			{
				// Milliseconds become ticks and then a DateTime, whose minutes and seconds are
				// printed: 125000 ms gives "02:05". Hours are not shown, and a negative value
				// makes the DateTime constructor throw.
				_timerText.text = string.Format(Localization.GetString("Energy_NextPotionIn"), new DateTime(milliseconds * TimeSpan.TicksPerMillisecond).ToString("mm:ss"));
			}
		}

		public PotionProductView CreatePotionProductView()
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(_potionProductPrefab) as GameObject;
			// SetParent keeps the world position by default, so local position and scale are reset
			// to put the row at the container's origin at unit scale.
			gameObject.transform.SetParent(_potionProductContainer.transform);
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
			PotionProductView potionProductView = gameObject.GetComponent<PotionProductView>();
			_potionProductViews.Add(potionProductView);
			return potionProductView;
		}

		public PotionProductView GetPotionProductView(int index)
		{
			// Out-of-range indices return null instead of throwing.
			if (index < 0 || index >= _potionProductViews.Count)
			{
				return null;
			}

			return _potionProductViews[index];
		}
	}
}
