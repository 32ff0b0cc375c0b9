using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.View;
using UnityEngine;

/// <summary>
/// Made by TierUpContext for the tier-up screen: shows the tier that the match result set in
/// TierColor and TierIndex, and fills its gauge.
/// </summary>
public class TierUpController : MonoBehaviour
{
	public static ManaColor TierColor { get; set; }
	public static int TierIndex { get; set; }

	public UGUITierUpView TierUpView { get; set; }
	public TierUpEventDispatcher Dispatcher { get; set; }

	private void Start()
	{
		TierUpView.SetColor(TierColor);
		TierUpView.SetTierIndex(TierIndex);
		TierUpView.AnimateJauge();
	}
}
