using UnityEngine;

/// <summary>
/// A leaderboard row of the leaderboard screen; the player's own row takes the player colour.
/// </summary>
public class LeaderboardEntryView : EventLeaderboardEntryView
{
    [SerializeField]
    private Color _playerColor = Color.yellow;

    public void SetPlayerColor()
    {
        PlayerName.color = _playerColor;
        Rank.color = _playerColor;
        Score.color = _playerColor;
    }
}
