/*
 * Defines SubRarity as an enum that declares no named values.
 */
namespace PRIDEREN.Data
{
  public enum SubRarity
  {
  }
}
