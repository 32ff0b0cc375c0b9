/*
 * Logs a message and destroys its own GameObject as soon as it wakes. The object and everything
 * else on it are gone before any other lifecycle step runs.
 */
using UnityEngine;

using PRIDEREN.Model;
using PRIDEREN.View;
using PRIDEREN.Data;
using Opencoding.Console;

namespace PRIDEREN.Controller
{
    public class DebugController : MonoBehaviour
    {

		[SerializeField]
		private GameObject panel;

		[SerializeField]
		private GameObject _debugCardPrefab;

		private static bool checkPanelToggle = false;
		private static bool m_bStopWin = false;

		private ActivatedAbility _activatedAbility;
		private ActivatedAbility _activatedAbilityBlue;
		private ActivatedAbility _activatedAbilityBlack;
		private ActivatedAbility _activatedAbilityRed;
		private ActivatedAbility _activatedAbilityGreen;
		private bool _activatedAbilitySpawning = false;

		private void Awake()
		{
			Debug.Log("DebugController removed");
			Destroy(gameObject);
		}
    }

}
