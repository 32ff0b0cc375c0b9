using System.Collections.Generic;
using PRIDEREN.Data;

namespace PRIDEREN.Model
{
    /// <summary>
    /// The story-mode progress of the profile: one Plane per plane of the static data, each with
    /// the saved PlaneInfo of the same id (a new one is added to the info when none is saved).
    /// </summary>
    public class Progression
    {
        private ProgressionInfo _info;
        private readonly List<Plane> _planes = new List<Plane>();

        public Progression(ProgressionInfo info)
        {
            UpdateInfo(info);
        }

        public void UpdateInfo(ProgressionInfo info)
        {
            _info = info;
            if (_info.Planes == null)
            {
                _info.Planes = new List<PlaneInfo>();
            }

            _planes.Clear();
            foreach (Entity entity in ApplicationContextProxy.StaticDatabaseLocator.Get<IPlaneDatabase>().GetPlanes())
            {
                PlaneData data = entity.GetComponent<PlaneData>();
                if (data == null)
                {
                    continue;
                }

                PlaneInfo planeInfo = _info.Planes.Find(p => p.Id == data.Id);
                if (planeInfo == null)
                {
                    planeInfo = new PlaneInfo();
                    planeInfo.Id = data.Id;
                    _info.Planes.Add(planeInfo);
                }
                _planes.Add(new Plane(data, planeInfo));
            }
        }

        public List<Plane> GetPlanes()
        {
            return _planes;
        }

        public Plane GetPlane(string id)
        {
            return _planes.Find(p => p.Id == id);
        }

        /// <summary>
        /// The planes of a series (SeriesType.All on either side matches every series), leaving out
        /// the planes hidden in story mode unless includeHidden is set.
        /// </summary>
        public List<Plane> GetPlanesInSeries(SeriesType series, bool includeHidden)
        {
            return _planes.FindAll(p => (series == SeriesType.All || p.PlaneSeries == series || p.PlaneSeries == SeriesType.All)
                                        && (includeHidden || !p.HiddenInStoryMode));
        }
    }
}
