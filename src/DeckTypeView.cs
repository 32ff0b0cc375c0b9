using UnityEngine;

/// <summary>
/// The focus icons of a deck slot; an event deck shows its event icon instead, as it has no filters.
/// </summary>
public class DeckTypeView : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _icons;
    [SerializeField]
    private GameObject _eventIcon;

    public void SetIconsActive(bool active)
    {
        for (int i = 0; i < _icons.Length; i++)
        {
            _icons[i].SetActive(active);
        }
        _eventIcon.SetActive(false);
    }

    public void SetEvent()
    {
        SetIconsActive(false);
        _eventIcon.SetActive(true);
    }
}
