using Lorrorio.Unity.PresentationManager;
using UnityEngine.Events;

namespace PRIDEREN.Events
{
	/// <summary>
	/// Dispatcher for the login menu, keyed by LoginMenuEvents.
	/// </summary>
	public class LoginMenuEventDispatcher : EventDispatcher<LoginMenuEvents> { }
}
