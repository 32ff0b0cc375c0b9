/*
 * Toggles a shuffle mode on a debug UI. Each switch swaps which option groups are visible, makes
 * the background transparent or restores its color, and moves the debug panel 55 units up or back
 * down. Start must run before the first switch, because it caches the original color and the
 * panel's RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShuffleModeButton : MonoBehaviour
{
    [SerializeField]
    private GameObject _shuffleOptions;
    [SerializeField]
    private GameObject _loopPreventOptions;
    [SerializeField]
    private GameObject _battleLogOptions;
    [SerializeField]
    private Image _backgroundImage;
    [SerializeField]
    private GameObject _debugPanel;

    private RectTransform _debugPanelTransform;
	private Color _defaultBGColor;
	private Color _transparentColor;
    private bool isShuffleModeOn;

    private void Start()
    {
        isShuffleModeOn = false;

        _defaultBGColor = _backgroundImage.color;
        _transparentColor = new Color(0f, 0f, 0f, 0f);

        _debugPanelTransform = _debugPanel.GetComponent<RectTransform>();
    }

    public void SwitchShuffleMode()
    {
        if (isShuffleModeOn)
        {
            _backgroundImage.color = _defaultBGColor;
            // Moves are relative increments, so going up 55 on entry and down 55 on exit returns
            // the panel to where it started.
            _debugPanelTransform.localPosition += new Vector3(0, -55, 0);

            _shuffleOptions.SetActive(false);
            _loopPreventOptions.SetActive(true);
            _battleLogOptions.SetActive(true);
        }
        else
        {
            _backgroundImage.color = _transparentColor;
            _debugPanelTransform.localPosition += new Vector3(0, 55, 0);

            _shuffleOptions.SetActive(true);
            _loopPreventOptions.SetActive(false);
            _battleLogOptions.SetActive(false);
        }

        // The flag flips after the branch, so the branch acts on the old state.
        isShuffleModeOn = !isShuffleModeOn;
    }

}
