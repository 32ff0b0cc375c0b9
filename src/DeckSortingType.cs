/// <summary>
/// Sort orders of the deck building filter's card list.
/// </summary>
public enum DeckSortingType
{
	AZ,
	ZA,
	CmcAsc,
	CmcDesc,
}
