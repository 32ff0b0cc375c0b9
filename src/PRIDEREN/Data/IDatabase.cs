using System.Collections.Generic;
using PRIDEREN.Service;

namespace PRIDEREN.Data
{
    /// <summary>
    /// A static database on the locator's GameObject. InitializeDBService starts each one that is
    /// not yet initialized; BootSequenceState resets each one so the next Initialize loads again.
    /// </summary>
    public interface IDatabase
    {
        bool Initialized { get; }
        IEnumerator<IServiceRequestStatus> Initialize();
        void Reset();
    }
}
