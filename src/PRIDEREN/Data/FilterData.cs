/*
 * Holds one card-filter description as a Thrift struct and moves it to and from a Thrift protocol.
 * Each property setter stores its value and raises the matching flag in the public __isset record,
 * and those flags decide which fields Write emits and which ToString shows. Read walks the
 * incoming fields by numeric ID and assigns through the same setters, so decoded fields come out
 * flagged too; any field whose ID or wire type does not match is skipped. Write emits flagged
 * fields in ascending ID order, recursing into nested structs and lists. It ends with the stop
 * marker that Read waits for to leave its loop.
 */
namespace PRIDEREN.Data
{
  using System;
  using System.Collections.Generic;
  using System.Text;
  using Thrift;
  using Thrift.Collections;
  using Thrift.Protocol;
  /// <summary>
  /// A data structure representing a variety of different parameters that will be used to filter a card
  /// </summary>
[Serializable]
  public class FilterData : TBase, ILocalizationVariableLink
  {
    /// <summary>
    /// One presence flag per optional field, 36 in all, named after the wire field names. A flag
    /// turns true only through the matching property setter, which Read also uses. Nothing in this
    /// class clears a flag again, so once a field has been assigned it stays marked as present
    /// until a caller resets __isset directly.
    /// </summary>
    [Serializable]
    public struct Isset {
      /// <summary>
      /// Each flag is read in two places: by Write, to decide whether the field goes on the wire,
      /// and by ToString, to decide whether it is printed. Setting a property to its default value,
      /// such as 0 or false, still marks the field present.
      /// </summary>
      public bool controlType;
      public bool locationType;
      public bool count;
      public bool power;
      public bool toughness;
      public bool convertedCost;
      public bool counters;
      public bool cardTypeFilter;
      public bool cardSubTypeFilter;
      public bool manaColorFilter;
      public bool evergreenTypeFilter;
      public bool gemFilter;
      /// <summary>
      /// The flag records that a value was assigned, not which value. UseBaseStatsComparison set to
      /// false therefore still counts as present and is written as an explicit false, while an
      /// untouched instance omits field 18 entirely.
      /// </summary>
      public bool useBaseStatsComparison;
      public bool excludeSelf;
      public bool cardId;
      public bool energized;
      public bool variableCount;
      public bool variableCountMultiplier;
      public bool numberOfReinforcements;
      public bool buffedFilterType;
      public bool sortParams;
      public bool multiplierType;
      public bool onlyShowDistinctCards;
      public bool historicFilterType;
      public bool convertedCostRemaining;
      public bool autoCastFilterType;
      public bool readyToCastFilterType;
      public bool clampVariableData;
      public bool activated;
      /// <summary>
      /// Ordering of these flags has no effect on output; Write and ToString test them individually
      /// in field-ID order.
      /// </summary>
      public bool localizationVarLink;
      public bool doNotReplenishLibrary;
      public bool convertedCostAccumulated;
      public bool lastLocationType;
      public bool abilityControlType;
      public bool extraBoolValue;
      public bool cardTagFilter;
    }

    /// <summary>
    /// Leaves every backing field at its language default: enums at 0, bools false, the double 0.0,
    /// and all references null. Every __isset flag starts false, so a fresh instance writes only a
    /// struct header and stop marker unless Write is called with forceIsSet.
    /// </summary>
    public FilterData() {
    }

    /// <summary>
    /// Wire field 1, carried as a 32-bit integer. The enum is only cast on read and write, so any
    /// integer received is kept even if no named member matches it.
    /// </summary>
    private ControlType _controlType;
    public ControlType ControlType
    {
      get
      {
        return _controlType;
      }
      // Every assignment marks the field present, including assigning the value it already holds.
      set
      {
        __isset.controlType = true;
        this._controlType = value;
      }
    }

    /// <summary>
    /// Wire field 2; the setter below flags it for Write in the same way as ControlType.
    /// </summary>
    private LocationType _locationType;
    /// <summary>
    /// // The LocationType of the target card group we wish to query
    /// </summary>
    public LocationType LocationType
    {
      get
      {
        return _locationType;
      }
      set
      {
        __isset.locationType = true;
        this._locationType = value;
      }
    }

    /// <summary>
    /// Wire field 7, a nested struct. It may be null; Write and ToString both skip it while null,
    /// even if its flag is set.
    /// </summary>
    private ComparisonValue _count;
    /// <summary>
    /// // Which group we want to compare with, and using which operator
    /// </summary>
    public ComparisonValue Count
    {
      get
      {
        return _count;
      }
      // Assigning null still sets the flag, but the field stays off the wire because Write also
      // requires a non-null reference.
      set
      {
        __isset.count = true;
        this._count = value;
      }
    }

    /// <summary>
    /// Wire field 8. Power, Toughness, ConvertedCost and Counters (IDs 8 to 11) all share the
    /// ComparisonValue type and are handled identically by Read and Write.
    /// </summary>
    private ComparisonValue _power;
    public ComparisonValue Power
    {
      get
      {
        return _power;
      }
      set
      {
        __isset.power = true;
        this._power = value;
      }
    }

