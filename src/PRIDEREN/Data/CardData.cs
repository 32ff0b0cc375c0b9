/*
 * Carries the catalogue record for one card: identity strings, lists of types and subtypes, rarity
 * and series enums, costs, display flags, inventory strings, a string-to-string map of precomputed
 * values, and lists of localization variables and tags. It is a Thrift struct with field IDs 1 to
 * 22. Read fills it through property setters that raise the matching __isset flags, and Write and
 * ToString use those flags to include only assigned fields. Lists and the map are read into
 * freshly created collections and written as a count header followed by their elements.
 * GetPreProcessedDataInt reads the map and turns a stored string into an int, with a fallback.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace PRIDEREN.Data
{
[Serializable]
public class CardData : TBase, IComponent, ICloneable
{
  private string _id;
  private string _title;
  /// <summary>
  /// Each element is a CardType carried on the wire as a 32-bit integer; order and duplicates are
  /// kept exactly as read.
  /// </summary>
  private List<CardType> _types;
  private List<CardSubType> _subTypes;
  private Rarity _rarity;
  private SeriesType _series;
  private string _staticID;
  private string _transformId;
  private CardTransformType _transformType;
  private CardInternalStatus _internalStatus;
  private SubRarity _subRarity;
  /// <summary>
  /// Uses the same element type and list encoding as SubTypes, under its own field ID 12.
  /// </summary>
  private List<CardSubType> _bandingTargets;
  /// <summary>
  /// No range check is made on read or write. An unset cost reads back as 0 and is not written,
  /// whereas an assigned 0 is written.
  /// </summary>
  private int _convokeCost;
  private int _cycleCost;
  /// <summary>
  /// Bools default to false, and __isset tells an explicit false apart from a value that was never
  /// assigned.
  /// </summary>
  private bool _forceShowMana;
  private string _inventoryString;
  private string _inventoryFullscreenString;
  /// <summary>
  /// Values are kept as text and parsed on demand by GetPreProcessedDataInt. When a key repeats in
  /// the stream, its last value wins.
  /// </summary>
  private Dictionary<string, string> _preProcessedData;
  private List<string> _localizationVariables;
  private List<string> _tags;
  private bool _cantReinforce;
  /// <summary>
  /// Field 22 is the highest ID in use; a new field needs an unused number in both Read and Write.
  /// </summary>
  private int _cardPower;

  public string Id
  {
    get
    {
      return _id;
    }
    set
    {
      __isset.id = true;
      this._id = value;
    }
  }

  public string Title
  {
    get
    {
      return _title;
    }
    set
    {
      __isset.title = true;
      this._title = value;
    }
  }

  public List<CardType> Types
  {
    get
    {
      return _types;
    }
    set
    {
      // Stores the caller's list reference itself, so later changes to that list show here and in
      // the next Write.
      __isset.types = true;
      this._types = value;
    }
  }

  public List<CardSubType> SubTypes
  {
    get
    {
      return _subTypes;
    }
    set
    {
      __isset.subTypes = true;
      this._subTypes = value;
    }
  }

  public Rarity Rarity
  {
    get
    {
      return _rarity;
    }
    set
    {
      __isset.rarity = true;
      this._rarity = value;
    }
  }

  public SeriesType Series
  {
    get
    {
      return _series;
    }
    set
    {
      __isset.series = true;
      this._series = value;
    }
  }

  public string StaticID
  {
    get
    {
      return _staticID;
    }
    set
    {
      __isset.staticID = true;
      this._staticID = value;
    }
  }

  public string TransformId
  {
    get
    {
      return _transformId;
    }
    set
    {
      __isset.transformId = true;
      this._transformId = value;
    }
  }

  public CardTransformType TransformType
  {
    get
    {
      return _transformType;
    }
    set
    {
      __isset.transformType = true;
      this._transformType = value;
    }
  }

  public CardInternalStatus InternalStatus
  {
    get
    {
      return _internalStatus;
    }
    set
    {
      __isset.internalStatus = true;
      this._internalStatus = value;
    }
  }

  public SubRarity SubRarity
  {
    get
    {
      return _subRarity;
    }
    set
    {
      __isset.subRarity = true;
      this._subRarity = value;
    }
  }

  public List<CardSubType> BandingTargets
  {
    get
    {
      return _bandingTargets;
    }
    set
    {
      __isset.bandingTargets = true;
      this._bandingTargets = value;
    }
  }

  public int ConvokeCost
  {
    get
    {
      return _convokeCost;
    }
    set
    {
      __isset.convokeCost = true;
      this._convokeCost = value;
    }
  }

  public int CycleCost
  {
    get
    {
      return _cycleCost;
    }
    set
    {
      __isset.cycleCost = true;
      this._cycleCost = value;
    }
  }

  public bool ForceShowMana
  {
    get
    {
      return _forceShowMana;
    }
    set
    {
      __isset.forceShowMana = true;
      this._forceShowMana = value;
    }
  }

  public string InventoryString
  {
    get
    {
      return _inventoryString;
    }
    set
    {
      __isset.inventoryString = true;
      this._inventoryString = value;
    }
  }

  public string InventoryFullscreenString
  {
    get
    {
      return _inventoryFullscreenString;
    }
    set
    {
      __isset.inventoryFullscreenString = true;
      this._inventoryFullscreenString = value;
    }
  }

  public Dictionary<string, string> PreProcessedData
  {
    get
    {
      return _preProcessedData;
    }
    set
    {
      __isset.preProcessedData = true;
      this._preProcessedData = value;
    }
  }

  public List<string> LocalizationVariables
  {
    get
    {
      return _localizationVariables;
    }
    set
    {
      __isset.localizationVariables = true;
      this._localizationVariables = value;
    }
  }

  public List<string> Tags
  {
    get
    {
      return _tags;
    }
    set
    {
      __isset.tags = true;
      this._tags = value;
    }
  }

  public bool CantReinforce
  {
    get
    {
      return _cantReinforce;
    }
    set
    {
      __isset.cantReinforce = true;
      this._cantReinforce = value;
    }
  }

  public int CardPower
  {
    get
    {
      return _cardPower;
    }
    set
    {
      __isset.cardPower = true;
      this._cardPower = value;
    }
  }


  /// <summary>
  /// There are 22 flags, one per field. Setters only ever turn a flag on, so clearing one takes a
  /// direct write to this public field.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool title;
    public bool types;
    public bool subTypes;
    public bool rarity;
    public bool series;
    public bool staticID;
    public bool transformId;
    public bool transformType;
    public bool internalStatus;
    public bool subRarity;
    public bool bandingTargets;
    public bool convokeCost;
    public bool cycleCost;
    public bool forceShowMana;
    public bool inventoryString;
    public bool inventoryFullscreenString;
    public bool preProcessedData;
    public bool localizationVariables;
    public bool tags;
    public bool cantReinforce;
    public bool cardPower;
  }

  public CardData() {
  }

  /// <summary>
  /// Reads fields in any order until Stop, dispatching on IDs 1 to 22. Fields with a mismatched
  /// wire type and fields with unknown IDs are skipped. A field absent from the stream keeps the
  /// value the object already held, because nothing is reset beforehand.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    while (true)
    {
      TField field = iprot.ReadFieldBegin();
      // A Stop field ends the loop before its ID is examined.
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.String) {
            Id = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.String) {
            Title = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.List) {
            {
              // The list is created and assigned before any element is read, which raises
              // __isset.types even for a count of 0. An empty list in the stream therefore becomes
              // a non-null, flagged empty list that Write emits again.
              Types = new List<CardType>();
              // The header's Count bounds the loop; for example, a count of 3 reads exactly three
              // 32-bit values.
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                CardType _elem3 = default(CardType);
                _elem3 = (CardType)iprot.ReadI32();
                // Adds go into the instance the property already holds, because the list was
                // assigned before the loop.
                Types.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.List) {
            {
              // Follows the same pattern as Types: a fresh list, a header count, and one I32 per
              // subtype.
              SubTypes = new List<CardSubType>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                CardSubType _elem6 = default(CardSubType);
                _elem6 = (CardSubType)iprot.ReadI32();
                SubTypes.Add(_elem6);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Rarity = (Rarity)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            Series = (SeriesType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.String) {
            StaticID = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.String) {
            TransformId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.I32) {
            TransformType = (CardTransformType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.I32) {
            InternalStatus = (CardInternalStatus)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.I32) {
            SubRarity = (SubRarity)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 12:
          if (field.Type == TType.List) {
            {
              // Banding targets reuse the CardSubType encoding, one I32 per element.
              BandingTargets = new List<CardSubType>();
              TList _list7 = iprot.ReadListBegin();
              for( int _i8 = 0; _i8 < _list7.Count; ++_i8)
              {
                CardSubType _elem9 = default(CardSubType);
                _elem9 = (CardSubType)iprot.ReadI32();
                BandingTargets.Add(_elem9);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 13:
          if (field.Type == TType.I32) {
            ConvokeCost = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 14:
          if (field.Type == TType.I32) {
            CycleCost = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 15:
          // Bools are checked against TType.Bool; a field 15 sent as an integer is skipped rather
          // than converted.
          if (field.Type == TType.Bool) {
            ForceShowMana = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 16:
          if (field.Type == TType.String) {
            InventoryString = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 17:
          if (field.Type == TType.String) {
            InventoryFullscreenString = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 18:
          if (field.Type == TType.Map) {
            {
              // A fresh dictionary replaces any earlier one. Each entry is read as a key string
              // followed by its value string.
              PreProcessedData = new Dictionary<string, string>();
              TMap _map10 = iprot.ReadMapBegin();
              for( int _i11 = 0; _i11 < _map10.Count; ++_i11)
              {
                string _key12 = null;
                string _val13 = null;
                _key12 = iprot.ReadString();
                _val13 = iprot.ReadString();
                // The indexer overwrites a repeated key, so a map with duplicate keys keeps the
                // last value and ends up with fewer entries than the header count.
                PreProcessedData[_key12] = _val13;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 19:
          if (field.Type == TType.List) {
            {
              // Localization variables and tags are both string lists, read with one ReadString
              // per element and kept in wire order.
              LocalizationVariables = new List<string>();
              TList _list14 = iprot.ReadListBegin();
              for( int _i15 = 0; _i15 < _list14.Count; ++_i15)
              {
                string _elem16 = null;
                _elem16 = iprot.ReadString();
                LocalizationVariables.Add(_elem16);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 20:
          if (field.Type == TType.List) {
            {
              Tags = new List<string>();
              TList _list17 = iprot.ReadListBegin();
              for( int _i18 = 0; _i18 < _list17.Count; ++_i18)
              {
                string _elem19 = null;
                _elem19 = iprot.ReadString();
                Tags.Add(_elem19);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 21:
          if (field.Type == TType.Bool) {
            CantReinforce = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 22:
          if (field.Type == TType.I32) {
            CardPower = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // IDs outside 1 to 22 land here and are skipped by wire type.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Emits the header, then flagged fields in ascending ID order, then Stop. Strings and
  /// collections must be non-null as well as flagged, while enums, ints and bools need only their
  /// flag. forceIsSet writes all 22 fields.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("CardData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Id != null && __isset.id || forceIsSet) {
      field.Name = "id";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
    }
    if (Title != null && __isset.title || forceIsSet) {
      field.Name = "title";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Title);
      oprot.WriteFieldEnd();
    }
    // The null test must come before the block below reads Types.Count, and && binds tighter than
    // ||.
    if (Types != null && __isset.types || forceIsSet) {
      field.Name = "types";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        // The header carries the element type and count before any element, which is how Read
        // knows how many I32 values to consume; two types give a count of 2 followed by two
        // integers.
        oprot.WriteListBegin(new TList(TType.I32, Types.Count));
        foreach (CardType _iter20 in Types)
        {
          // Each enum is written as its underlying int, so unnamed numbers read earlier survive
          // the round trip.
          oprot.WriteI32((int)_iter20);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (SubTypes != null && __isset.subTypes || forceIsSet) {
      field.Name = "subTypes";
      field.Type = TType.List;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.I32, SubTypes.Count));
        foreach (CardSubType _iter21 in SubTypes)
        {
          oprot.WriteI32((int)_iter21);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // Rarity and Series are written whenever they are flagged, even when the assigned value is 0.
    if (__isset.rarity || forceIsSet) {
      field.Name = "rarity";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Rarity);
      oprot.WriteFieldEnd();
    }
    if (__isset.series || forceIsSet) {
      field.Name = "series";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Series);
      oprot.WriteFieldEnd();
    }
    if (StaticID != null && __isset.staticID || forceIsSet) {
      field.Name = "staticID";
      field.Type = TType.String;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(StaticID);
      oprot.WriteFieldEnd();
    }
    if (TransformId != null && __isset.transformId || forceIsSet) {
      field.Name = "transformId";
      field.Type = TType.String;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(TransformId);
      oprot.WriteFieldEnd();
    }
    if (__isset.transformType || forceIsSet) {
      field.Name = "transformType";
      field.Type = TType.I32;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)TransformType);
      oprot.WriteFieldEnd();
    }
    if (__isset.internalStatus || forceIsSet) {
      field.Name = "internalStatus";
      field.Type = TType.I32;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)InternalStatus);
      oprot.WriteFieldEnd();
    }
    if (__isset.subRarity || forceIsSet) {
      field.Name = "subRarity";
      field.Type = TType.I32;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)SubRarity);
      oprot.WriteFieldEnd();
    }
    if (BandingTargets != null && __isset.bandingTargets || forceIsSet) {
      field.Name = "bandingTargets";
      field.Type = TType.List;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.I32, BandingTargets.Count));
        foreach (CardSubType _iter22 in BandingTargets)
        {
          oprot.WriteI32((int)_iter22);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // Costs go out exactly as stored, with no range check, so negative values are sent unchanged.
    if (__isset.convokeCost || forceIsSet) {
      field.Name = "convokeCost";
      field.Type = TType.I32;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(ConvokeCost);
      oprot.WriteFieldEnd();
    }
    if (__isset.cycleCost || forceIsSet) {
      field.Name = "cycleCost";
      field.Type = TType.I32;
      field.ID = 14;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(CycleCost);
      oprot.WriteFieldEnd();
    }
    // Written under TType.Bool, which matches the Bool check that Read applies to field 15.
    if (__isset.forceShowMana || forceIsSet) {
      field.Name = "forceShowMana";
      field.Type = TType.Bool;
      field.ID = 15;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(ForceShowMana);
      oprot.WriteFieldEnd();
    }
    if (InventoryString != null && __isset.inventoryString || forceIsSet) {
      field.Name = "inventoryString";
      field.Type = TType.String;
      field.ID = 16;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(InventoryString);
      oprot.WriteFieldEnd();
    }
    if (InventoryFullscreenString != null && __isset.inventoryFullscreenString || forceIsSet) {
      field.Name = "inventoryFullscreenString";
      field.Type = TType.String;
      field.ID = 17;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(InventoryFullscreenString);
      oprot.WriteFieldEnd();
    }
    if (PreProcessedData != null && __isset.preProcessedData || forceIsSet) {
      field.Name = "preProcessedData";
      field.Type = TType.Map;
      field.ID = 18;
      oprot.WriteFieldBegin(field);
      {
        // The header gives the key type, the value type and the entry count, matching the two
        // ReadString calls per entry in Read.
        oprot.WriteMapBegin(new TMap(TType.String, TType.String, PreProcessedData.Count));
        // Enumerates the keys and looks up each value. Entries appear in the dictionary's
        // enumeration order, which need not match the order they were read in.
        foreach (string _iter23 in PreProcessedData.Keys)
        {
          oprot.WriteString(_iter23);
          oprot.WriteString(PreProcessedData[_iter23]);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (LocalizationVariables != null && __isset.localizationVariables || forceIsSet) {
      field.Name = "localizationVariables";
      field.Type = TType.List;
      field.ID = 19;
      oprot.WriteFieldBegin(field);
      {
        // Element type String tells the reader to expect one ReadString per element.
        oprot.WriteListBegin(new TList(TType.String, LocalizationVariables.Count));
        foreach (string _iter24 in LocalizationVariables)
        {
          oprot.WriteString(_iter24);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Tags != null && __isset.tags || forceIsSet) {
      field.Name = "tags";
      field.Type = TType.List;
      field.ID = 20;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.String, Tags.Count));
        foreach (string _iter25 in Tags)
        {
          oprot.WriteString(_iter25);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (__isset.cantReinforce || forceIsSet) {
      field.Name = "cantReinforce";
      field.Type = TType.Bool;
      field.ID = 21;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(CantReinforce);
      oprot.WriteFieldEnd();
    }
    if (__isset.cardPower || forceIsSet) {
      field.Name = "cardPower";
      field.Type = TType.I32;
      field.ID = 22;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(CardPower);
      oprot.WriteFieldEnd();
    }
    // The Stop marker ends the struct; Read's loop relies on it to know where this struct's fields
    // end.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Prints only flagged fields, with Write's null tests. Strings and scalars show their values,
  /// but lists and the dictionary are appended through their own ToString, which for List and
  /// Dictionary gives the type name rather than the elements.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("CardData(");
    // Turns false once a field is printed, after which each field gets a ", " prefix; Id "x" and
    // CardPower 7 give "CardData(Id: x, CardPower: 7)".
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (Title != null && __isset.title) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Title: ");
      __sb.Append(Title);
    }
    if (Types != null && __isset.types) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Types: ");
      __sb.Append(Types);
    }
    if (SubTypes != null && __isset.subTypes) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("SubTypes: ");
      __sb.Append(SubTypes);
    }
    if (__isset.rarity) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Rarity: ");
      __sb.Append(Rarity);
    }
    if (__isset.series) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Series: ");
      __sb.Append(Series);
    }
    if (StaticID != null && __isset.staticID) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("StaticID: ");
      __sb.Append(StaticID);
    }
    if (TransformId != null && __isset.transformId) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("TransformId: ");
      __sb.Append(TransformId);
    }
    if (__isset.transformType) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("TransformType: ");
      __sb.Append(TransformType);
    }
    if (__isset.internalStatus) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("InternalStatus: ");
      __sb.Append(InternalStatus);
    }
    if (__isset.subRarity) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("SubRarity: ");
      __sb.Append(SubRarity);
    }
    if (BandingTargets != null && __isset.bandingTargets) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("BandingTargets: ");
      __sb.Append(BandingTargets);
    }
    if (__isset.convokeCost) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ConvokeCost: ");
      __sb.Append(ConvokeCost);
    }
    if (__isset.cycleCost) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("CycleCost: ");
      __sb.Append(CycleCost);
    }
    if (__isset.forceShowMana) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ForceShowMana: ");
      // A bool is appended as True or False.
      __sb.Append(ForceShowMana);
    }
    if (InventoryString != null && __isset.inventoryString) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("InventoryString: ");
      __sb.Append(InventoryString);
    }
    if (InventoryFullscreenString != null && __isset.inventoryFullscreenString) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("InventoryFullscreenString: ");
      __sb.Append(InventoryFullscreenString);
    }
    if (PreProcessedData != null && __isset.preProcessedData) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("PreProcessedData: ");
      __sb.Append(PreProcessedData);
    }
    if (LocalizationVariables != null && __isset.localizationVariables) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("LocalizationVariables: ");
      __sb.Append(LocalizationVariables);
    }
    if (Tags != null && __isset.tags) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Tags: ");
      __sb.Append(Tags);
    }
    if (__isset.cantReinforce) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("CantReinforce: ");
      __sb.Append(CantReinforce);
    }
    if (__isset.cardPower) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("CardPower: ");
      __sb.Append(CardPower);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// Makes a shallow copy. The Isset struct, enums, ints and bools are copied, but the four lists
  /// and the dictionary are shared with the original, so adding a tag through the clone also adds
  /// it to the original. Replacing a whole list through the clone's setter does not.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }

  /// <summary>
  /// A number CardSerializer stored in PreProcessedData (e.g. "VanguardShieldModify2"), or
  /// defaultValue when the key is missing or not a number.
  /// </summary>
  public int GetPreProcessedDataInt(string key, int defaultValue)
  {
    string value;
    int result;
    // The three tests run left to right and stop at the first failure: a non-null map, the key
    // present, and a value int.TryParse accepts. For example, "3" gives 3 and " -2 " gives -2,
    // while "2.5", "abc" or a number outside the int range gives defaultValue. key must be
    // non-null, since Dictionary.TryGetValue rejects a null key.
    if (PreProcessedData != null && PreProcessedData.TryGetValue(key, out value) && int.TryParse(value, out result))
    {
      return result;
    }
    // Also reached when the stored value is null, because int.TryParse returns false for null.
    return defaultValue;
  }
}
}
