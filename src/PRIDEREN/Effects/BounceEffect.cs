using PRIDEREN.Actions;
using PRIDEREN.Abilities;
using Lorrorio.Core;
using PRIDEREN.Data;
using PRIDEREN.Utilities;
using PRIDEREN.Model;
using PRIDEREN.Controller;

namespace PRIDEREN.Effects
{
	/// <summary>
	/// Flags a card with the Bounce evergreen type on Awake.
	/// </summary>
	public class BounceEffect : EvergreenBase {
		private void Awake() {
			SetEvergreenType(EvergreenType.Bounce);
		}
	}
}
