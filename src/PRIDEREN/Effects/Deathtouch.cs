/*
 * Evergreen effect component that sets its type to Deathtouch in Awake.
 */
using Lorrorio.Core;
using PRIDEREN.Data;

namespace PRIDEREN.Effects
{
	public class Deathtouch : EvergreenBase {
		private void Awake() {
			SetEvergreenType(EvergreenType.Deathtouch);
		}
	}
}
