/*
 * Rarity tiers, valued 0 for Common through 4 for Masterpiece.
 */
namespace PRIDEREN.Data
{
  public enum Rarity
  {
    Common,
    Uncommon,
    Rare,
    Mythic,
    Masterpiece,
  }
}
