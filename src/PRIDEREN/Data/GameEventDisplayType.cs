/*
 * Game event display kinds; DuelDecks is implicitly 0, the number written on the wire.
 */
namespace PRIDEREN.Data
{
  public enum GameEventDisplayType
  {
    DuelDecks,
  }
}
