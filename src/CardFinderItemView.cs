/*
 * Exposes a card finder entry's inspector-assigned widgets through read-only properties and keeps
 * its icon tween groups looping. Awake starts every group and registers RestartAnimations on each
 * group's completion, which replays any group no longer playing.
 */
using UnityEngine;
using UnityEngine.UI;
using PRIDEREN;

/// <summary>
/// A utility class used to wrap all the components on the Booster UI element
/// </summary>
public class CardFinderItemView : MonoBehaviour
{
    public TMPro.TextMeshProUGUI Title { get { return _title; } }

    public GameObject ExclusiveTag { get { return _exclusiveTag; } }
    public Image Icon { get { return _icon; } }

    public RawImage BoosterBackground { get { return _boosterBackground; } }
    public RawImage BoosterIconTop { get { return _boosterIconTop; } }

    public RawImage BoosterIconMiddle { get { return _boosterIconMiddle; } }

    public Button GoButton { get { return _goButton; } }

    [SerializeField]
    private TMPro.TextMeshProUGUI _title;

    [SerializeField]
    private GameObject _exclusiveTag;

    [SerializeField]
    private Image _icon;

    [SerializeField]
    private RawImage _boosterBackground;

    [SerializeField]
    private RawImage _boosterIconTop;

    [SerializeField]
    private RawImage _boosterIconMiddle;

    [SerializeField]
    private Button _goButton;

    [SerializeField]
    private Lorrorio.Tween.TweenGroup[] _iconAnims;

    public void Awake()
    {
        for (int i = 0; i < _iconAnims.Length; i++)
        {
            _iconAnims[i].OnTweenComplete.AddListener(RestartAnimations);

            _iconAnims[i].PlayGroup();
        }
    }

    /// <summary>
    /// Runs whenever any group completes. Groups still playing are skipped, so only finished groups
    /// restart and none is cut off mid-play.
    /// </summary>
    public void RestartAnimations()
    {
        for (int i = 0; i < _iconAnims.Length; i++)
        {
            if (!_iconAnims[i].IsPlaying)
            {
                _iconAnims[i].PlayGroup();
            }
        }
    }
}
