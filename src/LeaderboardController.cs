/*
 * Builds a leaderboard screen from a service response and a game event. It instantiates one entry
 * row per record for the user's nearby ranks and for the top list, and places reward views for the
 * event's current rank and for rank 0. It then tints the listed images, selects the first tab and
 * starts the event timer, while the rules popup is toggled separately through its active state.
 */
using System.Collections.Generic;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardController : MonoBehaviour
{
    [SerializeField]
    private GameObject _leaderboardEntryPrefab;

    [SerializeField]
    private Transform _yourRankListRoot;

    [SerializeField]
    private Transform _topRankListRoot;

    [SerializeField]
    private GameObject _rulesPopup;

    [SerializeField]
    private GameObject _rewardPrefab;

    [SerializeField]
    private Transform _topRewardNode;

    [SerializeField]
    private Transform _currentRewardNode;

    [SerializeField]
    private EventTimer _timer;

    [SerializeField]
    private List<RawImage> _imageToColor;

    [SerializeField]
    private UGUITabView _tabView;

    public bool IsShowingRule()
    {
        return _rulesPopup.activeSelf;
    }

    public void ShowRules()
    {
        _rulesPopup.gameObject.SetActive(true);
    }

    public void HideRules()
    {
        _rulesPopup.gameObject.SetActive(false);
    }

    public void ShowLeaderboard(ServiceResponseLeaderboard data, GameEvent gameEvent)
    {
        // Rows for the user's own list go under the your-rank root; SetParent with false keeps the
        // prefab's local layout instead of preserving its world position.
        foreach (Leaderboard leaderboard in data.UserLeaderboard)
        {
            var leaderboardEntryPrefab = Instantiate(_leaderboardEntryPrefab);
            leaderboardEntryPrefab.transform.SetParent(_yourRankListRoot, false);

            var leaderboardEntryView = leaderboardEntryPrefab.GetComponent<LeaderboardEntryView>();
            leaderboardEntryView.PlayerName.text = leaderboard.Name;
            leaderboardEntryView.Rank.text = leaderboard.Rank.ToString();
            leaderboardEntryView.Score.text = leaderboard.Score.ToString();
            // A row is highlighted when its rank equals the response's UserPosition, so the same
            // check in the top list also marks the user if they rank there.
            if (leaderboard.Rank == data.UserPosition)
            {
                leaderboardEntryView.SetPlayerColor();
            }
        }
        foreach (Leaderboard leaderboard in data.Top10)
        {
            var leaderboardEntryPrefab = Instantiate(_leaderboardEntryPrefab);
            leaderboardEntryPrefab.transform.SetParent(_topRankListRoot, false);

            var leaderboardEntryView = leaderboardEntryPrefab.GetComponent<LeaderboardEntryView>();
            leaderboardEntryView.PlayerName.text = leaderboard.Name;
            leaderboardEntryView.Rank.text = leaderboard.Rank.ToString();
            leaderboardEntryView.Score.text = leaderboard.Score.ToString();
            if (leaderboard.Rank == data.UserPosition)
            {
                leaderboardEntryView.SetPlayerColor();
            }
        }

        // The current reward is looked up by the event's own Rank, not by anything in the response
        // data.
        LeaderboardReward currentRankingReward = gameEvent.GetRewardAtRank(gameEvent.Rank);
        var leaderboardRewardPrefab = Instantiate(_rewardPrefab);
        leaderboardRewardPrefab.transform.SetParent(_currentRewardNode, false);
        // With a score of zero or less the reward view is still created but SetReward is not
        // called, so it keeps the prefab's default content.
        if (gameEvent.Score > 0)
        {
            leaderboardRewardPrefab.GetComponent<LeaderboardRewardView>().SetReward(currentRankingReward);
        }

        LeaderboardReward topRankingReward = gameEvent.GetRewardAtRank(0);
        leaderboardRewardPrefab = Instantiate(_rewardPrefab);
        leaderboardRewardPrefab.transform.SetParent(_topRewardNode, false);
        leaderboardRewardPrefab.GetComponent<LeaderboardRewardView>().SetReward(topRankingReward);

        // Every image in the list gets the same colour, converted from the event's leaderboard
        // data.
        Color color = gameEvent.LeaderboardData.Color.ToColor();
        foreach(RawImage image in _imageToColor)
        {
            image.color = color;
        }
        _tabView.SetSelectedTab(0, true);
        _timer.StartTimer(gameEvent);
    }
}
