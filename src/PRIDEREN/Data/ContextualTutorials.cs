/*
 * Tutorial identifiers with None as zero; implicit values follow declaration order.
 */
namespace PRIDEREN.Data
{
  public enum ContextualTutorials
  {
    None,
    BerserkerAttackTutorial,
    DefenderTutorial,
    MeldTutorial,
    SupportGemMatched,
    SupportOwnershipTutorial,
    AutoCastOffTutorial,
    GraveyardCardTab,
    GraveyardCardItem,
    LoopPreventionSystem,
    CardVisualAid,
  }
}
