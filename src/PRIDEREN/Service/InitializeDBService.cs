/*
 * Brings the static databases up before use and fetches server-side data changes.
 * NeedsInitialization and InitializeDB scan the same database list from the static database
 * locator. InitializeDB runs each uninitialized database's Initialize coroutine on this
 * MonoBehaviour and waits for it, and InitializeDBFactory wraps it as a service request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using Lorrorio.Localization;
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Service
{
    public class InitializeDBService : MonoBehaviour, IService
    {
        /// <summary>
        /// Returns true as soon as any database is uninitialized; an empty list gives false.
        /// </summary>
        public bool NeedsInitialization()
        {
            IList<IDatabase> dbs = ApplicationContextProxy.StaticDatabaseLocator.GetList<IDatabase>();
            for (int i = 0; i < dbs.Count; ++i)
            {
                if (dbs[i].Initialized == false)
                {
                    return true;
                }
            }
            return false;
        }

        public IEnumerator<IServiceRequestStatus> InitializeDB()
        {
            IList<IDatabase> dbs = ApplicationContextProxy.StaticDatabaseLocator.GetList<IDatabase>();
            for (int i = 0; i < dbs.Count; ++i)
            {
                if (dbs[i].Initialized == false)
                {
                    Type dbtype = dbs[i].GetType();
                    if (ApplicationContextProxy.UserProfile.LogDebug == true)
                    {
                        Debug.LogFormat("Initializing DB <{0}>", dbtype);
                    }

                    IEnumerator<IServiceRequestStatus> task = dbs[i].Initialize();
                    // StartCoroutine advances the task to its first yield at once, so task.Current
                    // already holds a status when the loop checks it.
                    StartCoroutine(task);
                    while (task.Current.State == ServiceRequestStatusState.Active)
                    {
                        yield return ServiceRequestStatus.Active;
                    }

                    // The first failing database stops the loop with a localized network error,
                    // and later databases stay uninitialized. Already initialized ones are
                    // skipped, so a retry continues from the failed one.
                    if (task.Current.State == ServiceRequestStatusState.Error)
                    {
                        yield return ServiceRequestStatus.CreateError(Localization.GetString("General_NetworkError"));
                        yield break;
                    }
                }
            }
            yield return ServiceRequestStatus.Success;
        }

        public IServiceRequestFactory InitializeDBFactory()
        {
            return ServiceRequestFactory.CreateFactory(InitializeDB);
        }

        /// <summary>
        /// Requests the static-data changes for the given version and returns the payload unchanged
        /// on success.
        /// </summary>
        public IEnumerator<IServiceRequestStatus> GetSdChanges(int iVersion)
        {
            ServiceRequestStatus status = ServiceRequestStatus.Active;

            Magic.Backend.Backend.ServerPromise<ServiceResponseGetSdChanges> promise = ApplicationContextProxy.Backend.GetSdChanges(iVersion);
            promise.AddFulfilled((payload) =>
            {
                status = ServiceRequestStatus.CreateSuccess(payload);
            });
            promise.AddFailed((reason) =>
            {
                Debug.LogError(reason);
                status = ServiceRequestStatus.CreateError(reason);
            });

            while (status.IsActive == true)
            {
                yield return status;
            }

            yield return status;
        }
    }
}
