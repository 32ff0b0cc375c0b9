/*
 * Turns an enumerator of untyped request statuses into a coroutine-friendly enumerator that ends
 * as soon as a status is terminal. The inner enumerator yields Active statuses while work is
 * pending and an Error, Success or UserCanceled status at the end; HasError, HasSucceeded,
 * HasBeenCanceled and Error then read that last status.
 */
using System.Collections;
using System.Collections.Generic;

namespace PRIDEREN.Service
{
    public class ServiceRequest : IEnumerator
    {
        readonly IEnumerator<IServiceRequestStatus> _serviceRequest;

        public ServiceRequest(IEnumerator<IServiceRequestStatus> serviceRequest)
        {
            _serviceRequest = serviceRequest;
        }

        /// <summary>
        /// A terminal status makes this return false even though it was produced, so Current still
        /// holds it; with Active then Error the calls give true then false and HasError becomes
        /// true.
        /// </summary>
        public bool MoveNext()
        {
            var result = _serviceRequest.MoveNext();

            // The request ist still active
            if (result)
            {
                // Inform the client that it can stop iterating
                switch (_serviceRequest.Current.State)
                {
                    case ServiceRequestStatusState.Error:
                    case ServiceRequestStatusState.Success:
                    case ServiceRequestStatusState.UserCanceled:
                        return false;
                }
            }

            return result;
        }

        public void Reset()
        {
            throw new System.NotSupportedException();
        }

        public object Current
        {
            get
            {
                return _serviceRequest.Current;
            }
        }

        public IServiceRequestStatus Status
        {
            get { return _serviceRequest.Current; }
        }

        public void Dispose()
        {
            _serviceRequest.Dispose();
        }

        public bool HasError
        {
            get { return _serviceRequest.Current.State == ServiceRequestStatusState.Error; }
        }

        public bool HasBeenCanceled
        {
            get { return _serviceRequest.Current.State == ServiceRequestStatusState.UserCanceled; }
        }

        public bool HasSucceeded
        {
            get { return _serviceRequest.Current.State == ServiceRequestStatusState.Success; }
        }

        public ServiceRequestError Error
        {
            get { return _serviceRequest.Current.Error; }
        }
    }
}
