using PRIDEREN.Data;

/// <summary>
/// Parameters for a salvage state
/// </summary>
public class SalvageStateParameters
{
  public SalvageStateParameters()
  {
    // Defaults describe a common Standard card of no particular color, with owned cards still
    // allowed.
    Format      = FormatType.Standard;
    Rarity      = Rarity.Common;
    Color       = ManaColor.None;
    AllowDuplicates = true;
  }

  /// Format of the card to salvage
  public FormatType Format { get; set; }

  /// Rarity of the card to salvage
  public Rarity Rarity { get; set; }

  /// Color of the card to salvage
  public ManaColor Color { get; set; }

  /// Allows the card to be selected even if already owned
  public bool AllowDuplicates { get; set; }
}
