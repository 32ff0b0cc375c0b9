/*
 * Exposes, read-only, the popup's title and timer labels, a prefab for tier entries and a root
 * transform, all assigned in the editor.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AllTierPopupView : MonoBehaviour
{
    [SerializeField]
    private GameObject _tierElementPrefab;
    [SerializeField]
    private TextMeshProUGUI _title;
    [SerializeField]
    private TextMeshProUGUI _timer;
    [SerializeField]
    private Transform _root;

    public TextMeshProUGUI Title
    {
        get
        {
            return _title;
        }
    }

    public TextMeshProUGUI Timer
    {
        get
        {
            return _timer;
        }
    }

    /// <summary>
    /// This class only stores the prefab. Nothing here instantiates it or places anything under
    /// Root; other code must do that.
    /// </summary>
    public GameObject TierElementPrefab
    {
        get
        {
            return _tierElementPrefab;
        }
    }

    public Transform Root
    {
        get
        {
            return _root;
        }
    }
}
