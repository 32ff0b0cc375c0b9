/*
 * Service holding the current plane, planeswalker and series; the series is set as an int but read
 * back as a SeriesType.
 */
using PRIDEREN.Data;

namespace PRIDEREN.Service
{
    public interface IAccountService : IService
    {
        void SetCurrentPlane(string id);

        string GetCurrentPlane();

        void SetCurrentPlaneswalkerId(string id);

        string GetCurrentPlaneswalkerId();

        void SetCurrentSeries(int id);

        SeriesType GetCurrentSeries();
    }
}
