/*
 * States of a card slot: idle, selecting a target, or casting.
 */
namespace PRIDEREN.Model
{
    public enum CardSlotState
    {
        Idle = 0,
        SelectingTarget = 1,
        Casting = 2
    }
}
