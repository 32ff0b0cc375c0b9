using PRIDEREN.Model;
using UnityEngine.Events;

namespace PRIDEREN.View
{
	/// <summary>
	/// Raised when a planeswalker's fullscreen view opens, with that planeswalker.
	/// </summary>
	public class OnShowFullscreenEvent : UnityEvent<Planeswalker>
	{
	}
}
