/*
 * Holds the settings of a variable count: a count type and a target type, up to two FilterData
 * filters and a ManaColorFilterData match-bonus filter, a double multiplier with its
 * MultiplierType, two stat-selection flags and an optional ClampVariableData, and serializes them
 * with Thrift. Enum fields travel as I32 and nested records as Thrift structs handled by their own
 * Read and Write. Setters raise __isset flags, and Write and ToString emit only flagged fields.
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
public class VariableCountData : TBase
{
  /// <summary>
  /// Enum fields default to their zero member until set, and that zero is not written unless
  /// flagged.
  /// </summary>
  private VariableCountType _variableCountType;
  private VariableCountTargetType _targetType;
  /// <summary>
  /// Nested records are held by reference and start null; FilterData and FilterDataExtra share one
  /// type but are separate wire fields 3 and 4.
  /// </summary>
  private FilterData _filterData;
  private FilterData _filterDataExtra;
  private ManaColorFilterData _matchBonusFilter;
  /// <summary>
  /// The multiplier is a double, sent with the Double wire type rather than I32.
  /// </summary>
  private double _multiplier;
  private MultiplierType _multiplierType;
  private bool _useBaseStats;
  private bool _useReinforceStats;
  private ClampVariableData _clampVariableData;

  /// <summary>
  /// The property and the enum share the name VariableCountType; C# resolves the cast in Read to
  /// the enum type and member access to the property.
  /// </summary>
  public VariableCountType VariableCountType
  {
    get
    {
      return _variableCountType;
    }
    set
    {
      __isset.variableCountType = true;
      this._variableCountType = value;
    }
  }

  public VariableCountTargetType TargetType
  {
    get
    {
      return _targetType;
    }
    set
    {
      __isset.targetType = true;
      this._targetType = value;
    }
  }

  public FilterData FilterData
  {
    get
    {
      return _filterData;
    }
    set
    {
      __isset.filterData = true;
      this._filterData = value;
    }
  }

  public FilterData FilterDataExtra
  {
    get
    {
      return _filterDataExtra;
    }
    set
    {
      __isset.filterDataExtra = true;
      this._filterDataExtra = value;
    }
  }

  public ManaColorFilterData MatchBonusFilter
  {
    get
    {
      return _matchBonusFilter;
    }
    set
    {
      __isset.matchBonusFilter = true;
      this._matchBonusFilter = value;
    }
  }

  /// <summary>
  /// Multiplier accepts any double, including zero, negative, NaN or infinity; no check is made
  /// here.
  /// </summary>
  public double Multiplier
  {
    get
    {
      return _multiplier;
    }
    set
    {
      __isset.multiplier = true;
      this._multiplier = value;
    }
  }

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

  public bool UseBaseStats
  {
    get
    {
      return _useBaseStats;
    }
    set
    {
      __isset.useBaseStats = true;
      this._useBaseStats = value;
    }
  }

  public bool UseReinforceStats
  {
    get
    {
      return _useReinforceStats;
    }
    set
    {
      __isset.useReinforceStats = true;
      this._useReinforceStats = value;
    }
  }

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


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool variableCountType;
    public bool targetType;
    public bool filterData;
    public bool filterDataExtra;
    public bool matchBonusFilter;
    public bool multiplier;
    public bool multiplierType;
    public bool useBaseStats;
    public bool useReinforceStats;
    public bool clampVariableData;
  }

  /// <summary>
  /// A new instance has no flags set, so Write with forceIsSet false emits an empty struct.
  /// </summary>
  public VariableCountData() {
  }

  public void Read (TProtocol iprot)
  {
    // Read does not clear existing values; fields absent from the stream keep what the instance
    // held before.
    iprot.ReadStructBegin();
    while (true)
    {
      TField field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I32) {
            // The I32 is cast straight to the enum without a range check, so an integer with no
            // named member is kept as an unnamed enum value and written back unchanged.
            VariableCountType = (VariableCountType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            TargetType = (VariableCountTargetType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          // Struct fields build a new instance and let it read its own fields; the setter flags
          // the field before the nested Read, so a failure inside it leaves a flagged, partly
          // filled object.
          if (field.Type == TType.Struct) {
            FilterData = new FilterData();
            FilterData.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.Struct) {
            // The extra filter uses the same FilterData type but its own ID, so the two are never
            // merged.
            FilterDataExtra = new FilterData();
            FilterDataExtra.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.Struct) {
            MatchBonusFilter = new ManaColorFilterData();
            MatchBonusFilter.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          // ReadDouble returns the 64-bit value as sent; a multiplier encoded as I32 is skipped,
          // leaving Multiplier at its previous value and unflagged on a fresh instance.
          if (field.Type == TType.Double) {
            Multiplier = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.I32) {
            MultiplierType = (MultiplierType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.Bool) {
            UseBaseStats = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.Bool) {
            UseReinforceStats = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.Struct) {
            // When field 10 is absent from the stream the property keeps its previous value, which
            // is null on a fresh instance.
            ClampVariableData = new ClampVariableData();
            ClampVariableData.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Skip consumes an unrecognized field of any type, including a whole nested struct, so the
        // next ReadFieldBegin starts at a field boundary.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Fields go out in ID order 1 to 10; the enum properties are cast back to int, the inverse of
  /// the casts in Read.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("VariableCountData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.variableCountType || forceIsSet) {
      field.Name = "variableCountType";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)VariableCountType);
      oprot.WriteFieldEnd();
    }
    if (__isset.targetType || forceIsSet) {
      field.Name = "targetType";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)TargetType);
      oprot.WriteFieldEnd();
    }
    // Nested structs need a non-null reference plus a flag; each is written by its own Write,
    // called without forceIsSet.
    if (FilterData != null && __isset.filterData || forceIsSet) {
      field.Name = "filterData";
      field.Type = TType.Struct;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      FilterData.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (FilterDataExtra != null && __isset.filterDataExtra || forceIsSet) {
      field.Name = "filterDataExtra";
      field.Type = TType.Struct;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      FilterDataExtra.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (MatchBonusFilter != null && __isset.matchBonusFilter || forceIsSet) {
      field.Name = "matchBonusFilter";
      field.Type = TType.Struct;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      MatchBonusFilter.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (__isset.multiplier || forceIsSet) {
      field.Name = "multiplier";
      field.Type = TType.Double;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      // The flag alone governs Multiplier, so a flagged 0.0 is sent while an unflagged 2.5 is
      // omitted.
      oprot.WriteDouble(Multiplier);
      oprot.WriteFieldEnd();
    }
    if (__isset.multiplierType || forceIsSet) {
      field.Name = "multiplierType";
      field.Type = TType.I32;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)MultiplierType);
      oprot.WriteFieldEnd();
    }
    // UseBaseStats and UseReinforceStats are written independently; nothing here stops both from
    // being true.
    if (__isset.useBaseStats || forceIsSet) {
      field.Name = "useBaseStats";
      field.Type = TType.Bool;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(UseBaseStats);
      oprot.WriteFieldEnd();
    }
    if (__isset.useReinforceStats || forceIsSet) {
      field.Name = "useReinforceStats";
      field.Type = TType.Bool;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(UseReinforceStats);
      oprot.WriteFieldEnd();
    }
    if (ClampVariableData != null && __isset.clampVariableData || forceIsSet) {
      field.Name = "clampVariableData";
      field.Type = TType.Struct;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      ClampVariableData.Write(oprot);
      oprot.WriteFieldEnd();
    }
    // WriteFieldStop emits the Stop marker, the only thing that ends Read's field loop.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Prints flagged fields in ID order; enums print their member name, or the number when no member
  /// matches.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("VariableCountData(");
    bool __first = true;
    if (__isset.variableCountType) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("VariableCountType: ");
      __sb.Append(VariableCountType);
    }
    if (__isset.targetType) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("TargetType: ");
      __sb.Append(TargetType);
    }
    if (FilterData != null && __isset.filterData) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("FilterData: ");
      __sb.Append(FilterData== null ? "<null>" : FilterData.ToString());
    }
    if (FilterDataExtra != null && __isset.filterDataExtra) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("FilterDataExtra: ");
      __sb.Append(FilterDataExtra== null ? "<null>" : FilterDataExtra.ToString());
    }
    if (MatchBonusFilter != null && __isset.matchBonusFilter) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("MatchBonusFilter: ");
      __sb.Append(MatchBonusFilter== null ? "<null>" : MatchBonusFilter.ToString());
    }
    if (__isset.multiplier) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Multiplier: ");
      // Doubles print through Append(double), which uses the current culture, so 1.5 may show as
      // 1,5.
      __sb.Append(Multiplier);
    }
    if (__isset.multiplierType) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("MultiplierType: ");
      __sb.Append(MultiplierType);
    }
    if (__isset.useBaseStats) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("UseBaseStats: ");
      __sb.Append(UseBaseStats);
    }
    if (__isset.useReinforceStats) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("UseReinforceStats: ");
      __sb.Append(UseReinforceStats);
    }
    // Clamp data is printed by its own ToString when flagged and non-null.
    if (ClampVariableData != null && __isset.clampVariableData) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ClampVariableData: ");
      __sb.Append(ClampVariableData== null ? "<null>" : ClampVariableData.ToString());
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
