/*
 * Returns the full list of profile customization entities.
 */
using System.Collections.Generic;

namespace PRIDEREN.Data
{
    public interface IProfileCustomizationDatabase : IDatabase
    {
        List<Entity> GetProfileCustomizations();
    }
}
