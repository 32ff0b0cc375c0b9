/*
 * Enumerates card types; CardTypeFilterData writes each as its zero-based int value.
 */
namespace PRIDEREN.Data
{
  public enum CardType
  {
    Creature,
    Support,
    Spell,
    Sorcery,
    Instant,
    Artifact,
    Enchantment,
    Land,
    Planeswalker,
  }
}
