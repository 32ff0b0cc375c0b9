/*
 * Component tagged with EvergreenType.HasStoredMana, set in Awake on creation.
 */
using PRIDEREN.Data;

namespace PRIDEREN.Effects
{
    public class HasStoredMana : EvergreenBase
    {
        private void Awake()
        {
            SetEvergreenType(EvergreenType.HasStoredMana);
        }
    }
}
