/// <summary>
/// Sort orders of the planeswalker deck filter's list.
/// </summary>
public enum PwDeckSortingType
{
	AZ,
	ZA,
	Completed,
	Store,
}
