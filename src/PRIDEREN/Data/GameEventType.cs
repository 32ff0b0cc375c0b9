/*
 * Game event kinds numbered implicitly: PVP is 0, PVE_PVP is 1.
 */
namespace PRIDEREN.Data
{
  public enum GameEventType
  {
    PVP,
    PVE_PVP,
  }
}
