/*
 * Evergreen effect component that sets its type to CantEnterBattlefield in Awake and adds no other
 * behaviour.
 */
using PRIDEREN.Actions;
using PRIDEREN.Abilities;
using Lorrorio.Core;
using PRIDEREN.Data;
using PRIDEREN.Utilities;
using PRIDEREN.Model;
using PRIDEREN.Controller;

namespace PRIDEREN.Effects
{
	public class CantEnterBattlefieldEffect : EvergreenBase {
		private void Awake() {
			SetEvergreenType(EvergreenType.CantEnterBattlefield);
		}
	}
}
