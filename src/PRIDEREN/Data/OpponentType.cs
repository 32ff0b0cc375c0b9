/*
 * One opponent kind, Matchmaking, which is zero and the enum's default.
 */
namespace PRIDEREN.Data
{
  public enum OpponentType
  {
    Matchmaking,
  }
}
