/*
 * Scans the salvage entity DB once and keeps the entity that carries a FrontendSalvageData
 * component; GetFrontendSalvageData then returns that component. Initialize has to run first,
 * since the getter reads the kept entity directly.
 */
using System.Collections.Generic;
using UnityEngine;
using Export;

namespace PRIDEREN.Data
{
    public interface ISalvageDatabase : IDatabase
    {
        FrontendSalvageData GetFrontendSalvageData();
    }

    public class SalvageDatabase : MonoBehaviour, ISalvageDatabase
    {
        private Entity m_pFrontendSalvageEntity;

        public bool Initialized { get; private set; }

        public System.Collections.Generic.IEnumerator<PRIDEREN.Service.IServiceRequestStatus> Initialize()
        {
            DB db = SerializationFrontEnd.Accept<DB>(ResourcePaths.SalvageEntities);
            db.Init();

            // The loop does not stop at a match, so when several entities carry the component, the
            // last one in DB order is kept.
            for (int i = 0; i < db.Entities.Count; i++)
            {
                var entity = db.Entities[i];
                var frontendSalvageData = entity.GetComponent<FrontendSalvageData>();

                if (frontendSalvageData != null)
                {
                    m_pFrontendSalvageEntity = entity;
                }
            }

            Initialized = true;

            yield return PRIDEREN.Service.ServiceRequestStatus.Success;
        }

        public FrontendSalvageData GetFrontendSalvageData()
        {
            // The component is fetched from the kept entity again on each call rather than being
            // cached.
            var frontEndSalvageData = m_pFrontendSalvageEntity.GetComponent<FrontendSalvageData>();
            return frontEndSalvageData;
        }

        public void Reset()
        {

        }
    }
} //namespace
