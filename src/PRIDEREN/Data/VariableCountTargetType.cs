/*
 * Lists the kinds of target a variable count can draw from; members take implicit values 0
 * (AbilityCard) to 17 (Gems) in declaration order.
 */
namespace PRIDEREN.Data
{
  public enum VariableCountTargetType
  {
    AbilityCard,
    AbilityController,
    Opponent,
    TriggerCard,
    TriggerController,
    ContextCard,
    ContextController,
    Each,
    Other,
    FirstCount,
    RandomCount,
    LastCount,
    Target,
    TargetGroup,
    DualFilterCount,
    LastSelectOneTarget,
    LastPickOneTarget,
    Gems,
  }
}
