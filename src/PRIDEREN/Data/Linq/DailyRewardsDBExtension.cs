/*
 * Flattens a DailyRewardsDB's two data tables into one sequence and searches it by component id.
 */
using PRIDEREN.Service;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PRIDEREN.Data.Linq
{
    public static class DailyRewardsDBExtension
    {
        public static IComponent FindComponent(this DailyRewardsDB thisObject, string id)
        {
            // Returns the first match, searching the daily-rewards table before the rewards table,
            // or null when nothing matches.
            return thisObject.GetAllComponents().FirstOrDefault(x => x.Id == id);
        }

        public static IEnumerable<IComponent> GetAllComponents(this DailyRewardsDB thisObject)
        {
            var pTotalList = new List<IComponent>();

            var DailyRewardsDataTableEnum = thisObject.DailyRewardsDataTable.Cast<IComponent>();
            var RewardsDataTableEnum = thisObject.RewardsDataTable.Cast<IComponent>();

            // Concat is lazy, so both tables are read only when the result is enumerated.
            return pTotalList.Concat(DailyRewardsDataTableEnum)
                             .Concat(RewardsDataTableEnum)
                             ;
        }
    }
}
