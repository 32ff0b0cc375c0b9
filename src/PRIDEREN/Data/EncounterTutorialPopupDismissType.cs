/*
 * Three popup dismiss kinds with implicit values 0, 1 and 2.
 */
namespace PRIDEREN.Data
{
  public enum EncounterTutorialPopupDismissType
  {
    Instant,
    Approval,
    Delay,
  }
}
