/*
 * Sets the story label to the localized text for a key. A null or empty key leaves the current
 * text as it is.
 */
using Lorrorio.Localization;

using TMPro;
using UnityEngine;

public class UGUIPlaneswalkerStoryView : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI _story;

    public void SetStory(string storyKey)
    {
        if (!string.IsNullOrEmpty(storyKey))
        {
            _story.text = Localization.GetString(storyKey);
        }
    }
}
