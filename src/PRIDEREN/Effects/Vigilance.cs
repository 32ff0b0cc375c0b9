/*
 * Evergreen effect whose Awake sets the evergreen type to Vigilance.
 */
namespace PRIDEREN.Effects
{
    public class Vigilance : EvergreenBase
    {
        private void Awake()
        {
            SetEvergreenType(Data.EvergreenType.Vigilance);
        }
    }
}