    private ComparisonValue _toughness;
    public ComparisonValue Toughness
    {
      get
      {
        return _toughness;
      }
      set
      {
        __isset.toughness = true;
        this._toughness = value;
      }
    }

    private ComparisonValue _convertedCost;
    public ComparisonValue ConvertedCost
    {
      get
      {
        return _convertedCost;
      }
      set
      {
        __isset.convertedCost = true;
        this._convertedCost = value;
      }
    }

    private ComparisonValue _counters;
    public ComparisonValue Counters
    {
      get
      {
        return _counters;
      }
      set
      {
        __isset.counters = true;
        this._counters = value;
      }
    }

    /// <summary>
    /// Wire field 13. ID 12 has no case in Read, so a field 12 in the stream is discarded through
    /// the default branch.
    /// </summary>
    private CardTypeFilterData _cardTypeFilter;
    public CardTypeFilterData CardTypeFilter
    {
      get
      {
        return _cardTypeFilter;
      }
      set
      {
        __isset.cardTypeFilter = true;
        this._cardTypeFilter = value;
      }
    }

    private CardSubTypeFilterData _cardSubTypeFilter;
    public CardSubTypeFilterData CardSubTypeFilter
    {
      get
      {
        return _cardSubTypeFilter;
      }
      set
      {
        __isset.cardSubTypeFilter = true;
        this._cardSubTypeFilter = value;
      }
    }

    private ManaColorFilterData _manaColorFilter;
    public ManaColorFilterData ManaColorFilter
    {
      get
      {
        return _manaColorFilter;
      }
      set
      {
        __isset.manaColorFilter = true;
        this._manaColorFilter = value;
      }
    }

    private EvergreenTypeFilterData _evergreenTypeFilter;
    public EvergreenTypeFilterData EvergreenTypeFilter
    {
      get
      {
        return _evergreenTypeFilter;
      }
      set
      {
        __isset.evergreenTypeFilter = true;
        this._evergreenTypeFilter = value;
      }
    }

    private GemFilterData _gemFilter;
    public GemFilterData GemFilter
    {
      get
      {
        return _gemFilter;
      }
      set
      {
        __isset.gemFilter = true;
        this._gemFilter = value;
      }
    }

    /// <summary>
    /// Wire field 18, a Thrift bool.
    /// </summary>
    private bool _useBaseStatsComparison;
    /// <summary>
    /// True: use the card's base objectPower/objectToughness; false: use the current values
    /// </summary>
    public bool UseBaseStatsComparison
    {
      get
      {
        return _useBaseStatsComparison;
      }
      set
      {
        __isset.useBaseStatsComparison = true;
        this._useBaseStatsComparison = value;
      }
    }

    /// <summary>
    /// Wire field 19. Like every bool here, it is written whenever its flag is set, whatever its
    /// value.
    /// </summary>
    private bool _excludeSelf;
    public bool ExcludeSelf
    {
      get
      {
        return _excludeSelf;
      }
      set
      {
        __isset.excludeSelf = true;
        this._excludeSelf = value;
      }
    }

    /// <summary>
    /// Wire field 20, a Thrift string. It must be non-null to be written; an empty string is
    /// non-null and so is written.
    /// </summary>
    private string _cardId;
    /// <summary>
    /// Exclude this specific card id from counting
    /// </summary>
    public string CardId
    {
      get
      {
        return _cardId;
      }
      // The string reference is stored as given; nothing here trims or checks it.
      set
      {
        __isset.cardId = true;
        this._cardId = value;
      }
    }

    /// <summary>
    /// Wire field 21, another ComparisonValue handled like Count.
    /// </summary>
    private ComparisonValue _energized;
    public ComparisonValue Energized
    {
      get
      {
        return _energized;
      }
      set
      {
        __isset.energized = true;
        this._energized = value;
      }
    }

    /// <summary>
    /// Wire field 22, an enum sent as a 32-bit integer.
    /// </summary>
    private VariableCountType _variableCount;
    public VariableCountType VariableCount
    {
      get
      {
        return _variableCount;
      }
      set
      {
        __isset.variableCount = true;
        this._variableCount = value;
      }
    }

    /// <summary>
    /// Wire field 23, sent as a Thrift double, the only floating-point field in the struct.
    /// </summary>
    private double _variableCountMultiplier;
    public double VariableCountMultiplier
    {
      get
      {
        return _variableCountMultiplier;
      }
      // Zero is a valid assignment and is written like any other value once this flag is set.
      set
      {
        __isset.variableCountMultiplier = true;
        this._variableCountMultiplier = value;
      }
    }

    /// <summary>
    /// Wire field 24, a ComparisonValue.
    /// </summary>
    private ComparisonValue _numberOfReinforcements;
    public ComparisonValue NumberOfReinforcements
    {
      get
      {
        return _numberOfReinforcements;
      }
      set
      {
        __isset.numberOfReinforcements = true;
        this._numberOfReinforcements = value;
      }
    }

