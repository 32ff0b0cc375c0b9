/*
 * Sets EvergreenType.Transform in Awake, on a component built on DoubleSidedBase.
 */
using PRIDEREN.Data;

namespace PRIDEREN.Effects
{
    public class EvergreenTransform : DoubleSidedBase
    {
        private void Awake()
        {
            SetEvergreenType(EvergreenType.Transform);
        }
    }
}
