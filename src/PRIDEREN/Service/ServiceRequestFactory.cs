/*
 * Stores a delegate that produces status enumerators and, on each GetServiceRequest call, invokes
 * it afresh and wraps the result in a ServiceRequest that stops at the first terminal status.
 */
using System.Collections;
using System.Collections.Generic;

namespace PRIDEREN.Service
{
    public class ServiceRequestFactory : IServiceRequestFactory
    {
        readonly System.Func<IEnumerator<IServiceRequestStatus>> _getRequest;

        private ServiceRequestFactory(System.Func<IEnumerator<IServiceRequestStatus>> getRequest)
        {
            _getRequest = getRequest;
        }

        public static IServiceRequestFactory CreateFactory(System.Func<IEnumerator<IServiceRequestStatus>> getRequest)
        {
            return new ServiceRequestFactory(getRequest);
        }

        public ServiceRequest GetServiceRequest()
        {
            return new ServiceRequest(_getRequest.Invoke());
        }
    }
}
