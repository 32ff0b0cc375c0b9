namespace PRIDEREN.Controller
{
	/// <summary>
	/// Drives the user's side in a simulation run (Constants.kSimulation) as the AI drives its own:
	/// the AI input controller under the name GameContext gives it.
	/// </summary>
	public class AISimulationController : AIInputController
	{
	}
}
