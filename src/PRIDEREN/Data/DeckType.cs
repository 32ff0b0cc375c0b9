/*
 * Names three deck kinds, which the language numbers 0, 1 and 2.
 */
namespace PRIDEREN.Data
{
  public enum DeckType
  {
    Starter,
    Expert,
    Master,
  }
}
