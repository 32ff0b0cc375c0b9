using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// A short message shown over the screen for a given time, at the top, a little above the middle,
/// the middle or the bottom; a new message replaces the one shown.
/// </summary>
public class UIToast : MonoBehaviour
{
    public enum ToastPosition
    {
        Top,
        MiddleTop,
        Middle,
        Bottom
    }

    [SerializeField]
    private GameObject _panel;
    [SerializeField]
    private TextMeshProUGUI _text;
    [SerializeField]
    private RectTransform[] _anchors = new RectTransform[0];

    private Coroutine _hideRoutine;

    public void ShowToast(string text, float duration, ToastPosition position)
    {
        _text.text = text;
        int index = (int)position;
        if (index < _anchors.Length && _anchors[index] != null)
        {
            _panel.transform.SetParent(_anchors[index], false);
        }
        _panel.SetActive(true);

        if (_hideRoutine != null)
        {
            StopCoroutine(_hideRoutine);
        }
        _hideRoutine = StartCoroutine(HideAfter(duration));
    }

    private IEnumerator HideAfter(float duration)
    {
        yield return new WaitForSeconds(duration);
        _panel.SetActive(false);
        _hideRoutine = null;
    }
}