    /// <summary>
    /// Wire field 25, an enum carried as a 32-bit integer.
    /// </summary>
    private BuffedFilterType _buffedFilterType;
    public BuffedFilterType BuffedFilterType
    {
      get
      {
        return _buffedFilterType;
      }
      set
      {
        __isset.buffedFilterType = true;
        this._buffedFilterType = value;
      }
    }

    /// <summary>
    /// Wire field 26, a list of enum values each encoded as a 32-bit integer. Its element order is
    /// kept as is on both read and write.
    /// </summary>
    private List<VariableCountType> _sortParams;
    public List<VariableCountType> SortParams
    {
      get
      {
        return _sortParams;
      }
      // The caller's list object is stored by reference, so elements added or removed after this
      // assignment appear in the next Write.
      set
      {
        __isset.sortParams = true;
        this._sortParams = value;
      }
    }

    /// <summary>
    /// Wire field 27, an enum carried as a 32-bit integer.
    /// </summary>
    private MultiplierType _multiplierType;
    public MultiplierType MultiplierType
    {
      get
      {
        return _multiplierType;
      }
      set
      {
        __isset.multiplierType = true;
        this._multiplierType = value;
      }
    }

    /// <summary>
    /// Wire field 28, a Thrift bool.
    /// </summary>
    private bool _onlyShowDistinctCards;
    public bool OnlyShowDistinctCards
    {
      get
      {
        return _onlyShowDistinctCards;
      }
      set
      {
        __isset.onlyShowDistinctCards = true;
        this._onlyShowDistinctCards = value;
      }
    }

    /// <summary>
    /// Wire field 29, an enum carried as a 32-bit integer.
    /// </summary>
    private HistoricFilterType _historicFilterType;
    public HistoricFilterType HistoricFilterType
    {
      get
      {
        return _historicFilterType;
      }
      set
      {
        __isset.historicFilterType = true;
        this._historicFilterType = value;
      }
    }

    /// <summary>
    /// Wire field 30, a ComparisonValue.
    /// </summary>
    private ComparisonValue _convertedCostRemaining;
    public ComparisonValue ConvertedCostRemaining
    {
      get
      {
        return _convertedCostRemaining;
      }
      set
      {
        __isset.convertedCostRemaining = true;
        this._convertedCostRemaining = value;
      }
    }

    /// <summary>
    /// Wire fields 31 and 32 are both enums carried as 32-bit integers.
    /// </summary>
    private AutoCastFilterType _autoCastFilterType;
    public AutoCastFilterType AutoCastFilterType
    {
      get
      {
        return _autoCastFilterType;
      }
      set
      {
        __isset.autoCastFilterType = true;
        this._autoCastFilterType = value;
      }
    }

    private ReadyToCastFilterType _readyToCastFilterType;
    public ReadyToCastFilterType ReadyToCastFilterType
    {
      get
      {
        return _readyToCastFilterType;
      }
      set
      {
        __isset.readyToCastFilterType = true;
        this._readyToCastFilterType = value;
      }
    }

    /// <summary>
    /// Wire field 33. The property has the same name as its type, so later code qualifies it with
    /// this. to make clear the property is meant.
    /// </summary>
    private ClampVariableData _clampVariableData;
    public ClampVariableData ClampVariableData
    {
      get
      {
        return _clampVariableData;
      }
      set
      {
        __isset.clampVariableData = true;
        this._clampVariableData = value;
      }
    }

    /// <summary>
    /// Wire field 34, a ComparisonValue.
    /// </summary>
    private ComparisonValue _activated;
    public ComparisonValue Activated
    {
      get
      {
        return _activated;
      }
      set
      {
        __isset.activated = true;
        this._activated = value;
      }
    }

    /// <summary>
    /// Wire field 35, a list of nested structs. Like SortParams, the list is held by reference
    /// rather than copied.
    /// </summary>
    private List<LocalizationVarLinkData> _localizationVarLink;
    public List<LocalizationVarLinkData> LocalizationVarLink
    {
      get
      {
        return _localizationVarLink;
      }
      set
      {
        __isset.localizationVarLink = true;
        this._localizationVarLink = value;
      }
    }

    /// <summary>
    /// Wire field 36, a Thrift bool.
    /// </summary>
    private bool _doNotReplenishLibrary;
    public bool DoNotReplenishLibrary
    {
      get
      {
        return _doNotReplenishLibrary;
      }
      set
      {
        __isset.doNotReplenishLibrary = true;
        this._doNotReplenishLibrary = value;
      }
    }

    /// <summary>
    /// Wire field 37, a ComparisonValue.
    /// </summary>
    private ComparisonValue _convertedCostAccumulated;
    public ComparisonValue ConvertedCostAccumulated
    {
      get
      {
        return _convertedCostAccumulated;
      }
      set
      {
        __isset.convertedCostAccumulated = true;
        this._convertedCostAccumulated = value;
      }
    }

    /// <summary>
    /// Wire field 38. It uses the same enum as LocationType but is a separate field with its own
    /// flag, so either can be present without the other.
    /// </summary>
    private LocationType _lastLocationType;
    public LocationType LastLocationType
    {
      get
      {
        return _lastLocationType;
      }
      set
      {
        __isset.lastLocationType = true;
        this._lastLocationType = value;
      }
    }

