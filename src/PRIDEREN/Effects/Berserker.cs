/*
 * Evergreen effect component that sets its type to Berserker in Awake.
 */
using Lorrorio.Core;
using PRIDEREN.Data;

namespace PRIDEREN.Effects
{
	public class Berserker : EvergreenBase {
		private void Awake() {
			SetEvergreenType(EvergreenType.Berserker);
		}
	}
}
