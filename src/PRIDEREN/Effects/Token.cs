/*
 * Evergreen effect whose Awake sets the evergreen type to Token.
 */
namespace PRIDEREN.Effects
{
    public class Token : EvergreenBase
    {
        private void Awake()
        {
            SetEvergreenType(Data.EvergreenType.Token);
        }
    }
}
