/*
 * Immutable status value for a typed service request: a state plus, depending on the factory used,
 * a payload or an error.
 */
using Lorrorio.Core;

namespace PRIDEREN.Service.Generic
{
	public class ServiceRequestStatus<T> : IServiceRequestStatus
	{
		/// <summary>
		/// These shared instances carry no payload or error; being static in a generic class, each
		/// closed type T gets its own set.
		/// </summary>
		public static readonly ServiceRequestStatus<T> Active = new ServiceRequestStatus<T>(ServiceRequestStatusState.Active);
		public static readonly ServiceRequestStatus<T> Success = new ServiceRequestStatus<T>(ServiceRequestStatusState.Success);
		public static readonly ServiceRequestStatus<T> UserCanceld = new ServiceRequestStatus<T>(ServiceRequestStatusState.UserCanceled);

		readonly ServiceRequestStatusState _state;
		readonly ServiceRequestError _error;

        /// <summary>
        /// Private, so statuses come only from the static fields and Create methods, which pair
        /// Success with a payload and Error with an error object.
        /// </summary>
        private ServiceRequestStatus(ServiceRequestStatusState state, T payload = default(T), ServiceRequestError error = null)
		{
			_state = state;
			Payload = payload;
			_error = error;   
		}

		public ServiceRequestStatusState State
		{
			get { return _state; }
		}

		public ServiceRequestError Error
		{ 
			get { return _error; }
		}

		public T Payload
		{
			get; private set;
		}

		public bool IsActive
		{
			get { return _state == ServiceRequestStatusState.Active; }
		}

		public static ServiceRequestStatus<T> CreateSuccess(T payload)
		{
            return new ServiceRequestStatus<T>(ServiceRequestStatusState.Success, payload);
		}

		public static ServiceRequestStatus<T> CreateError(ServiceRequestError error)
		{
			return new ServiceRequestStatus<T>(ServiceRequestStatusState.Error, error: error);
		}

		public static ServiceRequestStatus<T> CreateUserCanceled()
		{ 
			return new ServiceRequestStatus<T>(ServiceRequestStatusState.UserCanceled);
		}
	}
}
