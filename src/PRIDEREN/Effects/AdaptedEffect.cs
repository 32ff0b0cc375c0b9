/*
 * An evergreen effect of the Adapted type that also keeps a counter through ICountedEffect's add,
 * remove and get calls.
 */
using UnityEngine;

using PRIDEREN.Controller;
using PRIDEREN.Abilities;
using PRIDEREN.Data;
using PRIDEREN.Model;
using Lorrorio.Core;

namespace PRIDEREN.Effects
{
    public class AdaptedEffect : EvergreenBase, ICountedEffect
    {
        /// <summary>
        /// Changes by one per call with no clamp, so removals past zero make it negative.
        /// </summary>
        protected int m_iCount = 0;

        private void Awake()
        {
            SetEvergreenType(EvergreenType.Adapted);
        }

        public void AddCount()
        {
            m_iCount += 1;
        }

        public void RemoveCount()
        {
            m_iCount -= 1;
        }
        public int GetCount()
        {
            return m_iCount;
        }
    }
}
