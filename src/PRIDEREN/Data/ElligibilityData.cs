/*
 * Holds a set of card eligibility rules and moves them to and from a Thrift protocol stream. Each
 * property setter records in __isset that the field was given. Write sends a field only when that
 * flag is set and, for reference types, the value is non-null, so an untouched field stays out of
 * the stream rather than going out as a default. Read walks the stream's fields by numeric ID
 * until the stop marker and fills properties through their setters, so the flags come back set.
 * CardIsValid then applies the switched-on filters to a collection card, using FilterColors and
 * the include and exclude lists that were read in.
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
public class ElligibilityData : TBase, IComponent, ICloneable
{
  /// <summary>
  /// Backing stores for the properties; assigning one of these directly skips its __isset flag, so
  /// Write and ToString would then leave that field out even though it holds a value.
  /// </summary>
  private string _id;
  private ManaColorFilterData _color;
  private List<ObjectiveCondition> _conditions;
  /// <summary>
  /// In CardIsValid, FilterRarity and FilterSubTypes decide whether their include and exclude lists
  /// are consulted at all, and FilterSeries or FilterFormats switches on the single series check;
  /// filled lists do nothing while their switch is false.
  /// </summary>
  private bool _filterRarity;
  private List<Rarity> _includeRarities;
  private List<Rarity> _excludeRarities;
  private bool _filterSeries;
  private List<SeriesType> _includeSeries;
  private List<SeriesType> _excludeSeries;
  private bool _filterFormats;
  private List<FormatType> _includeFormats;
  private List<FormatType> _excludeFormats;
  private bool _filterSubTypes;
  private List<CardSubType> _includeSubTypes;
  private List<CardSubType> _excludeSubTypes;
  private List<string> _includeThemedDecks;
  private string _mandatoryPlaneswalker;

  /// <summary>
  /// Setting any property raises its flag, even when the value is null; a null reference still
  /// stays out of Write because each reference guard also tests for null.
  /// </summary>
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

  public ManaColorFilterData Color
  {
    get
    {
      return _color;
    }
    set
    {
      __isset.color = true;
      this._color = value;
    }
  }

  public List<ObjectiveCondition> Conditions
  {
    get
    {
      return _conditions;
    }
    set
    {
      __isset.conditions = true;
      this._conditions = value;
    }
  }

  /// <summary>
  /// For bool properties the flag is the only guard, so assigning false makes Write send an
  /// explicit false, while a never-assigned switch is left out and reads back as the default false.
  /// </summary>
  public bool FilterRarity
  {
    get
    {
      return _filterRarity;
    }
    set
    {
      __isset.filterRarity = true;
      this._filterRarity = value;
    }
  }

  /// <summary>
  /// The list is kept by reference, not copied, so later changes the caller makes to the same list
  /// show up here and in the next Write.
  /// </summary>
  public List<Rarity> IncludeRarities
  {
    get
    {
      return _includeRarities;
    }
    set
    {
      __isset.includeRarities = true;
      this._includeRarities = value;
    }
  }

  public List<Rarity> ExcludeRarities
  {
    get
    {
      return _excludeRarities;
    }
    set
    {
      __isset.excludeRarities = true;
      this._excludeRarities = value;
    }
  }

  public bool FilterSeries
  {
    get
    {
      return _filterSeries;
    }
    set
    {
      __isset.filterSeries = true;
      this._filterSeries = value;
    }
  }

  public List<SeriesType> IncludeSeries
  {
    get
    {
      return _includeSeries;
    }
    set
    {
      __isset.includeSeries = true;
      this._includeSeries = value;
    }
  }

  public List<SeriesType> ExcludeSeries
  {
    get
    {
      return _excludeSeries;
    }
    set
    {
      __isset.excludeSeries = true;
      this._excludeSeries = value;
    }
  }

  public bool FilterFormats
  {
    get
    {
      return _filterFormats;
    }
    set
    {
      __isset.filterFormats = true;
      this._filterFormats = value;
    }
  }

  public List<FormatType> IncludeFormats
  {
    get
    {
      return _includeFormats;
    }
    set
    {
      __isset.includeFormats = true;
      this._includeFormats = value;
    }
  }

  public List<FormatType> ExcludeFormats
  {
    get
    {
      return _excludeFormats;
    }
    set
    {
      __isset.excludeFormats = true;
      this._excludeFormats = value;
    }
  }

  public bool FilterSubTypes
  {
    get
    {
      return _filterSubTypes;
    }
    set
    {
      __isset.filterSubTypes = true;
      this._filterSubTypes = value;
    }
  }

  public List<CardSubType> IncludeSubTypes
  {
    get
    {
      return _includeSubTypes;
    }
    set
    {
      __isset.includeSubTypes = true;
      this._includeSubTypes = value;
    }
  }

  public List<CardSubType> ExcludeSubTypes
  {
    get
    {
      return _excludeSubTypes;
    }
    set
    {
      __isset.excludeSubTypes = true;
      this._excludeSubTypes = value;
    }
  }

  public List<string> IncludeThemedDecks
  {
    get
    {
      return _includeThemedDecks;
    }
    set
    {
      __isset.includeThemedDecks = true;
      this._includeThemedDecks = value;
    }
  }

  public string MandatoryPlaneswalker
  {
    get
    {
      return _mandatoryPlaneswalker;
    }
    set
    {
      __isset.mandatoryPlaneswalker = true;
      this._mandatoryPlaneswalker = value;
    }
  }


  /// <summary>
  /// Public so callers can clear a flag and drop a field from Write and ToString without discarding
  /// its value; Clone copies this struct by value, so a copy's flags are its own.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool color;
    public bool conditions;
    public bool filterRarity;
    public bool includeRarities;
    public bool excludeRarities;
    public bool filterSeries;
    public bool includeSeries;
    public bool excludeSeries;
    public bool filterFormats;
    public bool includeFormats;
    public bool excludeFormats;
    public bool filterSubTypes;
    public bool includeSubTypes;
    public bool excludeSubTypes;
    public bool includeThemedDecks;
    public bool mandatoryPlaneswalker;
  }

  /// <summary>
  /// Every flag starts false, so writing a fresh instance sends only the struct's begin, the stop
  /// marker and its end until properties are assigned.
  /// </summary>
  public ElligibilityData() {
  }

  /// <summary>
  /// Reads fields in whatever order the stream holds them until the stop marker. The object is not
  /// cleared first, so fields missing from the stream keep any values and flags this instance
  /// already had.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    while (true)
    {
      TField field = iprot.ReadFieldBegin();
      // The stop marker ends the field loop; ReadStructEnd below must still run so the protocol is
      // left positioned after this struct.
      if (field.Type == TType.Stop) { 
        break;
      }
      // Dispatch uses the numeric ID alone and never looks at field.Name, so renaming a field
      // changes nothing on the wire, but changing an ID sends existing data to a different case or
      // to the skip.
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.String) {
            // Assigning through the setter raises __isset.id, so a value read here is written back
            // out by Write.
            Id = iprot.ReadString();
          } else { 
            // A field with a known ID but an unexpected wire type is skipped whole, leaving Id and
            // its flag as they were.
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Struct) {
            // A fresh ManaColorFilterData replaces any earlier Color object and reads its own
            // struct from the stream, rather than merging into the old one.
            Color = new ManaColorFilterData();
            Color.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.List) {
            {
              // A new list replaces the old one before elements are read, so if ID 3 appears twice
              // only the second list survives.
              Conditions = new List<ObjectiveCondition>();
              TList _list1 = iprot.ReadListBegin();
              // The count comes from the list header; each ObjectiveCondition reads its own struct
              // in stream order, and they are added in that order.
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                ObjectiveCondition _elem3 = null;
                _elem3 = new ObjectiveCondition();
                _elem3.Read(iprot);
                Conditions.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.Bool) {
            FilterRarity = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.List) {
            {
              IncludeRarities = new List<Rarity>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                Rarity _elem6 = default(Rarity);
                // The I32 is cast straight to Rarity; C# enum casts do not check range, so a
                // number that names no Rarity value is stored as it is.
                _elem6 = (Rarity)iprot.ReadI32();
                IncludeRarities.Add(_elem6);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.List) {
            {
              ExcludeRarities = new List<Rarity>();
              TList _list7 = iprot.ReadListBegin();
              for( int _i8 = 0; _i8 < _list7.Count; ++_i8)
              {
                Rarity _elem9 = default(Rarity);
                _elem9 = (Rarity)iprot.ReadI32();
                ExcludeRarities.Add(_elem9);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.Bool) {
            FilterSeries = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.List) {
            {
              IncludeSeries = new List<SeriesType>();
              TList _list10 = iprot.ReadListBegin();
              for( int _i11 = 0; _i11 < _list10.Count; ++_i11)
              {
                SeriesType _elem12 = default(SeriesType);
                _elem12 = (SeriesType)iprot.ReadI32();
                IncludeSeries.Add(_elem12);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.List) {
            {
              ExcludeSeries = new List<SeriesType>();
              TList _list13 = iprot.ReadListBegin();
              for( int _i14 = 0; _i14 < _list13.Count; ++_i14)
              {
                SeriesType _elem15 = default(SeriesType);
                _elem15 = (SeriesType)iprot.ReadI32();
                ExcludeSeries.Add(_elem15);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.Bool) {
            FilterFormats = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.List) {
            {
              IncludeFormats = new List<FormatType>();
              TList _list16 = iprot.ReadListBegin();
              for( int _i17 = 0; _i17 < _list16.Count; ++_i17)
              {
                FormatType _elem18 = default(FormatType);
                _elem18 = (FormatType)iprot.ReadI32();
                IncludeFormats.Add(_elem18);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 12:
          if (field.Type == TType.List) {
            {
              ExcludeFormats = new List<FormatType>();
              TList _list19 = iprot.ReadListBegin();
              for( int _i20 = 0; _i20 < _list19.Count; ++_i20)
              {
                FormatType _elem21 = default(FormatType);
                _elem21 = (FormatType)iprot.ReadI32();
                ExcludeFormats.Add(_elem21);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 13:
          if (field.Type == TType.Bool) {
            FilterSubTypes = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 14:
          if (field.Type == TType.List) {
            {
              IncludeSubTypes = new List<CardSubType>();
              TList _list22 = iprot.ReadListBegin();
              for( int _i23 = 0; _i23 < _list22.Count; ++_i23)
              {
                CardSubType _elem24 = default(CardSubType);
                _elem24 = (CardSubType)iprot.ReadI32();
                IncludeSubTypes.Add(_elem24);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 15:
          if (field.Type == TType.List) {
            {
              ExcludeSubTypes = new List<CardSubType>();
              TList _list25 = iprot.ReadListBegin();
              for( int _i26 = 0; _i26 < _list25.Count; ++_i26)
              {
                CardSubType _elem27 = default(CardSubType);
                _elem27 = (CardSubType)iprot.ReadI32();
                ExcludeSubTypes.Add(_elem27);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 16:
          if (field.Type == TType.List) {
            {
              IncludeThemedDecks = new List<string>();
              TList _list28 = iprot.ReadListBegin();
              for( int _i29 = 0; _i29 < _list28.Count; ++_i29)
              {
                string _elem30 = null;
                _elem30 = iprot.ReadString();
                IncludeThemedDecks.Add(_elem30);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 17:
          if (field.Type == TType.String) {
            MandatoryPlaneswalker = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs are skipped by wire type, so data carrying fields this class does not know
        // still reads without error.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // ReadFieldEnd closes every field, including skipped ones, before the next header is read.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Sends fields in ascending ID order under guards of the form value != null &amp;&amp; flag ||
  /// forceIsSet. Because &amp;&amp; binds tighter than ||, forceIsSet alone makes every guard pass,
  /// and every field is written whatever its flag says.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("ElligibilityData");
    oprot.WriteStructBegin(struc);
    // One TField is reused for every field; each block sets Name, Type and ID before
    // WriteFieldBegin, so no header carries values over from the one before.
    TField field = new TField();
    if (Id != null && __isset.id || forceIsSet) {
      field.Name = "id";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
    }
    if (Color != null && __isset.color || forceIsSet) {
      field.Name = "color";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      Color.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Conditions != null && __isset.conditions || forceIsSet) {
      field.Name = "conditions";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        // The list header declares element type Struct and the count taken now, and exactly that
        // many elements follow; enumerating a List that changes during the loop throws, so it must
        // stay unchanged while it is written.
        oprot.WriteListBegin(new TList(TType.Struct, Conditions.Count));
        foreach (ObjectiveCondition _iter31 in Conditions)
        {
          _iter31.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // The bool has no null test and the flag alone decides; for example, FilterRarity assigned
    // false goes out as field 4 with value false.
    if (__isset.filterRarity || forceIsSet) {
      field.Name = "filterRarity";
      field.Type = TType.Bool;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(FilterRarity);
      oprot.WriteFieldEnd();
    }
    if (IncludeRarities != null && __isset.includeRarities || forceIsSet) {
      field.Name = "includeRarities";
      field.Type = TType.List;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.I32, IncludeRarities.Count));
        foreach (Rarity _iter32 in IncludeRarities)
        {
          // Enum values go out as their underlying int, the same form Read casts back from.
          oprot.WriteI32((int)_iter32);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (ExcludeRarities != null && __isset.excludeRarities || forceIsSet) {
      field.Name = "excludeRarities";
      field.Type = TType.List;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.I32, ExcludeRarities.Count));
        foreach (Rarity _iter33 in ExcludeRarities)
        {
          oprot.WriteI32((int)_iter33);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (__isset.filterSeries || forceIsSet) {
      field.Name = "filterSeries";
      field.Type = TType.Bool;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(FilterSeries);
      oprot.WriteFieldEnd();
    }
    if (IncludeSeries != null && __isset.includeSeries || forceIsSet) {
      field.Name = "includeSeries";
      field.Type = TType.List;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.I32, IncludeSeries.Count));
        foreach (SeriesType _iter34 in IncludeSeries)
        {
          oprot.WriteI32((int)_iter34);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (ExcludeSeries != null && __isset.excludeSeries || forceIsSet) {
      field.Name = "excludeSeries";
      field.Type = TType.List;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.I32, ExcludeSeries.Count));
        foreach (SeriesType _iter35 in ExcludeSeries)
        {
          oprot.WriteI32((int)_iter35);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (__isset.filterFormats || forceIsSet) {
      field.Name = "filterFormats";
      field.Type = TType.Bool;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(FilterFormats);
      oprot.WriteFieldEnd();
    }
    if (IncludeFormats != null && __isset.includeFormats || forceIsSet) {
      field.Name = "includeFormats";
      field.Type = TType.List;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.I32, IncludeFormats.Count));
        foreach (FormatType _iter36 in IncludeFormats)
        {
          oprot.WriteI32((int)_iter36);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (ExcludeFormats != null && __isset.excludeFormats || forceIsSet) {
      field.Name = "excludeFormats";
      field.Type = TType.List;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.I32, ExcludeFormats.Count));
        foreach (FormatType _iter37 in ExcludeFormats)
        {
          oprot.WriteI32((int)_iter37);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (__isset.filterSubTypes || forceIsSet) {
      field.Name = "filterSubTypes";
      field.Type = TType.Bool;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(FilterSubTypes);
      oprot.WriteFieldEnd();
    }
    if (IncludeSubTypes != null && __isset.includeSubTypes || forceIsSet) {
      field.Name = "includeSubTypes";
      field.Type = TType.List;
      field.ID = 14;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.I32, IncludeSubTypes.Count));
        foreach (CardSubType _iter38 in IncludeSubTypes)
        {
          oprot.WriteI32((int)_iter38);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (ExcludeSubTypes != null && __isset.excludeSubTypes || forceIsSet) {
      field.Name = "excludeSubTypes";
      field.Type = TType.List;
      field.ID = 15;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.I32, ExcludeSubTypes.Count));
        foreach (CardSubType _iter39 in ExcludeSubTypes)
        {
          oprot.WriteI32((int)_iter39);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (IncludeThemedDecks != null && __isset.includeThemedDecks || forceIsSet) {
      field.Name = "includeThemedDecks";
      field.Type = TType.List;
      field.ID = 16;
      oprot.WriteFieldBegin(field);
      {
        // Themed deck names go out as a list with element type String, one WriteString per entry
        // in list order.
        oprot.WriteListBegin(new TList(TType.String, IncludeThemedDecks.Count));
        foreach (string _iter40 in IncludeThemedDecks)
        {
          oprot.WriteString(_iter40);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // Field 17 is the highest ID; a new field needs an unused ID, a block here, a matching case in
    // Read and a flag in Isset.
    if (MandatoryPlaneswalker != null && __isset.mandatoryPlaneswalker || forceIsSet) {
      field.Name = "mandatoryPlaneswalker";
      field.Type = TType.String;
      field.ID = 17;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(MandatoryPlaneswalker);
      oprot.WriteFieldEnd();
    }
    // The stop marker is what ends Read's loop on the receiving side; WriteStructEnd then closes
    // the struct.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Shows only fields that pass the same null and flag tests as Write, with no forceIsSet
  /// override, and puts ", " before every field after the first.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ElligibilityData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (Color != null && __isset.color) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Color: ");
      __sb.Append(Color== null ? "<null>" : Color.ToString());
    }
    if (Conditions != null && __isset.conditions) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Conditions: ");
      // Lists go to StringBuilder.Append(object), which uses List's inherited ToString, so the
      // text shows the list's type name rather than its items.
      __sb.Append(Conditions);
    }
    if (__isset.filterRarity) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("FilterRarity: ");
      __sb.Append(FilterRarity);
    }
    if (IncludeRarities != null && __isset.includeRarities) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("IncludeRarities: ");
      __sb.Append(IncludeRarities);
    }
    if (ExcludeRarities != null && __isset.excludeRarities) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ExcludeRarities: ");
      __sb.Append(ExcludeRarities);
    }
    if (__isset.filterSeries) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("FilterSeries: ");
      __sb.Append(FilterSeries);
    }
    if (IncludeSeries != null && __isset.includeSeries) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("IncludeSeries: ");
      __sb.Append(IncludeSeries);
    }
    if (ExcludeSeries != null && __isset.excludeSeries) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ExcludeSeries: ");
      __sb.Append(ExcludeSeries);
    }
    if (__isset.filterFormats) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("FilterFormats: ");
      __sb.Append(FilterFormats);
    }
    if (IncludeFormats != null && __isset.includeFormats) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("IncludeFormats: ");
      __sb.Append(IncludeFormats);
    }
    if (ExcludeFormats != null && __isset.excludeFormats) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ExcludeFormats: ");
      __sb.Append(ExcludeFormats);
    }
    if (__isset.filterSubTypes) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("FilterSubTypes: ");
      __sb.Append(FilterSubTypes);
    }
    if (IncludeSubTypes != null && __isset.includeSubTypes) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("IncludeSubTypes: ");
      __sb.Append(IncludeSubTypes);
    }
    if (ExcludeSubTypes != null && __isset.excludeSubTypes) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ExcludeSubTypes: ");
      __sb.Append(ExcludeSubTypes);
    }
    if (IncludeThemedDecks != null && __isset.includeThemedDecks) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("IncludeThemedDecks: ");
      __sb.Append(IncludeThemedDecks);
    }
    if (MandatoryPlaneswalker != null && __isset.mandatoryPlaneswalker) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("MandatoryPlaneswalker: ");
      __sb.Append(MandatoryPlaneswalker);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// MemberwiseClone makes a shallow copy: both objects share Color and every list, so editing a
  /// list through one shows in the other, while strings, bools and the __isset struct are copied.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }

  /// <summary>
  /// True when these rules force deck colours: the colour filter lists at least one colour.
  /// </summary>
  public bool FilterColors(ManaData planeswalkerMana)
  {
    // For example, a Color whose ManaColors list is empty returns false here, so CardIsValid skips
    // the colour check entirely rather than rejecting every card.
    return Color != null && Color.ManaColors != null && Color.ManaColors.Count > 0;
  }

  /// <summary>
  /// Checks a card against every rule that is switched on: rarity, series (or formats), sub types
  /// and forced colours. An empty include list allows everything.
  /// </summary>
  public bool CardIsValid(PRIDEREN.Model.CollectionCard collectionCard, ManaData planeswalkerMana)
  {
    // A collection card without Data fails at once, before any filter runs.
    CardData card = collectionCard.Data;
    if (card == null)
    {
      return false;
    }
    // Checks run in a fixed order and return false at the first failure, so a true result means
    // every switched-on rule passed.
    if (FilterRarity)
    {
      if (IncludeRarities != null && IncludeRarities.Count > 0 && !IncludeRarities.Contains(card.Rarity))
      {
        return false;
      }
      // Exclude is tested after include, so a rarity listed in both is rejected; a null exclude
      // list is skipped, and an empty one excludes nothing.
      if (ExcludeRarities != null && ExcludeRarities.Contains(card.Rarity))
      {
        return false;
      }
    }
    if (FilterSeries || FilterFormats)
    {
      // Series and formats share one test: the card's series must be in the set
      // FilterUtilities.GetAllowedSeries builds from this object, so either switch on its own
      // triggers it.
      if (!FilterUtilities.GetAllowedSeries(this).Contains(card.Series))
      {
        return false;
      }
    }
    // A card whose SubTypes is null passes both sub type rules even while FilterSubTypes is on.
    if (FilterSubTypes && card.SubTypes != null)
    {
      // Include needs at least one overlap: with IncludeSubTypes {X, Y}, a card with {Y, Z}
      // passes, and a card with only {Z} fails.
      if (IncludeSubTypes != null && IncludeSubTypes.Count > 0 && !card.SubTypes.Exists(s => IncludeSubTypes.Contains(s)))
      {
        return false;
      }
      // Any overlap with ExcludeSubTypes rejects: a card with {Y, Z} against exclude {Z} fails
      // even though Y was included.
      if (ExcludeSubTypes != null && card.SubTypes.Exists(s => ExcludeSubTypes.Contains(s)))
      {
        return false;
      }
    }
    // Colours are checked only when the filter names at least one colour and the collection card
    // has ManaData; a card with null ManaData passes this step.
    if (FilterColors(planeswalkerMana) && collectionCard.ManaData != null)
    {
      foreach (ManaColor color in ManaUtilities.GetCardManaColors(collectionCard.ManaData))
      {
        // Every colour the card uses must be allowed: allowed {A} with card colours {A, B} fails
        // on B. If GetCardManaColors yields nothing, the loop never runs and the card passes.
        if (!Color.ManaColors.Contains(color))
        {
          return false;
        }
      }
    }
    return true;
  }
}
}
