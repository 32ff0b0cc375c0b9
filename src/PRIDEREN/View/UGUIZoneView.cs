/*
 * Holds a hand view reference and pins itself to the left or right edge; ShowHand activates the
 * hand, while the graveyard and library methods do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	public class UGUIZoneView : MenuViewBase
	{
		private UGUICardHandViewBase _handView;
        public UGUICardHandViewBase HandView { get { return _handView; } set { _handView = value; } }

		void Start ()
		{
		}

		/// <summary>
		/// right gives pivot x 1, otherwise 0; pivot y is 0.6 in both cases.
		/// </summary>
		public void AnchorToScreen(bool right)
		{
			(transform as RectTransform).pivot = new Vector2(right ? 1f : 0f, 0.6f);
			(transform as RectTransform).anchoredPosition = Vector2.zero;
		}

        public void ShowHand()
        {
            _handView.gameObject.SetActive(true);
        }

		public void ShowGraveyard()
		{
		}

		public void ShowLibrary()
		{
		}
	}
}
