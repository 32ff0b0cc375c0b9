/*
 * Showcase entry for a booster. It adds an info button, a percentage button, a title, a
 * description and a BoosterView to the count and icon inherited from UGUIShowcaseItemView. All
 * members only return the serialized references, so callers fill and link them.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace PRIDEREN.View
{
	public class UGUIShowcaseBoosterView : UGUIShowcaseItemView
	{
		[SerializeField]
		Button	m_buttonInfo;
        [SerializeField]
        Button m_buttonPercentage;

        [SerializeField]
		private TextMeshProUGUI _title;

	    [SerializeField]
		private TextMeshProUGUI _description;

        [SerializeField] 
        private BoosterView _boosterView;

        public Button GetButtonInfo()
		{
			return m_buttonInfo;
        }

        public Button GetButtonPercentage()
        {
            return m_buttonPercentage;
        }

        public TextMeshProUGUI Title
        {
			get { return _title; }
		}

		public TextMeshProUGUI Description
		{
			get { return _description; }
        }

        public BoosterView BoosterView
        {
            get { return _boosterView; }
		}
	}
}
