/*
 * Names the vault tabs; its only member, Booster, has value 0.
 */
namespace PRIDEREN.Data
{
  public enum VaultTab
  {
    Booster,
  }
}
