/*
 * Contract for an effect tied to a source controller, card and action, with a duration and UI
 * flags; OnRemove returns an IEnumerator, so removal is iterated by the caller.
 */
using System.Collections;

using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.Effects
{
    public interface IEffect
    {
        PlayerController SourceController { get; set; }

        Card SourceCard { get; set; }

        object SourceAction { get; set; }

        DurationType DurationType { get; set; }

        int NumTurnsDuration { get; set; }

        bool ShownIconAnimation { get; set; }

        bool NewlyCreated { get; set; }

        bool IsBeingRemoved { get; }

        IEnumerator OnRemove();

        void CopyEffect(IEffect other);
    }
}
