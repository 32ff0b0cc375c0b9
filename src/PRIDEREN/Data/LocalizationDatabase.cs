/*
 * Presents the localization service's startup as a database. Initialize runs the service's
 * coroutine to the end and marks itself ready only if the final status is Success.
 */
using System.Collections.Generic;
using UnityEngine;
using Export;
using PRIDEREN.Service;
using Lorrorio.Unity.Serialization;
using System.Xml.Schema;

namespace PRIDEREN.Data
{
    public class LocalizationDatabase : MonoBehaviour, IDatabase
    {
        private bool _initialized ;
        public LocalizationDatabase()
        {
           
        }

        public IEnumerator<IServiceRequestStatus> Initialize()
        {
            var serviceRequest = ApplicationContextProxy.ServiceLocator.Get<InitializeLocalizationService>().InitializeLocalization(false, false);

            // Yields Active for every inner step, so the caller sees none of the inner statuses
            // until the end.
            while (serviceRequest.MoveNext())
            {
                yield return ServiceRequestStatus.Active;
            }

            if(serviceRequest.Current.State == ServiceRequestStatusState.Success)
            {
                _initialized = true;
            }

            // Passes the inner final status on, errors included.
            yield return serviceRequest.Current;
        }

        public void Reset()
        {
            // Only clears the flag; a later Initialize runs the service again.
            _initialized = false;
        }

        public bool Initialized
        {
            get { return _initialized; }
        }
    }
}
