using Lorrorio.Localization;
using PRIDEREN;
using PRIDEREN.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The reward of a band of ranks: its title, description, the ranks it covers and its background art;
/// no reward hides the row.
/// </summary>
public class LeaderboardRewardView : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _title;
    [SerializeField]
    private TextMeshProUGUI _description;
    [SerializeField]
    private TextMeshProUGUI _ranks;
    [SerializeField]
    private RawImage _background;

    public void SetReward(LeaderboardReward reward)
    {
        if (reward == null)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);
        _title.text = Localization.GetString(reward.Title);
        _description.text = Localization.GetString(reward.Description);
        // Max is exclusive: a band of one rank has Max = Min + 1.
        int last = reward.Max - 1;
        _ranks.text = last <= reward.Min ? reward.Min.ToString() : reward.Min + "-" + last;
        if (!string.IsNullOrEmpty(reward.Background))
        {
            ArtManager.RequestRawImageSprite(reward.Background, _background, Constants.kBackgroundSubPath + reward.Background);
        }
    }
}
