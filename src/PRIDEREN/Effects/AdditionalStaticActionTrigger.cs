/*
 * Declares a subclass of AdditionalTriggerBase with an empty body, so it adds no members and acts
 * exactly as its base.
 */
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
    public class AdditionalStaticActionTrigger : AdditionalTriggerBase
    {
    }
}
