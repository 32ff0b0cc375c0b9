using System;
using PRIDEREN.Data;

namespace PRIDEREN.Mission
{
    /// <summary>
    /// Names the objective types a mission class resolves; MissionRunner finds the classes by it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class MissionResolverAttribute : Attribute
    {
        public ObjectiveType[] ObjectiveTypes { get; private set; }

        public MissionResolverAttribute(params ObjectiveType[] objectiveTypes)
        {
            ObjectiveTypes = objectiveTypes;
        }
    }
}
