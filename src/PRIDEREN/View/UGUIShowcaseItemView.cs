/*
 * Base for showcase entries, exposing the serialized count label and icon that all the subclasses
 * shown here share.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace PRIDEREN.View
{
	public class UGUIShowcaseItemView : MonoBehaviour
	{
		[SerializeField]
		private TextMeshProUGUI _count;

	    [SerializeField]
		private RawImage _icon;

		public TextMeshProUGUI Count
		{
			get { return _count; }
		}

		public RawImage Icon
		{
			get { return _icon; }
		}
	}
}
