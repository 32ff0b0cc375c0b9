/*
 * Shows one row of a card drop table: a zero-padded index, the card id as its name, and the weight
 * as a percentage, with the background color marking selection.
 */
using PRIDEREN.Controller;
using PRIDEREN.Data;
using UnityEngine;
using UnityEngine.UI;
namespace PRIDEREN.View
{
    public class UGUICardProbabilityView : MonoBehaviour
    {
        [SerializeField]
        private Image _bg;
        [SerializeField]
        private Text _index;
        [SerializeField]
        private Text _cardName;
        [SerializeField]
        private Text _probability;
        [SerializeField]
        private Color _selectedColor;
        [SerializeField]
        private Color _unselectedColor;

        private string _cardId;

        public string CardId { get { return _cardId; } set { _cardId = value; } }

        public void SetData(int index, CardWeightData data)
        {
            _cardId = data.CardId;
            // "00#" pads to three digits, so 7 shows as "007".
            _index.text = index.ToString("00#");
            _cardName.text = _cardId;
            double weight = data.Weight;
            // The percent format multiplies by 100: a weight of 0.125 shows as "12.50%".
            _probability.text = weight.ToString("0.00%");
            SetSelected(false);
        }

        public void SetSelected(bool selected)
        {
            _bg.color = selected ? _selectedColor : _unselectedColor;
        }
    }
}
