/*
 * Members take implicit values Victory 0, Draw 1 and Defeat 2, and EventTeamResultData writes
 * these numbers.
 */
namespace PRIDEREN.Data
{
  public enum EventResultType
  {
    Victory,
    Draw,
    Defeat,
  }
}
