using TMPro;
using UnityEngine;

/// <summary>
/// A mana colour's icon with the mastery points a card gives that colour.
/// </summary>
public class ManaIconAndPointsView : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _pointsText;

    public void SetPoints(int points)
    {
        _pointsText.text = points.ToString();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
