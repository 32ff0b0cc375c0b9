/*
 * Evergreen base class with an empty body; Aftermath derives from it and adds only its type.
 */
using PRIDEREN.Actions;
using PRIDEREN.Abilities;
using Lorrorio.Core;
using PRIDEREN.Data;
using PRIDEREN.Utilities;
using PRIDEREN.Model;
using UnityEngine;
using PRIDEREN.Controller;

namespace PRIDEREN.Effects
{
	public class DoubleSidedBase : EvergreenBase {}
}
