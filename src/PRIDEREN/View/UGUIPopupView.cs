/*
 * Popup message holder: SetText and SetSubText write straight into the assigned Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	public class UGUIPopupView : MonoBehaviour
	{
		public Text text;
		public Text subText;

		public void SetText(string text)
		{
			this.text.text = text;
		}
		public void SetSubText(string text)
		{
			subText.text = text;
		}
	}
}
