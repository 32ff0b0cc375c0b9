using TMPro;
using UnityEngine;

/// <summary>
/// An event's record: wins, losses and the current win streak.
/// </summary>
public class EventStatsView : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _wins;
    [SerializeField]
    private TextMeshProUGUI _losses;
    [SerializeField]
    private TextMeshProUGUI _winStreak;

    public void SetWinLoss(int wins, int losses)
    {
        _wins.text = wins.ToString();
        _losses.text = losses.ToString();
    }

    public void SetWinStreak(int winStreak)
    {
        _winStreak.text = winStreak.ToString();
    }
}
