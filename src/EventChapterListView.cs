/*
 * Holds the widgets of a chapter list entry: a plain join button, a join-with-cost button with its
 * amount text and currency image, a joined button, an unaccessible button and a background image.
 * Each is assigned in the Inspector and exposed through a read-only getter. The class sets nothing
 * on these widgets itself; other code fills them in and chooses which buttons to show.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventChapterListView : MonoBehaviour
{
    [SerializeField]
    private Button _joinButton;
    [SerializeField]
    private Button _joinCostButton;
    [SerializeField]
    private Text _joinCostAmount;
    [SerializeField]
    private Image _joinCostCurrency;
    [SerializeField]
    private Button _joinedButton;
    [SerializeField]
    private Button _unaccessibleButton;
    [SerializeField]
    private RawImage _background;
    


    public RawImage Background
    {
        get { return _background; }
    }

    public Button JoinButton
    {
        get { return _joinButton; }
    }

    public Button JoinCostButton
    {
        get { return _joinCostButton; }
    }

    public Text JoinCostAmount
    {
        get { return _joinCostAmount; }
    }

    public Image JoinCostCurrency
    {
        get { return _joinCostCurrency; }
    }

    public Button JoinedButton
    {
        get { return _joinedButton; }
    }

    public Button UnaccessibleButton
    {
        get { return _unaccessibleButton; }
    }
}
