/*
 * Holds references to the card finder's content root and empty-state object, plus a settable flag
 * for whether the view is active, which starts true.
 */
using UnityEngine;

/// <summary>
/// The View script for the CardFinder View.
/// </summary>
public class CardFinderView : MonoBehaviour
{
    public GameObject ContentRoot { get { return _contentRoot; } }

    public GameObject EmptyView { get { return _emptyView; } }

    public bool IsViewActive
    {
        get { return _isViewActive; }
        set { _isViewActive = value; }
    }

    [SerializeField]
    private GameObject _contentRoot;

    [SerializeField]
    private GameObject _emptyView;

    private bool _isViewActive = true;
}
