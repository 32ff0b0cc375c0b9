/*
 * Declares an entity manager that has an empty no-argument constructor and no state.
 */
using UnityEngine;

namespace Lorrorio.EntityComponentSystem
{
    public class EntityManager
    {
        public EntityManager()
        {

        }
    }
}
