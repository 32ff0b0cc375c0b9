/*
 * Exposes the widgets of a competition bottom bar through read-only properties: a rank button,
 * rank and bracket texts, a background image, a canvas group and a layout element. ExpendedSize is
 * a float set in the Inspector. The class never applies it to the layout itself, so any code that
 * expands the bar reads it from here.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorrorio;

public class EventCompetitionBottomView : MonoBehaviour
{
    [SerializeField]
    private float _expendedSize;
    [SerializeField]
    private LayoutElement _layout;
    [SerializeField]
    private CanvasGroup _canvasGroup;
    [SerializeField]
    private Button _rankButton;
    [SerializeField]
    private Text _rankText;
    [SerializeField]
    private Text _bracketText;
    [SerializeField]
    private Image _background;

    public Text RankText
    {
        get { return _rankText; }
    }

    public Text BracketText
    {
        get { return _bracketText; }
    }

    public Button RankButton
    {
        get { return _rankButton; }
    }

    public Image Background
    {
        get { return _background; }
    }

    public CanvasGroup CanvasGroup
    {
        get { return _canvasGroup; }
    }

    public LayoutElement Layout
    {
        get { return _layout; }
    }

    public float ExpendedSize
    {
        get { return _expendedSize; }
    }
}
