/*
 * Transform-based evergreen effect that sets its type to DoubleFace in Awake; everything else
 * comes from EvergreenTransform.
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
	public class DoubleFace : EvergreenTransform {
		private void Awake() {
			SetEvergreenType(EvergreenType.DoubleFace);
		}
	}
}
