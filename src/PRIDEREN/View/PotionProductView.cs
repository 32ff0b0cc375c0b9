/*
 * Represents one potion offer row. Setters write its cost and quantity labels and remember a
 * product id. A click on its purchase button raises PurchasePotionProductEvent carrying that id,
 * for a listener to act on.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public class PurchasePotionProductEvent : UnityEvent<string> { }

    public class PotionProductView : MonoBehaviour
    {
        [SerializeField]
        private Button _purchaseButton;
        [SerializeField]
        private Text _hardCurrencyCostText;
        [SerializeField]
        private Text _quantityText;
        private string _productId;
        private int _hardCurrencyCost;
        private PurchasePotionProductEvent _purchasePotionProductEvent = new PurchasePotionProductEvent();

        public PurchasePotionProductEvent PurchasePotionProductEvent { get { return _purchasePotionProductEvent; } }

        private void Awake()
        {
            if (null != _purchaseButton)
            {
                // The listener is added here and removed in OnDestroy, and both steps skip a
                // missing button.
                _purchaseButton.onClick.AddListener(OnPurchaseClicked);
            }
        }

        private void OnDestroy()
        {
            if (null != _purchaseButton)
            {
                _purchaseButton.onClick.RemoveListener(OnPurchaseClicked);
            }
        }

        private void OnPurchaseClicked()
        {
            // Sends whatever SetProductId stored last, which is null before any call.
            _purchasePotionProductEvent.Invoke(_productId);
        }

        public void SetProductId(string productId)
        {
            _productId = productId;
        }

        public void SetHardCurrencyCost(int hardCurrencyCost)
        {
            _hardCurrencyCostText.text = hardCurrencyCost.ToString();
        }

        public void SetQuantity(int quantity)
        {
            // A quantity of 3 reads "x3".
            _quantityText.text = string.Format("x{0}", quantity);
        }
    }
}
