/*
 * Draws one chapter node: a radial fill with a count of points left, and a selector rotated to the
 * chapter's current index. Other code assigns Chapter and uses the exposed timer, labels and
 * background, then calls RefreshPoints to redraw from that chapter and a given event. Chapter must
 * be set before RefreshPoints runs, because the method reads it without a null check.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EventChapterNodeView : MonoBehaviour
{
    [SerializeField]
    private RawImage _background;
    [SerializeField]
    private GameObject _selector;
    [SerializeField]
    private TextMeshProUGUI _pointLeft;
    [SerializeField]
    private Image _fightLeftRadial;
    [SerializeField]
    private List<TextMeshProUGUI> _encounterLabels;

    [SerializeField]
    private TextMeshProUGUI _timer;
    [SerializeField]
    private GameObject _timerParent;

    public GameObject TimerParent
    {
        get { return _timerParent; }
    }

    public TextMeshProUGUI Timer
    {
        get { return _timer; }
    }

    public List<TextMeshProUGUI> EncounterLabels
    {
        get { return _encounterLabels; }
    }

    public PRIDEREN.Model.Chapter Chapter { get; set; }

    public GameObject Selector
    {
        get { return _selector; }
    }

    public RawImage Background
    {
        get { return _background; }
    }

    public void RefreshPoints(PRIDEREN.Model.GameEvent gameEvent)
    {
        // The live fight count shows only when the event has started and the user's joined events
        // contain it; in every other case the chapter's starting points show.
        if (gameEvent.IsStarted() && ApplicationContextProxy.UserProfile.JoinedEvents.Contains(gameEvent))
        {
            // The float casts stop integer division: 3 fights left of 6 gives a fill of 0.5 rather
            // than 0.
            _fightLeftRadial.fillAmount = (float)Chapter.FightLeft/(float)Chapter.PointMax;
            _pointLeft.text = Chapter.FightLeft.ToString();
        }
        else
        {
            _fightLeftRadial.fillAmount = (float)Chapter.StartingPoint/(float)Chapter.PointMax;
            _pointLeft.text = Chapter.StartingPoint.ToString();
        }
        // Each index step turns the selector 120 degrees clockwise about z, so index 2 gives -240
        // degrees.
        float rotation = Chapter.CurrentIndex*-120;
        _selector.transform.localEulerAngles = new Vector3(0, 0, rotation);
    }
}
