using PRIDEREN.Model;

/// <summary>
/// Parameters for the prefight state
/// </summary>
public class PreFightStateParameters
{
  /// <summary>
  /// All references start as null; the caller sets the ones it needs.
  /// </summary>
  public PreFightStateParameters() {}

  /// Fighting node that is about to start
  public FightingNode FightingNode { get; set; }

  /// Game Event that is about to start
  public GameEvent GameEvent { get; set; }

  /// Encounter that is about to start
  public Encounter Encounter { get; set; }
}
