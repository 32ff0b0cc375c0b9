/*
 * Fills the progress screen from a PlayerProgressParameters: the total experience goes into one
 * text field, and each card gets its own entry cloned from a template under a root transform. Each
 * entry shows the card's localized title, "+" and the experience earned, plus a localized mastered
 * label when the card was mastered. The close button is wired to dispatch Close before the null
 * check, so the screen can still be left when there is no data.
 */
using Lorrorio.Localization;
using PRIDEREN.Events;
using PRIDEREN.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.Controller
{
    /// <summary>
    /// The player progression screen: the card
    /// experience a match gave, in total and card by card; Close leaves the screen.
    /// </summary>
    public class PlayerProgressController : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _totalExp;
        [SerializeField] private Transform _cardsRoot;
        [SerializeField] private TextMeshProUGUI _cardEntryPrefab;
        [SerializeField] private Button _closeButton;
        [SerializeField] private PlayerProgressionStateEventDispatcher _eventDispatcher;

        public void ShowProgress(PlayerProgressParameters parameters)
        {
            // Clearing old listeners first means repeated calls leave exactly one Close handler on
            // the button.
            _closeButton.onClick.RemoveAllListeners();
            _closeButton.onClick.AddListener(() => _eventDispatcher.TriggerEvent(PlayerProgressionStateEvents.Close));
            if (parameters == null)
            {
                return;
            }
            _totalExp.text = parameters.m_iTotalExp.ToString();
            foreach (CardsExpData card in parameters.m_lCardsProgress)
            {
                TextMeshProUGUI entry = Instantiate(_cardEntryPrefab, _cardsRoot);
                // The template may be kept inactive in the scene, so each clone is switched on
                // explicitly.
                entry.gameObject.SetActive(true);
                // For example, a mastered card earning 40 shows "<title> +40 <mastered text>", and
                // an unmastered one shows just "<title> +40".
                entry.text = ApplicationContextProxy.UserProfile.Collection.GetCardByStaticId(card.m_sId).Data.GetTitleLocalized() + " +" + card.m_iExpEarned + (card.m_bMastered ? " " + Localization.GetString("General_Mastered") : string.Empty);
            }
        }
    }
}
