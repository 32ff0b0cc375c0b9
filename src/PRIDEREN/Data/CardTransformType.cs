/*
 * Enumerates card transform kinds, from None through single- and double-sided variants.
 */
namespace PRIDEREN.Data
{
  public enum CardTransformType
  {
    None,
    DoubleSidedBack,
    DoubleSidedFront,
    SingleSided,
  }
}
