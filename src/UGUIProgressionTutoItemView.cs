/*
 * Fills in one tutorial progression item: a plain or completed node, a number and a localized
 * objective, and a tween that plays when the item is selected.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Lorrorio.Tween;
using Lorrorio.Localization;

public class UGUIProgressionTutoItemView : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _objectiveText;
    [SerializeField]
    private Text _numberText;
    [SerializeField]
    private GameObject _node;
    [SerializeField]
    private GameObject _nodeCompleted;
    [SerializeField]
    [ShowName]
    private TweenGroup _tweenSelected;

    /// <summary>
    /// The nodes are switched only when both are assigned, and the texts are set only when all four
    /// values are present. A call with isSelected false leaves the selection tween as it is.
    /// </summary>
    public void SetNode(string objective, string number, bool isCompleted, bool isSelected)
    {
        if (isCompleted && _node != null && _nodeCompleted != null)
        {
            _node.SetActive(false);
            _nodeCompleted.SetActive(true);
        }
        else if (_node != null && _nodeCompleted != null)
        {
            _node.SetActive(true);
            _nodeCompleted.SetActive(false);
        }

        if (_numberText != null && !string.IsNullOrEmpty(number) && _objectiveText != null && !string.IsNullOrEmpty(objective))
        {
            _numberText.text = number;
            _objectiveText.text = Localization.GetString(objective);
        }

        if (isSelected && _tweenSelected != null)
        {
            _tweenSelected.PlayGroup();
        }
    }
}
