/*
 * Holds inspector references for an enrage display: a turn counter text, an activation text and
 * separate player and opponent indicator objects. Read-only properties expose them so other code
 * can set their content and visibility.
 */
using UnityEngine;
using Lorrorio.Tween;
using TMPro;

namespace PRIDEREN.View
{
public class UGUIEnrageView : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _enrageTurnCounter;
    [SerializeField] private TextMeshProUGUI _enrageActivated;
    [SerializeField] private GameObject _playerIndicator;
    [SerializeField] private GameObject _opponentIndicator;

    public TextMeshProUGUI EnrageTurnCounter
    {
        get { return _enrageTurnCounter; }
    }

    public TextMeshProUGUI EnrageActivated
    {
        get { return _enrageActivated; }
    }

    public GameObject PlayerIndicator
    {
        get { return _playerIndicator; }
    }

    public GameObject OpponentIndicator
    {
        get { return _opponentIndicator; }
    }
}
}
