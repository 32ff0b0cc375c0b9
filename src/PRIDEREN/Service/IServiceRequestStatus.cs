/*
 * Read-only view of a request's state, its error, and whether it is still active.
 */
namespace PRIDEREN.Service
{
    public interface IServiceRequestStatus
    {
        ServiceRequestStatusState State { get; }

        ServiceRequestError Error { get; }

        bool IsActive { get; }
    }
}
