// Stand-in for Opencoding's in-game debug console (a developer overlay, not rebuilt): the component the
// game switches on and off; Instance is the one in the scene, if any.
using UnityEngine;

namespace Opencoding.Console
{
	public class DebugConsole : MonoBehaviour
	{
		public static DebugConsole Instance { get; private set; }

		private void Awake()
		{
			Instance = this;
		}

		private void OnDestroy()
		{
			if (Instance == this)
			{
				Instance = null;
			}
		}
	}
}
