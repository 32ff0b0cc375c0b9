using UnityEngine;

namespace PRIDEREN.Controller
{
	/// <summary>
	/// Yielded after ShowPlayerProgression is raised: waits until the player progression screen has
	/// been shown and closed again.
	/// </summary>
	public class WaitForPlayerProgress : CustomYieldInstruction
	{
		private const string StateName = "PlayerProgressionState";
		private bool _shown;

		public override bool keepWaiting
		{
			get
			{
				bool showing = ApplicationContextProxy.PresentationHostComponent.Presentation.GetCurrentStateName() == StateName;
				if (showing)
					_shown = true;
				return !_shown || showing;
			}
		}
	}
}
