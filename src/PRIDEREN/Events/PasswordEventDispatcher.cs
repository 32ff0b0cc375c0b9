using Lorrorio.Unity.PresentationManager;

namespace PRIDEREN.Events
{
	/// <summary>
	/// Dispatcher for the password screen, keyed by PasswordEvent.
	/// </summary>
	public class PasswordEventDispatcher : EventDispatcher<PasswordEvent> { }
}
