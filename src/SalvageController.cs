/*
 * Setup reads the cost for the chosen rarity from the salvage_base_cost configuration and rebinds
 * the craft button. A click runs Craft, which queues a booster purchase with the backend and polls
 * once per frame until it completes. On success, Craft opens the payload as a salvage booster
 * product. The _crafting flag makes clicks do nothing while a craft is in flight.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Localization;
using PRIDEREN;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Service;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The salvage screen: crafts a booster of the format and rarity the parameters name, at the cost
/// the salvage conversion data sets for that rarity, and opens it as a salvage booster.
/// </summary>
public class SalvageController : MonoBehaviour
{
	[SerializeField] private Canvas _canvas;
	[SerializeField] private TextMeshProUGUI _formatText;
	[SerializeField] private TextMeshProUGUI _rarityText;
	[SerializeField] private TextMeshProUGUI _costText;
	[SerializeField] private Button _craftButton;
	[SerializeField] private MainMenuEventDispatcher _mainMenuEventDispatcher;

	private SalvageStateParameters _parameters;
	private bool _crafting;

	public void Setup(SalvageStateParameters parameters)
	{
		// Null parameters fall back to a default instance, so later reads of Format and Rarity
		// never go through a null reference.
		_parameters = parameters ?? new SalvageStateParameters();
		var conversion = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>().GetConfiguration("salvage_base_cost").GetComponent<SalvageConversionData>();
		int cost;
		// A rarity missing from the table leaves cost at 0, so the label shows 0 instead of
		// failing.
		conversion.Values.TryGetValue(_parameters.Rarity, out cost);
		_formatText.text = _parameters.Format.ToString();
		_rarityText.text = _parameters.Rarity.ToString();
		_costText.text = cost.ToString();
		_craftButton.onClick.RemoveAllListeners();
		_craftButton.onClick.AddListener(() => { if (!_crafting) StartCoroutine(Craft()); });
	}

	/// <summary>
	/// Switches the canvas off while unfocused, without deactivating any objects.
	/// </summary>
	public void OnFocusChanged(bool focused)
	{
		_canvas.enabled = focused;
	}

	private IEnumerator Craft()
	{
		_crafting = true;
		var snapshot = new List<DeckInfo>();
		BoosterController.GrabDeckSnapShot(ref snapshot);
		// Copied to a local so the factory lambda and the booster use this craft's parameters,
		// even if Setup replaces _parameters while the request waits.
		SalvageStateParameters p = _parameters;
		IServiceRequestFactory factory = ServiceRequestFactory.CreateFactory(() => NetworkPurchaseService.PurchaseBooster(p.Format, p.Color, p.Rarity, !p.AllowDuplicates));
		BackendServiceRequestRepo repository = ApplicationContextProxy.BackendServiceRequestRepo;
		int requestId = repository.QueueBackendServiceRequest(Localization.GetString("General_Loading"), factory,
			new BackendServiceRequestSettings(true, false, -1, null, false, false) { AllowCancelOnError = true, ShowWaitingPopup = true });
		while (!repository.IsBackendServiceRequestCompleted(requestId))
			yield return null;

		if (repository.IsBackendServiceRequestSuccessful(requestId))
		{
			PurchaseResult result = repository.GetBackendServiceRequestPayload<PurchaseResult>(requestId);
			var salvage = new BoosterController.SalvageBooster { m_eFormatType = p.Format, m_eRarity = p.Rarity };
			yield return StartCoroutine(BoosterController.DoOpenBoxProduct(Constants.kSalvageCraftProductId, BoosterController.PayloadToList(result), _mainMenuEventDispatcher, snapshot, salvage));
		}
		// Also reached when the request fails, so a failed purchase leaves the button usable
		// again.
		_crafting = false;
	}
}
