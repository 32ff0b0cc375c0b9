// The game's support-desk manager: the configuration
// switch, and the help center, tickets and requests handed to HelpshiftBridge.
using System.Collections;
using Lorrorio.Core;
using Lorrorio.Helpshift;
using PRIDEREN.Model;
using PRIDEREN.Utilities;

namespace PRIDEREN.Service
{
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
            return GameUtility.GetConfigurationValueBool(Constants.kHelpshiftEnabledKey, false);
        }

        /// <summary>
        /// Asks the desk for the count of updated requests; nothing is asked before Initialize.
        /// </summary>
        public IEnumerator CheckForMessages()
        {
            if (HelpshiftBridge.Initialized == false)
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
