/*
 * Component tagged with EvergreenType.Embalm, set in Awake when created.
 */
using PRIDEREN.Data;

namespace PRIDEREN.Effects
{
    public class Embalm : EvergreenBase
    {
        private void Awake()
        {
            SetEvergreenType(EvergreenType.Embalm);
        }
    }
}
