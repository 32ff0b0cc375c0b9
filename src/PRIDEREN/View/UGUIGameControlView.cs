/*
 * Forwards UI button clicks to an assigned game event dispatcher, either ending the turn or
 * quitting with true. Both calls do nothing until the dispatcher is set.
 */
using UnityEngine;
using PRIDEREN.Events;

namespace PRIDEREN.View
{
	public class UGUIGameControlView : MonoBehaviour
	{
		public IGameEventDispatcher dispatcher { get; set; }

		public void OnClickEndTurn() {
			if(dispatcher != null) {
				dispatcher.onEndTurn.Invoke();
			}
		}

		public void OnExitGame() {
			if(dispatcher != null && dispatcher.OnQuitGame != null) {
				dispatcher.OnQuitGame.Invoke(true);
			}
		}
	}
}
