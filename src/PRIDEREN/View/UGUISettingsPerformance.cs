/*
 * Binds a power-saving toggle to the PerformanceSettingsService found in Awake. When the service
 * is not available, the panel turns itself off on enable. Start copies the current setting, and
 * the handler writes changes back.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorrorio.Core;
using PRIDEREN.Service;

namespace PRIDEREN.View
{
    public class UGUISettingsPerformance : MonoBehaviour
    {
        // Public Fields

        public Toggle m_togglePowerSaving;

        // Private Fields

        private PerformanceSettingsService m_pService;

        // Unity Lifecycle
        private void Awake()
        {
            m_pService = ApplicationContextProxy.ServiceLocator.Get<PerformanceSettingsService>();
        }

        private void Start()
		{
            if (m_pService != null && m_togglePowerSaving != null)
            {
                m_togglePowerSaving.isOn = m_pService.IsPowerSaving();
            }
		}

        private void OnEnable()
        {
            // Awake runs before OnEnable, so the service has already been looked up here. A null
            // service hides the whole GameObject.
            if (m_pService == null)
            {
                this.gameObject.SetActive(false);
            }
        }

        public void OnTogglePowerSaving(bool value)
        {
            if (m_pService != null)
            {
                m_pService.SetPowerSaving(value);
            }
        }
    }
}
