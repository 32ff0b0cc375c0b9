/*
 * Tints a deck's background image with the given color.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public class UGUIDeckColorView : MonoBehaviour 
    {
        [SerializeField] private Image _bg;

        public void SetDeckColor(Color color)
        {
            _bg.color = color;
        }
    }
}
