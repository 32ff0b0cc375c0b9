using Lorrorio.Unity.PresentationManager;

namespace PRIDEREN.Events
{
	/// <summary>
	/// Concrete dispatcher type closing EventDispatcher over UserProfileEvents.
	/// </summary>
	public class UserProfileEventDispatcher : EventDispatcher<UserProfileEvents> { }
}
