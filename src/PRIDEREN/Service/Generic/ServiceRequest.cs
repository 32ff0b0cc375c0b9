/*
 * Wraps an enumerator of typed request statuses so that a coroutine stops iterating as soon as a
 * status reaches Error, Success or UserCanceled, while that final status stays readable. Callers
 * yield or step the wrapper, then inspect HasError, HasSucceeded, HasBeenCanceled, Error and
 * Payload, all of which read the inner enumerator's Current.
 */
using System.Collections;
using System.Collections.Generic;

namespace PRIDEREN.Service.Generic
{
	public class ServiceRequest<T> : IEnumerator
		where T : class
	{
		readonly IEnumerator<ServiceRequestStatus<T>> _serviceRequest;

		public ServiceRequest(IEnumerator<ServiceRequestStatus<T>> serviceRequest)
		{
			_serviceRequest = serviceRequest;
		}

		/// <summary>
		/// Returns false on a terminal status even though that status was produced, so a sequence
		/// Active, Active, Success gives true, true, false and Current stays on Success.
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

		public ServiceRequestStatus<T> Status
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

		/// <summary>
		/// Carries data only after success; error and cancel statuses hold the default payload,
		/// which is null here since T is a class.
		/// </summary>
		public T Payload
		{
			get { return _serviceRequest.Current.Payload; }
		}
	}
}
