/*
 * Evergreen effect component that sets its type to Ascend in Awake and adds no other fields or
 * behaviour.
 */
using PRIDEREN.Actions;
using PRIDEREN.Abilities;
using Lorrorio.Core;
using PRIDEREN.Data;
using PRIDEREN.Utilities;
using PRIDEREN.Model;
using PRIDEREN.View;
using PRIDEREN.Events;
using UnityEngine;
using PRIDEREN.Controller;

namespace PRIDEREN.Effects
{
	public class AscendEvergreen : EvergreenBase {
		private void Awake() {
			SetEvergreenType(EvergreenType.Ascend);
		}
	}
}
