/*
 * Passes a game event, the reward tab to select and an all-tiers flag.
 */
using PRIDEREN.Model;
using PRIDEREN.Controller;

public class EventRewardsParameters
{
	public GameEvent GameEvent;
	public RewardTab SelectedTab;
	public bool ShowAllTier;
}
