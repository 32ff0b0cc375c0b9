/*
 * Shows the quick-battle leaderboard on Start. It finds the joined event for which IsQuickBattle
 * is true and passes it with LeaderboardData to the controller, so LeaderboardData must be
 * assigned before Start. With no joined events, or no quick-battle event among them, an error is
 * logged and nothing is shown.
 */
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Service;
using UnityEngine;

public class LeaderboardContext : PresentationStateContext 
{
    [SerializeField, PresentationStateContextField(0)] private GameObject _root;

    [SerializeField] private LeaderboardController _controller;

    public GameObject Root
    {
        get { return _root; }
    }

    public ServiceResponseLeaderboard LeaderboardData { get; set; }
    
    private void Start()
    {
        if (ApplicationContextProxy.UserProfile.JoinedEvents == null || ApplicationContextProxy.UserProfile.JoinedEvents.Count == 0)
        {
            Debug.LogError("No game event joined");
            return;
        }
        
        var gameEvent =
            ApplicationContextProxy.UserProfile.JoinedEvents.Find(ev => ev.IsQuickBattle());
        
        if (gameEvent == null)
        {
            Debug.LogError("Quick battle event not found");
            return;
        }

        _controller.ShowLeaderboard(LeaderboardData, gameEvent);
    }
}
