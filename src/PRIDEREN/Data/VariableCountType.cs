namespace PRIDEREN.Data
{
  public enum VariableCountType
  {
    None,
    ValidMatches,
    AttackDamage,
    LifeGained,
    Power,
    Toughness,
    DamageTaken,
    ConvergeColors,
    Shield,
    Countdown,
    ConvertedCost,
    NumberOfReinforcements,
    NumberOfReinforcementsPlusCreature,
    ToughnessMinusPower,
    MatchBonus,
    LifeGainedOnThisTurn,
    StoredMana,
    Default,
    Token,
    Banding,
    Never,
    Count,
  }
}
