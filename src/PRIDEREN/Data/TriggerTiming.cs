/*
 * Two timing kinds; an unset value is After, which is zero.
 */
namespace PRIDEREN.Data
{
  public enum TriggerTiming
  {
    After,
    Before,
  }
}
