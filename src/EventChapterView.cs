/*
 * Exposes the Inspector-assigned parts of a chapter screen through read-only properties. These are
 * a scroll-or-drag switch, the transform that encounters are placed under, and the title label
 * with its root object.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorrorio;
using TMPro;

public class EventChapterView : MonoBehaviour
{
    [SerializeField]
    private ScrollOrDragSwitch _scrollDragSwitch;
    [SerializeField]
    private Transform _encounterRoot;
    [SerializeField]
    private TextMeshProUGUI _title;
    [SerializeField]
    private GameObject _titleRoot;

    public GameObject TitleRoot
    {
        get { return _titleRoot; }
    }

    public TextMeshProUGUI Title
    {
        get { return _title; }
    }

    public Transform EncounterRoot
    {
        get { return _encounterRoot; }
    }

    public ScrollOrDragSwitch ScrollDragSwitch
    {
        get { return _scrollDragSwitch; }
    }
}
