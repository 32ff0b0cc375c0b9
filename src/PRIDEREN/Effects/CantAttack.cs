/*
 * Evergreen effect component that sets its type to CantAttack in Awake.
 */
using Lorrorio.Core;
using PRIDEREN.Data;

namespace PRIDEREN.Effects
{
	public class CantAttack : EvergreenBase {
		private void Awake() {
			SetEvergreenType(EvergreenType.CantAttack);
		}
	}
}
