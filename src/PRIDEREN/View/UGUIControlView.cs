using System.Collections;
using UnityEngine;

namespace PRIDEREN.View
{
	/// <summary>
	/// Marks a battle control (creature, planeswalker, ...) that target selection sends behind its
	/// dark overlay and brings back to the front.
	/// </summary>
	public class UGUIControlView : MonoBehaviour
	{
		[SerializeField] private GameObject _backOverlay;

		public IEnumerator DoSendToBack()
		{
			_backOverlay.SetActive(true);
			yield break;
		}

		public IEnumerator DoBringToFront()
		{
			_backOverlay.SetActive(false);
			yield break;
		}
	}
}
