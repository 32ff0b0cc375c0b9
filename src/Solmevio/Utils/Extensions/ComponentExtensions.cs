using UnityEngine;

namespace Solmevio.Utils.Extensions
{
	/// <summary>
	/// Component helpers: whether the component's object carries a component of a type.
	/// </summary>
	public static class ComponentExtensions
	{
		public static bool HasComponent<T>(this Component component) where T : class
		{
			return component.GetComponent<T>() != null;
		}
	}
}
