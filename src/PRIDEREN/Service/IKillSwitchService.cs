/*
 * Service that runs the kill-switch check as an iterator of request statuses and exposes a
 * LastCheck time.
 */
using System;
using System.Collections.Generic;

namespace PRIDEREN.Service
{
    public interface IKillSwitchService : IService
    {
        DateTime LastCheck { get; }

        IEnumerator<IServiceRequestStatus> KillSwitch();

        IServiceRequestFactory KillSwitchFactory();
    }
}