    /// <summary>
    /// Wire field 39. It shares the ControlType enum with field 1 but is stored and flagged
    /// independently.
    /// </summary>
    private ControlType _abilityControlType;
    public ControlType AbilityControlType
    {
      get
      {
        return _abilityControlType;
      }
      set
      {
        __isset.abilityControlType = true;
        this._abilityControlType = value;
      }
    }

    /// <summary>
    /// Wire field 40, a Thrift bool.
    /// </summary>
    private bool _extraBoolValue;
    public bool ExtraBoolValue
    {
      get
      {
        return _extraBoolValue;
      }
      set
      {
        __isset.extraBoolValue = true;
        this._extraBoolValue = value;
      }
    }

    /// <summary>
    /// Wire field 41, the highest ID handled; it is the last field Write emits before the stop
    /// marker.
    /// </summary>
    private CardTagFilterData _cardTagFilter;
    public CardTagFilterData CardTagFilter
    {
      get
      {
        return _cardTagFilter;
      }
      set
      {
        __isset.cardTagFilter = true;
        this._cardTagFilter = value;
      }
    }


    /// <summary>
    /// Public and mutable: callers may set or clear flags directly, which changes what Write emits
    /// without touching the stored values. Because Isset is a struct, copying it yields an
    /// independent snapshot of the flags.
    /// </summary>
    public Isset __isset;

