/*
 * Shows a count in one text label with a trailing x, so 3 reads "3x".
 */
using UnityEngine;
using TMPro;

namespace PRIDEREN.View
{
    public class BoosterCountView : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _boosterAmount;

        public void SetCardCount(int count)
        {
            _boosterAmount.text = count + "x";
        }
    }
}
