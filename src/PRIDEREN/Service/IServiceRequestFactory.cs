/*
 * Returns a ServiceRequest from each GetServiceRequest call.
 */
namespace PRIDEREN.Service
{
    public interface IServiceRequestFactory
    {
        ServiceRequest GetServiceRequest();
    }
}
