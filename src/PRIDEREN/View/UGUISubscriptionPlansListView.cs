/*
 * Holds the root transform of a subscription plans list and removes its children, either all of
 * them or only those with a given component.
 */
using Lorrorio.Core.Extensions;
using Solmevio.Utils;
using UnityEngine;

namespace PRIDEREN.View
{
	public class UGUISubscriptionPlansListView : AutoReferenceMonoBehaviour
	{
		[SerializeField]
		private RectTransform m_tListRoot;

		public RectTransform ListRoot => m_tListRoot;

		#region Public
		public void Clean()
		{
			m_tListRoot.DestroyAllChildren();
		}

		public void Clean<T>() where T : Component
		{
			// Walks the children from last to first and destroys only those that carry a T
			// component.
			for (int i = m_tListRoot.childCount - 1; i >= 0; i--)
			{
				Transform child = m_tListRoot.GetChild(i);
				if (child.GetComponent<T>() != null)
				{
					Object.Destroy(child.gameObject);
				}
			}
		}

		#endregion
	}
}
