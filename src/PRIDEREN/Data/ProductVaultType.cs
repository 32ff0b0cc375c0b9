/*
 * Names product vault tiers, numbered implicitly from 0 for None upward.
 */
namespace PRIDEREN.Data
{
  public enum ProductVaultType
  {
    None,
    Legacy,
    Basic,
    Super,
    Premium,
    Elite1,
    Elite2,
  }
}
