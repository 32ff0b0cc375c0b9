using Lorrorio.Core.Extensions;
using PRIDEREN.Events;
using UnityEngine;

namespace PRIDEREN.View
{
	/// <summary>
	/// The list the promotions controller fills with its pack widgets, under ListRoot.
	/// </summary>
	public class UGUIPromotionsListView : MonoBehaviour
	{
		[SerializeField] private RectTransform _listRoot;

		public UpgradeVaultEventDispatcher EventDispatcher { get; set; }
		public RectTransform ListRoot { get { return _listRoot; } }

		public void Clean()
		{
			_listRoot.DestroyAllChildren();
		}

		/// <summary>
		/// Shows the list from its top.
		/// </summary>
		public void Setup()
		{
			gameObject.SetActive(true);
			_listRoot.anchoredPosition = Vector2.zero;
		}
	}
}
