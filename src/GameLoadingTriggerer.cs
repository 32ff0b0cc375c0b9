using UnityEngine;
using Solmevio.Trigger;
using PRIDEREN.Context;

/// <summary>
/// Sends GAME trigger events when this GameObject's lifecycle status changes.
/// </summary>
public class GameLoadingTriggerer : MonoBehaviour
{
	/// <summary>
	/// String info that accompanies the Trigger Event, to specify the context of the loading.
	/// </summary>
	public string m_sTriggerContext;

	#region MONOBEHAVIOURS

	/// <summary>
	/// Invoked when this instance is disabled.
	/// </summary>
	protected void OnDisable()
	{
		// Huh?! We just disabled?! Let's trigger!
		RenrenorTriggerManager.TriggerEvent(GAME_TRIGGER_EVENTS.OnLoadingFinish, m_sTriggerContext);
	}

	/// <summary>
	/// Invoked when the instance of this component is enabled.
	/// </summary>
	protected void OnEnable()
	{
		// Huh?! We just enabled?! Let's trigger!
		RenrenorTriggerManager.TriggerEvent(GAME_TRIGGER_EVENTS.OnLoadingStart, m_sTriggerContext);
	}

	#endregion
}
