using UnityEngine;

using PRIDEREN;
using PRIDEREN.Model;
using PRIDEREN.Actions;
using PRIDEREN.Abilities;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using Lorrorio.Core;
using PRIDEREN.Utilities;
using PRIDEREN.View;

namespace PRIDEREN.Effects
{
    /// <summary>
	/// Trigger a list of actions once a card is sacrifice
	/// </summary>
	public class AdditionalSacrificeCardActionTrigger : AdditionalTriggerBase
    {
    }
}