    /// <summary>
    /// Decodes one struct from the protocol into this instance. Fields absent from the stream are
    /// left untouched, so reading into a reused instance keeps its earlier values and flags for
    /// those fields. If a field ID appears twice, the later occurrence replaces the earlier one.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      // Consumes the struct header; it must pair with the ReadStructEnd after the loop for the
      // protocol to stay aligned.
      iprot.ReadStructBegin();
      // Loops once per field until the stop marker; field order in the stream does not matter
      // because dispatch is by ID.
      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        // The stop marker is written by Write after the last field, so reaching it means the
        // struct is complete.
        if (field.Type == TType.Stop) { 
          break;
        }
        // Selects the target by numeric ID, not by name. Renaming a property is safe for the wire,
        // but changing an ID breaks compatibility with data already written.
        switch (field.ID)
        {
          case 1:
            // A matching ID with the wrong wire type is not an error. For example, field 1
            // arriving as a string is skipped, and ControlType and its flag keep their prior
            // state.
            if (field.Type == TType.I32) {
              // Assigning through the property raises __isset.controlType, so the decoded value is
              // written again on a later Write.
              ControlType = (ControlType)iprot.ReadI32();
            } else { 
              // Skip consumes the whole value of the given type, including nested structs or
              // lists, so the next ReadFieldBegin lands on the following field.
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              LocationType = (LocationType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // IDs 3 to 6 have no case, so such fields fall through to the default branch and are
          // discarded.
          case 7:
            if (field.Type == TType.Struct) {
              // A new nested instance is created before reading, replacing any earlier
              // ComparisonValue instead of merging into it.
              Count = new ComparisonValue();
              // The nested Read consumes everything up to that struct's own stop marker, leaving
              // the outer loop positioned at the next field of FilterData.
              Count.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.Struct) {
              Power = new ComparisonValue();
              Power.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.Struct) {
              Toughness = new ComparisonValue();
              Toughness.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.Struct) {
              ConvertedCost = new ComparisonValue();
              ConvertedCost.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.Struct) {
              Counters = new ComparisonValue();
              Counters.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.Struct) {
              CardTypeFilter = new CardTypeFilterData();
              CardTypeFilter.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == TType.Struct) {
              CardSubTypeFilter = new CardSubTypeFilterData();
              CardSubTypeFilter.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == TType.Struct) {
              ManaColorFilter = new ManaColorFilterData();
              ManaColorFilter.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 16:
            if (field.Type == TType.Struct) {
              EvergreenTypeFilter = new EvergreenTypeFilterData();
              EvergreenTypeFilter.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 17:
            if (field.Type == TType.Struct) {
              GemFilter = new GemFilterData();
              GemFilter.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 18:
            // Bools are accepted only when the wire type is Bool; a 0 or 1 sent as an integer is
            // skipped.
            if (field.Type == TType.Bool) {
              UseBaseStatsComparison = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 19:
            if (field.Type == TType.Bool) {
              ExcludeSelf = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 20:
            // A string field replaces CardId; the text is stored exactly as the protocol returns
            // it.
            if (field.Type == TType.String) {
              CardId = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 21:
            if (field.Type == TType.Struct) {
              Energized = new ComparisonValue();
              Energized.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 22:
            if (field.Type == TType.I32) {
              VariableCount = (VariableCountType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 23:
            // Only a Double wire type is accepted; an integer-typed field 23 is skipped rather
            // than converted.
            if (field.Type == TType.Double) {
              VariableCountMultiplier = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 24:
            if (field.Type == TType.Struct) {
              NumberOfReinforcements = new ComparisonValue();
              NumberOfReinforcements.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 25:
            if (field.Type == TType.I32) {
              BuffedFilterType = (BuffedFilterType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 26:
            if (field.Type == TType.List) {
              {
                // A fresh list is assigned before any element is read, so a list decoded earlier
                // is replaced entirely. An empty list on the wire still yields a non-null,
                // flagged, empty list.
                SortParams = new List<VariableCountType>();
                // The list header gives the element count, which bounds the loop below. The
                // element type in the header is not checked, so each element is read as a 32-bit
                // integer.
                TList _list0 = iprot.ReadListBegin();
                for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                {
                  VariableCountType _elem2;
                  // Each integer is cast to the enum without range checking, matching how scalar
                  // enum fields are read.
                  _elem2 = (VariableCountType)iprot.ReadI32();
                  SortParams.Add(_elem2);
                }
                // Closes the list; it must pair with ReadListBegin so the protocol stays aligned
                // with the next field.
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 27:
            if (field.Type == TType.I32) {
              MultiplierType = (MultiplierType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 28:
            if (field.Type == TType.Bool) {
              OnlyShowDistinctCards = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 29:
            if (field.Type == TType.I32) {
              HistoricFilterType = (HistoricFilterType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 30:
            if (field.Type == TType.Struct) {
              ConvertedCostRemaining = new ComparisonValue();
              ConvertedCostRemaining.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 31:
            if (field.Type == TType.I32) {
              AutoCastFilterType = (AutoCastFilterType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 32:
            if (field.Type == TType.I32) {
              ReadyToCastFilterType = (ReadyToCastFilterType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 33:
            if (field.Type == TType.Struct) {
              // Creates and reads into the property rather than the type, which this. makes
              // explicit given the shared name.
              this.ClampVariableData = new ClampVariableData();
              this.ClampVariableData.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 34:
            if (field.Type == TType.Struct) {
              Activated = new ComparisonValue();
              Activated.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 35:
            if (field.Type == TType.List) {
              {
                // As with SortParams, the list is replaced, not appended to, whenever field 35 is
                // present.
                LocalizationVarLink = new List<LocalizationVarLinkData>();
                TList _list3 = iprot.ReadListBegin();
                for( int _i4 = 0; _i4 < _list3.Count; ++_i4)
                {
                  LocalizationVarLinkData _elem5;
                  // Each element gets its own new instance, read in place from the stream before
                  // being added in wire order.
                  _elem5 = new LocalizationVarLinkData();
                  _elem5.Read(iprot);
                  LocalizationVarLink.Add(_elem5);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 36:
            if (field.Type == TType.Bool) {
              DoNotReplenishLibrary = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 37:
            if (field.Type == TType.Struct) {
              ConvertedCostAccumulated = new ComparisonValue();
              ConvertedCostAccumulated.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 38:
            if (field.Type == TType.I32) {
              LastLocationType = (LocationType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 39:
            if (field.Type == TType.I32) {
              AbilityControlType = (ControlType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 40:
            if (field.Type == TType.Bool) {
              ExtraBoolValue = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 41:
            if (field.Type == TType.Struct) {
              CardTagFilter = new CardTagFilterData();
              CardTagFilter.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs are skipped rather than rejected, so data carrying fields this class does
          // not know still decodes the known ones.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Runs after every field, whether it was decoded or skipped, keeping the protocol's
        // per-field bookkeeping balanced.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Encodes this instance as one struct. With forceIsSet false, only flagged fields are written.
    /// With forceIsSet true, every enum, bool and double field is written even if never assigned,
    /// using its default, while reference fields are still written only when non-null. Fields go
    /// out in ascending ID order, which Read does not depend on.
    /// </summary>
    public void Write(TProtocol oprot, bool forceIsSet = false) {
      // The struct name is passed to the protocol; the field IDs, not the names, are what Read
      // matches on.
      TStruct struc = new TStruct("FilterData");
      oprot.WriteStructBegin(struc);
      // One TField is reused for every field; its name, type and ID are overwritten before each
      // WriteFieldBegin, so all three must be set each time.
      TField field = new TField();
      // Value-type fields need only the flag or forceIsSet; there is no null to guard against.
      if (__isset.controlType || forceIsSet) {
        field.Name = "controlType";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)ControlType);
        oprot.WriteFieldEnd();
      }
      if (__isset.locationType || forceIsSet) {
        field.Name = "locationType";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)LocationType);
        oprot.WriteFieldEnd();
      }
      // The null test comes first, so forceIsSet cannot push a null struct onto the wire. For
      // example, a fresh instance written with forceIsSet true emits ControlType as 0 but omits
      // Count entirely.
      if (Count != null && (__isset.count || forceIsSet)) {
        field.Name = "count";
        field.Type = TType.Struct;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        // The nested Write is called with only the protocol, so forceIsSet is not passed down to
        // nested structs.
        Count.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (Power != null && (__isset.power || forceIsSet)) {
        field.Name = "power";
        field.Type = TType.Struct;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        Power.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (Toughness != null && (__isset.toughness || forceIsSet)) {
        field.Name = "toughness";
        field.Type = TType.Struct;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        Toughness.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (ConvertedCost != null && (__isset.convertedCost || forceIsSet)) {
        field.Name = "convertedCost";
        field.Type = TType.Struct;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        ConvertedCost.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (Counters != null && (__isset.counters || forceIsSet)) {
        field.Name = "counters";
        field.Type = TType.Struct;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        Counters.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (CardTypeFilter != null && (__isset.cardTypeFilter || forceIsSet)) {
        field.Name = "cardTypeFilter";
        field.Type = TType.Struct;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        CardTypeFilter.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (CardSubTypeFilter != null && (__isset.cardSubTypeFilter || forceIsSet)) {
        field.Name = "cardSubTypeFilter";
        field.Type = TType.Struct;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        CardSubTypeFilter.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (ManaColorFilter != null && (__isset.manaColorFilter || forceIsSet)) {
        field.Name = "manaColorFilter";
        field.Type = TType.Struct;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        ManaColorFilter.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (EvergreenTypeFilter != null && (__isset.evergreenTypeFilter || forceIsSet)) {
        field.Name = "evergreenTypeFilter";
        field.Type = TType.Struct;
        field.ID = 16;
        oprot.WriteFieldBegin(field);
        EvergreenTypeFilter.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (GemFilter != null && (__isset.gemFilter || forceIsSet)) {
        field.Name = "gemFilter";
        field.Type = TType.Struct;
        field.ID = 17;
        oprot.WriteFieldBegin(field);
        GemFilter.Write(oprot);
        oprot.WriteFieldEnd();
      }
      // A bool is written whenever its flag is set, including an explicit false, which lets a
      // reader tell false from absent.
      if (__isset.useBaseStatsComparison || forceIsSet) {
        field.Name = "useBaseStatsComparison";
        field.Type = TType.Bool;
        field.ID = 18;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(UseBaseStatsComparison);
        oprot.WriteFieldEnd();
      }
      if (__isset.excludeSelf || forceIsSet) {
        field.Name = "excludeSelf";
        field.Type = TType.Bool;
        field.ID = 19;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(ExcludeSelf);
        oprot.WriteFieldEnd();
      }
      // A null CardId is omitted even if its flag is set.
      if (CardId != null && (__isset.cardId || forceIsSet)) {
        field.Name = "cardId";
        field.Type = TType.String;
        field.ID = 20;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(CardId);
        oprot.WriteFieldEnd();
      }
      if (Energized != null && (__isset.energized || forceIsSet)) {
        field.Name = "energized";
        field.Type = TType.Struct;
        field.ID = 21;
        oprot.WriteFieldBegin(field);
        Energized.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (__isset.variableCount || forceIsSet) {
        field.Name = "variableCount";
        field.Type = TType.I32;
        field.ID = 22;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)VariableCount);
        oprot.WriteFieldEnd();
      }
      // The double is written as is, including 0.0 when only forceIsSet applies.
      if (__isset.variableCountMultiplier || forceIsSet) {
        field.Name = "variableCountMultiplier";
        field.Type = TType.Double;
        field.ID = 23;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(VariableCountMultiplier);
        oprot.WriteFieldEnd();
      }
      if (NumberOfReinforcements != null && (__isset.numberOfReinforcements || forceIsSet)) {
        field.Name = "numberOfReinforcements";
        field.Type = TType.Struct;
        field.ID = 24;
        oprot.WriteFieldBegin(field);
        NumberOfReinforcements.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (__isset.buffedFilterType || forceIsSet) {
        field.Name = "buffedFilterType";
        field.Type = TType.I32;
        field.ID = 25;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)BuffedFilterType);
        oprot.WriteFieldEnd();
      }
      // A list field requires a non-null list. An empty but non-null list is still written, as a
      // header with count 0.
      if (SortParams != null && (__isset.sortParams || forceIsSet)) {
        field.Name = "sortParams";
        field.Type = TType.List;
        field.ID = 26;
        oprot.WriteFieldBegin(field);
        {
          // The list header records element type I32 and the current count; the loop below must
          // emit exactly that many elements for a reader to stay aligned.
          oprot.WriteListBegin(new TList(TType.I32, SortParams.Count));
          foreach (VariableCountType _iter6 in SortParams)
          {
            // Each enum is written as its underlying integer, the inverse of the cast in Read.
            oprot.WriteI32((int)_iter6);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.multiplierType || forceIsSet) {
        field.Name = "multiplierType";
        field.Type = TType.I32;
        field.ID = 27;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)MultiplierType);
        oprot.WriteFieldEnd();
      }
      if (__isset.onlyShowDistinctCards || forceIsSet) {
        field.Name = "onlyShowDistinctCards";
        field.Type = TType.Bool;
        field.ID = 28;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(OnlyShowDistinctCards);
        oprot.WriteFieldEnd();
      }
      if (__isset.historicFilterType || forceIsSet) {
        field.Name = "historicFilterType";
        field.Type = TType.I32;
        field.ID = 29;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)HistoricFilterType);
        oprot.WriteFieldEnd();
      }
      if (ConvertedCostRemaining != null && (__isset.convertedCostRemaining || forceIsSet)) {
        field.Name = "convertedCostRemaining";
        field.Type = TType.Struct;
        field.ID = 30;
        oprot.WriteFieldBegin(field);
        ConvertedCostRemaining.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (__isset.autoCastFilterType || forceIsSet) {
        field.Name = "autoCastFilterType";
        field.Type = TType.I32;
        field.ID = 31;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)AutoCastFilterType);
        oprot.WriteFieldEnd();
      }
      if (__isset.readyToCastFilterType || forceIsSet) {
        field.Name = "readyToCastFilterType";
        field.Type = TType.I32;
        field.ID = 32;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)ReadyToCastFilterType);
        oprot.WriteFieldEnd();
      }
      // Qualified with this. so the property, not the type of the same name, is tested and
      // written.
      if (this.ClampVariableData != null && (__isset.clampVariableData || forceIsSet)) {
        field.Name = "clampVariableData";
        field.Type = TType.Struct;
        field.ID = 33;
        oprot.WriteFieldBegin(field);
        this.ClampVariableData.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (Activated != null && (__isset.activated || forceIsSet)) {
        field.Name = "activated";
        field.Type = TType.Struct;
        field.ID = 34;
        oprot.WriteFieldBegin(field);
        Activated.Write(oprot);
        oprot.WriteFieldEnd();
      }
      // Same rule as SortParams: non-null and flagged or forced, with an empty list written as a
      // zero-length list.
      if (LocalizationVarLink != null && (__isset.localizationVarLink || forceIsSet)) {
        field.Name = "localizationVarLink";
        field.Type = TType.List;
        field.ID = 35;
        oprot.WriteFieldBegin(field);
        {
          // The header declares Struct elements and the list's current count; each element then
          // writes itself in full.
          oprot.WriteListBegin(new TList(TType.Struct, LocalizationVarLink.Count));
          foreach (LocalizationVarLinkData _iter7 in LocalizationVarLink)
          {
            _iter7.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.doNotReplenishLibrary || forceIsSet) {
        field.Name = "doNotReplenishLibrary";
        field.Type = TType.Bool;
        field.ID = 36;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(DoNotReplenishLibrary);
        oprot.WriteFieldEnd();
      }
      if (ConvertedCostAccumulated != null && (__isset.convertedCostAccumulated || forceIsSet)) {
        field.Name = "convertedCostAccumulated";
        field.Type = TType.Struct;
        field.ID = 37;
        oprot.WriteFieldBegin(field);
        ConvertedCostAccumulated.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (__isset.lastLocationType || forceIsSet) {
        field.Name = "lastLocationType";
        field.Type = TType.I32;
        field.ID = 38;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)LastLocationType);
        oprot.WriteFieldEnd();
      }
      if (__isset.abilityControlType || forceIsSet) {
        field.Name = "abilityControlType";
        field.Type = TType.I32;
        field.ID = 39;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)AbilityControlType);
        oprot.WriteFieldEnd();
      }
      if (__isset.extraBoolValue || forceIsSet) {
        field.Name = "extraBoolValue";
        field.Type = TType.Bool;
        field.ID = 40;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(ExtraBoolValue);
        oprot.WriteFieldEnd();
      }
      if (CardTagFilter != null && (__isset.cardTagFilter || forceIsSet)) {
        field.Name = "cardTagFilter";
        field.Type = TType.Struct;
        field.ID = 41;
        oprot.WriteFieldBegin(field);
        CardTagFilter.Write(oprot);
        oprot.WriteFieldEnd();
      }
      // The stop marker is what ends the field loop in Read; without it a reader would try to
      // parse the next bytes as another field.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Builds a one-line description listing only fields whose flags are set, in ID order, as
    /// "Name: value" pairs. It ignores forceIsSet semantics entirely, so a fresh instance prints
    /// just the empty parentheses.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("FilterData(");
      // Tracks whether a pair has been appended yet, so separators go only between pairs. For
      // example, with just ControlType and ExcludeSelf set, the result is the type name, then
      // "ControlType: " and its enum name, ", ExcludeSelf: True", and a closing parenthesis.
      bool __first = true;
      if (__isset.controlType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ControlType: ");
        // Appending an enum prints its member name, or the number when no member matches.
        __sb.Append(ControlType);
      }
      if (__isset.locationType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("LocationType: ");
        __sb.Append(LocationType);
      }
      // As in Write, a flagged but null reference is left out rather than printed.
      if (Count != null && __isset.count) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Count: ");
        // The outer check already guarantees non-null here, so the "<null>" text is not produced
        // on this path.
        __sb.Append(Count== null ? "<null>" : Count.ToString());
      }
      if (Power != null && __isset.power) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Power: ");
        __sb.Append(Power== null ? "<null>" : Power.ToString());
      }
      if (Toughness != null && __isset.toughness) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Toughness: ");
        __sb.Append(Toughness== null ? "<null>" : Toughness.ToString());
      }
      if (ConvertedCost != null && __isset.convertedCost) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ConvertedCost: ");
        __sb.Append(ConvertedCost== null ? "<null>" : ConvertedCost.ToString());
      }
      if (Counters != null && __isset.counters) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Counters: ");
        __sb.Append(Counters== null ? "<null>" : Counters.ToString());
      }
      if (CardTypeFilter != null && __isset.cardTypeFilter) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CardTypeFilter: ");
        __sb.Append(CardTypeFilter== null ? "<null>" : CardTypeFilter.ToString());
      }
      if (CardSubTypeFilter != null && __isset.cardSubTypeFilter) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CardSubTypeFilter: ");
        __sb.Append(CardSubTypeFilter== null ? "<null>" : CardSubTypeFilter.ToString());
      }
      if (ManaColorFilter != null && __isset.manaColorFilter) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ManaColorFilter: ");
        __sb.Append(ManaColorFilter== null ? "<null>" : ManaColorFilter.ToString());
      }
      if (EvergreenTypeFilter != null && __isset.evergreenTypeFilter) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("EvergreenTypeFilter: ");
        __sb.Append(EvergreenTypeFilter== null ? "<null>" : EvergreenTypeFilter.ToString());
      }
      if (GemFilter != null && __isset.gemFilter) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("GemFilter: ");
        __sb.Append(GemFilter== null ? "<null>" : GemFilter.ToString());
      }
      if (__isset.useBaseStatsComparison) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UseBaseStatsComparison: ");
        // Bools print as True or False through StringBuilder's bool overload.
        __sb.Append(UseBaseStatsComparison);
      }
      if (__isset.excludeSelf) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ExcludeSelf: ");
        __sb.Append(ExcludeSelf);
      }
      if (CardId != null && __isset.cardId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CardId: ");
        // The string is appended raw, without quotes, so an empty CardId shows as nothing after
        // the label.
        __sb.Append(CardId);
      }
      if (Energized != null && __isset.energized) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Energized: ");
        __sb.Append(Energized== null ? "<null>" : Energized.ToString());
      }
      if (__isset.variableCount) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("VariableCount: ");
        __sb.Append(VariableCount);
      }
      if (__isset.variableCountMultiplier) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("VariableCountMultiplier: ");
        // The double is formatted by StringBuilder's double overload, which uses the current
        // culture, so the decimal separator can vary by locale.
        __sb.Append(VariableCountMultiplier);
      }
      if (NumberOfReinforcements != null && __isset.numberOfReinforcements) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NumberOfReinforcements: ");
        __sb.Append(NumberOfReinforcements== null ? "<null>" : NumberOfReinforcements.ToString());
      }
      if (__isset.buffedFilterType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("BuffedFilterType: ");
        __sb.Append(BuffedFilterType);
      }
      if (SortParams != null && __isset.sortParams) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SortParams: ");
        // The list is appended as an object, so what appears is whatever that list's own ToString
        // returns.
        __sb.Append(SortParams);
      }
      if (__isset.multiplierType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MultiplierType: ");
        __sb.Append(MultiplierType);
      }
      if (__isset.onlyShowDistinctCards) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OnlyShowDistinctCards: ");
        __sb.Append(OnlyShowDistinctCards);
      }
      if (__isset.historicFilterType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("HistoricFilterType: ");
        __sb.Append(HistoricFilterType);
      }
      if (ConvertedCostRemaining != null && __isset.convertedCostRemaining) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ConvertedCostRemaining: ");
        __sb.Append(ConvertedCostRemaining== null ? "<null>" : ConvertedCostRemaining.ToString());
      }
      if (__isset.autoCastFilterType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AutoCastFilterType: ");
        __sb.Append(AutoCastFilterType);
      }
      if (__isset.readyToCastFilterType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ReadyToCastFilterType: ");
        __sb.Append(ReadyToCastFilterType);
      }
      if (this.ClampVariableData != null && __isset.clampVariableData) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ClampVariableData: ");
        // The nested value is appended as an object, which calls its ToString; the null check
        // above keeps this from printing nothing.
        __sb.Append(this.ClampVariableData);
      }
      if (Activated != null && __isset.activated) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Activated: ");
        __sb.Append(Activated== null ? "<null>" : Activated.ToString());
      }
      if (LocalizationVarLink != null && __isset.localizationVarLink) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("LocalizationVarLink: ");
        __sb.Append(LocalizationVarLink);
      }
      if (__isset.doNotReplenishLibrary) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DoNotReplenishLibrary: ");
        __sb.Append(DoNotReplenishLibrary);
      }
      if (ConvertedCostAccumulated != null && __isset.convertedCostAccumulated) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ConvertedCostAccumulated: ");
        __sb.Append(ConvertedCostAccumulated== null ? "<null>" : ConvertedCostAccumulated.ToString());
      }
      if (__isset.lastLocationType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("LastLocationType: ");
        __sb.Append(LastLocationType);
      }
      if (__isset.abilityControlType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AbilityControlType: ");
        __sb.Append(AbilityControlType);
      }
      if (__isset.extraBoolValue) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ExtraBoolValue: ");
        __sb.Append(ExtraBoolValue);
      }
      if (CardTagFilter != null && __isset.cardTagFilter) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CardTagFilter: ");
        __sb.Append(CardTagFilter== null ? "<null>" : CardTagFilter.ToString());
      }
      // The closing parenthesis is added even when no field was printed.
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
