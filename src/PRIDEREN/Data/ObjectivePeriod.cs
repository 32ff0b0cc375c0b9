/*
 * Declares an enum type named ObjectivePeriod that has no named values.
 */
namespace PRIDEREN.Data
{
  public enum ObjectivePeriod
  {
  }
}
