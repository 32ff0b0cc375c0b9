/*
 * Component tagged with EvergreenType.EventCard, set in Awake on creation.
 */
using PRIDEREN.Data;

namespace PRIDEREN.Effects
{
    public class EventCard : EvergreenBase
    {
        private void Awake()
        {
            this.SetEvergreenType(EvergreenType.EventCard);
        }
    }
}
