using System.Collections.Generic;
using PRIDEREN.Data;
using PRIDEREN.Model;

/// <summary>
/// What a card list is filtered on (FilterUtilities.ApplyFilterOnCardDB and
/// ApplyFilterOnCollectionCards): an empty list or string matches every card, and the bounds start
/// wide open, so a new filter keeps all cards.
/// </summary>
public class CollectionCardFilter
{
	public ManaData Colors = new ManaData();
	public int MinCMC = 0;
	public int MaxCMC = int.MaxValue;
	public int MinPower = 0;
	public int MaxPower = int.MaxValue;
	public int MinToughness = 0;
	public int MaxToughness = int.MaxValue;

	public string Search;
	public string Description;
	public string ArtId;
	public string EntityId;
	public string Resolver;
	public bool IsMastered;
	public bool IsNotMastered;
	public bool UsesOldStyleVariableCount;

	public List<string> Tags = new List<string>();
	public List<Rarity> Rarities = new List<Rarity>();
	public List<SubRarity> SubRarities = new List<SubRarity>();
	public List<CardType> CardTypes = new List<CardType>();
	public List<SeriesType> Series = new List<SeriesType>();
	public List<CardInternalStatus> InternalStatus = new List<CardInternalStatus>();
	public List<CardSubType> Subtypes = new List<CardSubType>();
	public List<CardSubType> Banding = new List<CardSubType>();
	public List<CardTransformType> CardTransformTypes = new List<CardTransformType>();
	public List<EvergreenType> Evergreens = new List<EvergreenType>();
	public List<TriggerType> Triggers = new List<TriggerType>();
	public List<SourceType> SourceTypes = new List<SourceType>();
	public List<LocationType> TriggerLocations = new List<LocationType>();
	public List<ConditionType> Conditions = new List<ConditionType>();
	public List<ActionType> Actions = new List<ActionType>();
	public List<LocationType> ActionLocations = new List<LocationType>();
	public List<TargetType> Targets = new List<TargetType>();
	public List<DurationType> Durations = new List<DurationType>();
	public List<ActionExecutionType> ExecutionTypes = new List<ActionExecutionType>();
	public List<AdditionalTriggerType> AdditionalTriggerType = new List<AdditionalTriggerType>();

	/// The search text in lower case, as the filters compare it.
	public string GetSearchLower()
	{
		return string.IsNullOrEmpty(Search) ? Search : Search.ToLower();
	}
}
