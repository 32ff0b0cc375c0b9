using System.Collections;
using Lorrorio.Core;
using Lorrorio.Helpshift;
using PRIDEREN.Model;
using PRIDEREN.Utilities;

namespace PRIDEREN.Service
{
	/// <summary>
	/// The game's side of the help desk: switched on by the game configuration, it sets up the
	/// Helpshift bridge, opens its help center and tickets, sends requests and feedback, and asks the
	/// help desk for the count of updated requests.
	/// </summary>
	public class HelpshiftkManager : SingletonBehaviour<HelpshiftkManager>
	{
		public int UpdatedRequests { get; private set; }

		public bool WaitingForRequests { get; private set; }

		public void Initialize()
		{
			HelpshiftBridge.Initialize(null);
		}

		public bool IsHelpshiftEnabled()
		{
			return HelpshiftBridge.Initialized && GameUtility.GetConfigurationValueBool(Constants.kHelpshiftEnabledKey, false);
		}

		public IEnumerator CheckForMessages()
		{
			if (!IsHelpshiftEnabled())
				yield break;
			WaitingForRequests = true;
			HelpshiftBridge.RequestUnreadMessagesCount();
			yield return null;
			WaitingForRequests = false;
		}

		public void OpenHelpCenter()
		{
			HelpshiftBridge.OpenHelpCenter();
		}

		public void OpenHelpCenterTickets()
		{
			HelpshiftBridge.OpenHelpCenterTickets();
		}

		public void CreateRequest(ICustomerMetadata metadata)
		{
			HelpshiftBridge.CreateRequest(metadata);
		}

		public void SendFeedback(ICustomerMetadata metadata)
		{
			HelpshiftBridge.SendFeedback(metadata);
		}
	}
}
