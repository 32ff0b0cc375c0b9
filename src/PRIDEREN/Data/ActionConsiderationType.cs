/*
 * Three-way classification of an action: Friendly, Hostile or Neutral.
 */
namespace PRIDEREN.Data
{
  public enum ActionConsiderationType
  {
    Friendly,
    Hostile,
    Neutral,
  }
}
