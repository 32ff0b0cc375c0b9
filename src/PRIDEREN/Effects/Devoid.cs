/*
 * Evergreen effect component that sets its type to Devoid in Awake.
 */
using Lorrorio.Core;
using PRIDEREN.Data;

namespace PRIDEREN.Effects
{
	public class Devoid : EvergreenBase {
		private void Awake() {
			SetEvergreenType(EvergreenType.Devoid);
		}
	}
}
