/*
 * Evergreen model built on the shared DataModelBase over EvergreenData.
 */
using PRIDEREN.Data;

namespace PRIDEREN.Model
{
    public class Evergreen : DataModelBase<EvergreenData>
    {

    }
}
