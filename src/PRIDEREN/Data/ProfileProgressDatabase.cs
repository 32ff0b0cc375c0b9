/*
 * Loads the profile progression rewards file and keeps, in file order, only the entities that
 * carry ProfileProgresssionRewardData.
 */
using System.Collections;
using System.Collections.Generic;
using Export;
using Lorrorio.Unity.Serialization;
using PRIDEREN.Service;
using UnityEngine;
using PRIDEREN.Data;

namespace PRIDEREN.Data
{
    public class ProfileProgressDataBase : MonoBehaviour, IProfileProgressDatabase
    {
        /// <summary>
        /// Null before Initialize; replaced by a new list each time Initialize runs.
        /// </summary>
        private List<Entity> m_lProfileProgressItems;

        public IEnumerator<IServiceRequestStatus> Initialize()
        {
            var db = SerializationFrontEnd.Accept<DB>(ResourcePaths.ProfileProgressRewards);
            db.Init();

            m_lProfileProgressItems = new List<Entity>();
            for (var i = 0; i < db.Entities.Count; ++i)
            {
                var entity = db.Entities[i];
                var profileProgressData = entity.GetComponent<ProfileProgresssionRewardData>();
                if (profileProgressData != null)
                {
                    m_lProfileProgressItems.Add(entity);
                }
            }

            Initialized = true;

            yield return ServiceRequestStatus.Success;
        }

        public bool Initialized { get; private set; }

        public List<Entity> GetProfileProgress()
        {
            // Hands out the stored list itself rather than a copy.
            return m_lProfileProgressItems;
        }

        public void Reset() { }
    }
}
