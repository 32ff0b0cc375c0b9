/*
 * Evergreen effect component that sets its type to Attacker when Unity wakes it.
 */
using PRIDEREN.Actions;
using PRIDEREN.Abilities;
using Lorrorio.Core;
using PRIDEREN.Data;

namespace PRIDEREN.Effects
{
	public class Attacker : EvergreenBase {
		private void Awake() {
			SetEvergreenType(EvergreenType.Attacker);
		}
		
	}
}
