/*
 * Exposes the Inspector-assigned bracket label through a read-only property.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorrorio;
using TMPro;

public class EventBracketUpView : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _bracket;

    public TextMeshProUGUI Bracket
    {
        get { return _bracket; }
    }
}
