/*
 * Settings panel that binds three grouped toggles to the stored card visual aid choice. On enable
 * it registers the toggles, fetches the settings service and turns on the toggle matching the
 * stored value, using Auto for any other value. It then shows that toggle's description and only
 * afterwards adds listeners, so the initial selection neither saves nor tracks. Each activation
 * saves the choice as changed, writes PlayerPrefs to disk, updates the description and reports the
 * mode to Mixpanel. On disable the listeners are removed before the toggles are cleared and
 * unregistered.
 */
namespace PRIDEREN.Settings
{
	using PRIDEREN.Service;
	using UnityEngine;
	using UnityEngine.UI;
	using Lorrorio.Localization;
	using Lorrorio.Core;

	public class UGUICardVisualAidSettings : MonoBehaviour
	{
		[SerializeField]
		private ToggleGroup m_pToggleGroup;

		[SerializeField]
		private Text m_pCardVisualAidDescription;

		[Header("Toggles")]
		[SerializeField]
		private Toggle m_pToggleAuto;
		[SerializeField]
		private Toggle m_pToggleStepByStep;
		[SerializeField]
		private Toggle m_pToggleOff;


		private CardVisualAidSettings m_pCardVisualAidSettings;

		protected virtual void OnEnable()
		{
			// The group never lets all three toggles be off.
			m_pToggleGroup.allowSwitchOff = false;
			m_pToggleGroup.RegisterToggle(m_pToggleAuto);
			m_pToggleGroup.RegisterToggle(m_pToggleStepByStep);
			m_pToggleGroup.RegisterToggle(m_pToggleOff);

			if(m_pCardVisualAidSettings == null)
			{
				m_pCardVisualAidSettings = ApplicationContextProxy.ServiceLocator.Get<CardVisualAidSettings>();
			}

			CardVisualAidType eType = m_pCardVisualAidSettings.GetCardVisualAidType();

			LocalizedText pLocalizedText = null;
			switch(eType)
			{
			case CardVisualAidType.StepByStep:
				m_pToggleStepByStep.isOn = true;

				m_pToggleGroup.NotifyToggleOn(m_pToggleStepByStep);

				pLocalizedText = m_pToggleStepByStep.GetComponentInChildren<LocalizedText>();
				break;

			case CardVisualAidType.Off:
				m_pToggleOff.isOn = true;

				m_pToggleGroup.NotifyToggleOn(m_pToggleOff);

				pLocalizedText = m_pToggleOff.GetComponentInChildren<LocalizedText>();
				break;

			// Covers Auto and any value not handled above.
			default:
				m_pToggleAuto.isOn = true;

				m_pToggleGroup.NotifyToggleOn(m_pToggleAuto);
				
				pLocalizedText = m_pToggleAuto.GetComponentInChildren<LocalizedText>();
				break;
			}

			UpdateDescription(pLocalizedText);

			// Listeners are added after the initial isOn change, so that change does not save the
			// choice or send analytics.
			m_pToggleAuto.onValueChanged.AddListener(OnAutoActivated);
			m_pToggleStepByStep.onValueChanged.AddListener(OnStepByStepActivated);
			m_pToggleOff.onValueChanged.AddListener(OnOffActivated);
		}

		protected virtual void OnDisable()
		{
			m_pToggleAuto.onValueChanged.RemoveListener(OnAutoActivated);
			m_pToggleStepByStep.onValueChanged.RemoveListener(OnStepByStepActivated);
			m_pToggleOff.onValueChanged.RemoveListener(OnOffActivated);

			// This runs after the listeners are removed, so clearing the toggles triggers no save.
			m_pToggleGroup.SetAllTogglesOff();
			m_pToggleGroup.UnregisterToggle(m_pToggleAuto);
			m_pToggleGroup.UnregisterToggle(m_pToggleStepByStep);
			m_pToggleGroup.UnregisterToggle(m_pToggleOff);

			// The service is fetched again on the next enable.
			m_pCardVisualAidSettings = null;
		}

		private void OnAutoActivated(bool bActivated)
		{
			// The toggle being switched off also fires with false; only the newly selected toggle
			// acts.
			if(bActivated)
			{
				m_pCardVisualAidSettings.SaveCardVisualAidType(CardVisualAidType.Auto);
				PlayerPrefs.Save();

				LocalizedText pLocalizedText = m_pToggleAuto.GetComponentInChildren<LocalizedText>();
				UpdateDescription(pLocalizedText);

				SingletonBehaviour<MixpanelManager>.Instance.TrackVisualCardAidMode(CardVisualAidType.Auto.ToString());
			}
		}

		private void OnStepByStepActivated(bool bActivated)
		{
			if(bActivated)
			{
				m_pCardVisualAidSettings.SaveCardVisualAidType(CardVisualAidType.StepByStep);
				PlayerPrefs.Save();

				LocalizedText pLocalizedText = m_pToggleStepByStep.GetComponentInChildren<LocalizedText>();
				UpdateDescription(pLocalizedText);

				SingletonBehaviour<MixpanelManager>.Instance.TrackVisualCardAidMode(CardVisualAidType.StepByStep.ToString());
			}
		}

		private void OnOffActivated(bool bActivated)
		{
			if(bActivated)
			{
				m_pCardVisualAidSettings.SaveCardVisualAidType(CardVisualAidType.Off);
				PlayerPrefs.Save();

				LocalizedText pLocalizedText = m_pToggleOff.GetComponentInChildren<LocalizedText>();
				UpdateDescription(pLocalizedText);

				SingletonBehaviour<MixpanelManager>.Instance.TrackVisualCardAidMode(CardVisualAidType.Off.ToString());
			}
		}

		private void UpdateDescription(LocalizedText pLocalizedText)
		{
			string sTextKey = pLocalizedText.GetTextKey();
			// Example: a toggle whose text key is K shows the localized string for
			// "K_Description".
			string sKeyDescription = sTextKey + "_Description";
            
			m_pCardVisualAidDescription.text = Localization.GetString(sKeyDescription);      
		}
	}
}
