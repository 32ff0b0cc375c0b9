/*
 * Gem kinds: the five colors, plus None, Colorless, Planeswalker and Void.
 */
namespace PRIDEREN.Model
{
    public enum GemType
    {
        None = 0,
        Colorless = 1,
        White = 2,
        Blue = 3,
        Black = 4,
        Red = 5,
        Green = 6,
        Planeswalker = 7,
        Void = 8
    }
}
