/*
 * Two choices, Floor (0) and Ceil (1); Floor is the default value.
 */
namespace PRIDEREN.Data
{
  public enum MultiplierType
  {
    Floor,
    Ceil,
  }
}
