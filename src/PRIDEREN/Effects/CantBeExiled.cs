/*
 * Evergreen effect component that sets its type to CantBeExiled in Awake.
 */
using Lorrorio.Core;
using PRIDEREN.Data;

namespace PRIDEREN.Effects
{
	public class CantBeExiled : EvergreenBase {
		private void Awake() {
			SetEvergreenType(EvergreenType.CantBeExiled);
		}
	}
}
