/// <summary>
/// Sort orders that FilterUtilities.ApplySorting applies to a card list.
/// </summary>
public enum SortingType
{
	AZ,
	ZA,
	CmcAsc,
	CmcDesc,
	ColorAsc,
	ColorDesc,
	PowerAsc,
	PowerDesc,
	ToughnessAsc,
	ToughnessDesc,
	CardPowerAsc,
	CardPowerDesc,
}
