/*
 * Evergreen effect component that sets its type to Delirium in Awake and adds nothing else.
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
	public class Delirium : EvergreenBase {
		private void Awake() {
			SetEvergreenType(EvergreenType.Delirium);
		}
	}
}
