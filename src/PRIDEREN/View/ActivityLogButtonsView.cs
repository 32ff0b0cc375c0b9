/*
 * Holds inspector-assigned references to the inbox toggle, the vault button, and their
 * notification badges and count texts, and exposes them through read-only properties; it has no
 * logic of its own.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	/// <summary>
	/// The activity log's inbox toggle and vault button, each with its notification count.
	/// </summary>
	public class ActivityLogButtonsView : MonoBehaviour
	{
		[SerializeField] private Toggle _inboxToggle;
		[SerializeField] private Button _vaultButton;
		[SerializeField] private GameObject _inboxNotification;
		[SerializeField] private TextMeshProUGUI _inboxNotificationText;
		[SerializeField] private GameObject _vaultNotification;
		[SerializeField] private TextMeshProUGUI _vaultNotificationText;

		/// <summary>
		/// The properties have getters only, so callers can change the controls but cannot swap
		/// which ones this view points to.
		/// </summary>
		public Toggle InboxToggle { get { return _inboxToggle; } }
		public Button VaultButton { get { return _vaultButton; } }
		public GameObject InboxNotification { get { return _inboxNotification; } }
		public TextMeshProUGUI InboxNotificationText { get { return _inboxNotificationText; } }
		public GameObject VaultNotification { get { return _vaultNotification; } }
		public TextMeshProUGUI VaultNotificationText { get { return _vaultNotificationText; } }
	}
}
