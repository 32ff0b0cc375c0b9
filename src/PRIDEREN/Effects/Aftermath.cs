/*
 * Double-sided effect component that sets its evergreen type to Aftermath when Unity wakes it.
 */
using Lorrorio.Core;
using PRIDEREN.Data;

namespace PRIDEREN.Effects
{
	public class Aftermath : DoubleSidedBase {
		private void Awake() {
			SetEvergreenType(EvergreenType.Aftermath);
		}
	}
}
