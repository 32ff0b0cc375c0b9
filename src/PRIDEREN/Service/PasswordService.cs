/*
 * Wraps the backend password check in an iterator a coroutine can step through. The promise
 * callbacks replace the Active status with a success carrying the payload or an error carrying the
 * reason. The iterator yields Active each step until one callback runs, then yields the final
 * status once.
 */
using System.Collections.Generic;

using Magic.Backend;
using PRIDEREN.Service.Generic;
using UnityEngine;

namespace PRIDEREN.Service
{
    public static class PasswordService
    {
        public static IEnumerator<IServiceRequestStatus> VerifyPassword(string password)
        {
            var status = ServiceRequestStatus.Active;
            var promise = ApplicationContextProxy.Backend.VerifyPassword(password);
            promise.AddFulfilled((payload) =>
            {
                status = ServiceRequestStatus.CreateSuccess(payload);
            });
            promise.AddFailed((reason) =>
            {
                Debug.LogError(reason);
                status = ServiceRequestStatus.CreateError(reason);
            });


            // Loops on the captured status, which only the promise callbacks change.
            while (status.IsActive)
            {
                yield return status;
            }
            yield return status;
        }
    }
}
