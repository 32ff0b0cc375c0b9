/*
 * Finds services as components on its own GameObject and logs an error when the requested one is
 * absent.
 */
using UnityEngine;

namespace PRIDEREN.Service
{
	public class ServiceLocator : MonoBehaviour
	{
		public ServiceLocator()
		{
		}

		public T Get<T>() where T : IService
		{
			var service = GetComponent<T>();

			if (service == null)
				Debug.LogError(string.Format("[SerivceLocator] Failed to locate service '{0}'", typeof(T)));

			return service;
		}
	}
}
