/*
 * Invokes its serialized UnityEvent each time the component is enabled.
 */
using UnityEngine;
using UnityEngine.Events;

namespace PRIDEREN.View
{
	public class ExecuteOnEnable : MonoBehaviour
	{
		public UnityEvent m_pInvokeOnEnable;

		protected void OnEnable()
		{
			m_pInvokeOnEnable.Invoke();
		}
	}
}
