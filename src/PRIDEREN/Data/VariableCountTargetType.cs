namespace PRIDEREN.Data
{
  /// <summary>
  /// Where a VariableCountData takes the objects it counts (VariableCountUtilities.Count).
  /// </summary>
  public enum VariableCountTargetType
  {
    AbilityCard,
    AbilityController,
    Opponent,
    TriggerCard,
    TriggerController,
    ContextCard,
    ContextController,
    Target,
    TargetGroup,
    Each,
    Other,
    FirstCount,
    RandomCount,
    LastCount,
    LastPickOneTarget,
    LastSelectOneTarget,
    Gems,
    DualFilterCount,
  }
}
