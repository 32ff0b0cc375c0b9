/*
 * An effect that also carries an evergreen type, which is set through its own method.
 */
using PRIDEREN.Data;

namespace PRIDEREN.Effects
{
    public interface IEvergreenBase : IEffect
    {
        EvergreenType EvergreenType { get; }

        void SetEvergreenType(EvergreenType type);
    }
}
