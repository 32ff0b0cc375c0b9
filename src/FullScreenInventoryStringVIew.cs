using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Visibility is driven only by activating the whole GameObject, so anything else on it is hidden
/// too.
/// </summary>
public class FullscreenInventoryStringView : MonoBehaviour {

    [SerializeField] private Text _text;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Accepts any string; the label keeps whatever was last set across Hide and Show.
    /// </summary>
    public void SetText(string text)
    {
        _text.text = text;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

}
