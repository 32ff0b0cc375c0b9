/*
 * Lists each kind of battle log entry as a plain enum, numbered from zero in declaration order, so
 * inserting or reordering members changes the stored numeric values.
 */
namespace PRIDEREN
{
    /// <summary>
    /// What a battle log entry records.
    /// </summary>
    public enum BattleLogEntryType
    {
        CardCast,
        CardCastByEvent,
        CardSummon,
        SpawnToken,
        CardDrawn,
        DrawCard,
        CardDestroyed,
        CardTriggered,
        CardGainReinforce,
        CardLoseReinforce,
        MoveCard,
        AbilityUse,
        ManaGain,
        LifeGained,
        DealDamage,
        Combat,
        ExtraSwap,
        WinGame
    }
}
