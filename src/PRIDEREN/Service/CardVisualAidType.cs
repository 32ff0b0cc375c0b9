/*
 * Card visual aid modes: automatic, step by step, or off.
 */
namespace PRIDEREN.Service
{
    public enum CardVisualAidType
    {
        Auto = 0,
        StepByStep = 1,
        Off = 2
    }
}
