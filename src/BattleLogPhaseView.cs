/*
 * Header of one phase group in the battle log: the turn view spawns it, calls SetPhaseType to set
 * its title, and places entry views under ContentRoot.
 */
using Lorrorio.Localization;
using PRIDEREN.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleLogPhaseView : MonoBehaviour
{
    [SerializeField]
    private Transform _contentRoot;
    [SerializeField]
    private TextMeshProUGUI _title;
    [SerializeField]
    private string _beginPhaseTitle;
    [SerializeField]
    private string _endPhaseTitle;

    public Transform ContentRoot
    {
        get
        {
            return _contentRoot;
        }
    }

    /// <summary>
    /// Only Beginning and Ending get a title, looked up from the serialized localization keys; any
    /// other phase sets the title to empty.
    /// </summary>
    public void SetPhaseType(Phase phase)
    {
        switch (phase)
        {
            case Phase.Beginning:
                _title.text = Localization.GetString(_beginPhaseTitle);
                break;
            case Phase.Ending:
                _title.text = Localization.GetString(_endPhaseTitle);
                break;
            default:
                _title.text = string.Empty;
                break;
        }
    }
}
