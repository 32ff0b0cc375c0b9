/*
 * Evergreen effect component that sets its type to DoubleStrike in Awake.
 */
using Lorrorio.Core;
using PRIDEREN.Data;

namespace PRIDEREN.Effects
{
	public class DoubleStrike : EvergreenBase {
		private void Awake() {
			SetEvergreenType(EvergreenType.DoubleStrike);
		}
	}
}
