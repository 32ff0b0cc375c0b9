/*
 * Carries a Canceled flag for an action, starting false.
 */
using PRIDEREN.Abilities;
using PRIDEREN.Conditions;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.Actions
{
	public class ActionContext
	{
		public bool Canceled = false;
	}
}
