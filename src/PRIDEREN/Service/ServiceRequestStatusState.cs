/*
 * States of a service request: active, success, error, or canceled by the user.
 */
namespace PRIDEREN.Service
{
    public enum ServiceRequestStatusState
    {
        Active = 0,
        Success = 1,
        Error = 2,
        UserCanceled = 3
    }
}
