/*
 * Bit flags combined with |: White | Blue is 3, and None is 0.
 */
namespace PRIDEREN.Data
{
  [System.Flags]
  public enum ManaColor
  {
    None = 0,
    White = 1,
    Blue = 2,
    Black = 4,
    Red = 8,
    Green = 16,
    Colorless = 32,
    Multicolor = 64,
    Void = 128,
  }
}
