/*
 * Shows or hides a promotion banner's root and sets its text; the text can be set while the banner
 * is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public class UGUICurrencyPromotionView : MonoBehaviour
    {
        [SerializeField]
        private GameObject _root;
        [SerializeField]
        private Text _textPromotion;

        public void SetVisible(bool visible)
        {
            _root.SetActive(visible);
        }

        public void SetPromotionText(string promotionText)
        {
            _textPromotion.text = promotionText;
        }
    }
}
