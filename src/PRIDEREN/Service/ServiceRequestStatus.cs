/*
 * Immutable status value for an untyped service request, holding a state and either an object
 * payload or a ServiceRequestError. Statuses are built only through the shared static instances
 * and the Create methods, and every construction in the Error state reports the error to the
 * analytics manager, so each CreateError call sends one tracking event.
 */
namespace PRIDEREN.Service
{
    public class ServiceRequestStatus : IServiceRequestStatus
    {
        /// <summary>
        /// Shared across all requests; they carry no payload or error and, not being in the Error
        /// state, trigger no tracking.
        /// </summary>
        public static readonly ServiceRequestStatus Active = new ServiceRequestStatus(ServiceRequestStatusState.Active);
        public static readonly ServiceRequestStatus Success = new ServiceRequestStatus(ServiceRequestStatusState.Success);
        public static readonly ServiceRequestStatus UserCanceld = new ServiceRequestStatus(ServiceRequestStatusState.UserCanceled);

        readonly ServiceRequestStatusState _state;
        readonly ServiceRequestError _error;

        private ServiceRequestStatus(ServiceRequestStatusState state, object payload = null, ServiceRequestError error = null)
        {
            _state = state;
            Payload = payload;
            _error = error;

			// Reads fields of error without a null check, so error must be non-null whenever the
			// state is Error.
			if (state == ServiceRequestStatusState.Error)
			{
				Lorrorio.Core.SingletonBehaviour<MixpanelManager>.Instance.TrackError("HttpRequest", error.StatusMessage, error.ClientErrorMessage, error.StatusCode.ToString(), error.Route);
			}
        }

        public ServiceRequestStatusState State
        {
            get { return _state; }
        }

        public ServiceRequestError Error
        {
            get { return _error; }
        }

        public object Payload
        {
            get;
            private set;
        }

        public bool IsActive
        {
            get { return _state == ServiceRequestStatusState.Active; }
        }

        public static ServiceRequestStatus CreateSuccess(object payload)
        {
            return new ServiceRequestStatus(ServiceRequestStatusState.Success, payload);
        }

        public static ServiceRequestStatus CreateError(string error)
        {
            return new ServiceRequestStatus(ServiceRequestStatusState.Error, null, new ServiceRequestError(error));
        }

        public static ServiceRequestStatus CreateError(ServiceRequestError error)
        {
            return new ServiceRequestStatus(ServiceRequestStatusState.Error, null, error);
        }

        /// <summary>
        /// Keeps route, status code and status message from the given error but replaces its client
        /// message; a null error yields an error holding only the client message, with StatusCode
        /// 0.
        /// </summary>
        public static ServiceRequestStatus CreateError(ServiceRequestError error, string clientErrorMessage)
        {
            if (error != null)
            {
                return new ServiceRequestStatus(ServiceRequestStatusState.Error, null, new ServiceRequestError(error.Route, error.StatusCode, error.StatusMessage, clientErrorMessage));
            }
            else
            {
                return new ServiceRequestStatus(ServiceRequestStatusState.Error, null, new ServiceRequestError(clientErrorMessage));
            }
        }

        public static ServiceRequestStatus CreateUserCanceled()
        {
            return new ServiceRequestStatus(ServiceRequestStatusState.UserCanceled);
        }
    }
}
