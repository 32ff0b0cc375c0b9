/*
 * Carries one condition definition: its kind, source and target selectors, two optional FilterData
 * structs, a stack position and two boolean switches. This class only stores and serializes these
 * values, and nothing in it evaluates them. Read assigns through the flagging setters as fields
 * arrive by ID. Write and ToString emit only flagged fields unless Write is forced, and the
 * FilterData structs nest through their own Read and Write.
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
public class ConditionData : TBase
{
  private ConditionType _type;
  private SourceType _sourceType;
  private TargetType _targetType;
  /// <summary>
  /// Optional nested filter, field 4; null until assigned or read.
  /// </summary>
  private FilterData _filter;
  /// <summary>
  /// Second optional filter, field 5, serialized independently of Filter.
  /// </summary>
  private FilterData _filterDataExtra;
  private StackPosition _position;
  /// <summary>
  /// Inverse and ExtraBoolValue default to false, and an unflagged false is not written.
  /// </summary>
  private bool _inverse;
  private bool _extraBoolValue;

  public ConditionType Type
  {
    get
    {
      return _type;
    }
    set
    {
      __isset.type = true;
      this._type = value;
    }
  }

  public SourceType SourceType
  {
    get
    {
      return _sourceType;
    }
    set
    {
      __isset.sourceType = true;
      this._sourceType = value;
    }
  }

  public TargetType TargetType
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

  public FilterData Filter
  {
    get
    {
      return _filter;
    }
    set
    {
      __isset.filter = true;
      this._filter = value;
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

  public StackPosition Position
  {
    get
    {
      return _position;
    }
    set
    {
      __isset.position = true;
      this._position = value;
    }
  }

  public bool Inverse
  {
    get
    {
      return _inverse;
    }
    set
    {
      __isset.inverse = true;
      this._inverse = value;
    }
  }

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
  /// Flags are set only by setters and never cleared here, so a flagged field stays flagged even
  /// after a filter is set to null. Write and ToString also require the filter reference to be
  /// non-null.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool type;
    public bool sourceType;
    public bool targetType;
    public bool filter;
    public bool filterDataExtra;
    public bool position;
    public bool inverse;
    public bool extraBoolValue;
  }

  public ConditionData() {
  }

  /// <summary>
  /// Each field ID expects a fixed wire type, and a mismatch or an unknown ID is skipped, leaving
  /// that property and its flag untouched. Nothing is reset on entry, so fields missing from the
  /// stream keep what the instance held before.
  /// </summary>
  public void Read (TProtocol iprot)
  {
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
            // Enum casts accept any int, including values with no named member.
            Type = (ConditionType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            SourceType = (SourceType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            TargetType = (TargetType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.Struct) {
            // Each filter gets a new FilterData that reads its own nested struct, replacing an
            // earlier filter rather than merging into it.
            Filter = new FilterData();
            Filter.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.Struct) {
            FilterDataExtra = new FilterData();
            FilterDataExtra.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            Position = (StackPosition)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.Bool) {
            // Booleans need TType.Bool, so a field 7 sent with another type is skipped, not
            // converted.
            Inverse = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.Bool) {
            ExtraBoolValue = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Fields go out in ID order 1 to 8; forceIsSet emits every field, defaults included, so a reader
  /// then flags all of them.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("ConditionData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.type || forceIsSet) {
      field.Name = "type";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // Enums are written as their int values, so the member order of ConditionType, SourceType,
      // TargetType and StackPosition fixes their meaning on the wire.
      oprot.WriteI32((int)Type);
      oprot.WriteFieldEnd();
    }
    if (__isset.sourceType || forceIsSet) {
      field.Name = "sourceType";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)SourceType);
      oprot.WriteFieldEnd();
    }
    if (__isset.targetType || forceIsSet) {
      field.Name = "targetType";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)TargetType);
      oprot.WriteFieldEnd();
    }
    // Because && binds before ||, forceIsSet enters both filter branches even with a null filter,
    // so forced output needs both filters assigned.
    if (Filter != null && __isset.filter || forceIsSet) {
      field.Name = "filter";
      field.Type = TType.Struct;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      Filter.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (FilterDataExtra != null && __isset.filterDataExtra || forceIsSet) {
      field.Name = "filterDataExtra";
      field.Type = TType.Struct;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      FilterDataExtra.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (__isset.position || forceIsSet) {
      field.Name = "position";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Position);
      oprot.WriteFieldEnd();
    }
    if (__isset.inverse || forceIsSet) {
      field.Name = "inverse";
      field.Type = TType.Bool;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Inverse);
      oprot.WriteFieldEnd();
    }
    if (__isset.extraBoolValue || forceIsSet) {
      field.Name = "extraBoolValue";
      field.Type = TType.Bool;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(ExtraBoolValue);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Prints flagged fields in ID order with comma separators; with only Inverse set true the result
  /// is ConditionData(Inverse: True).
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ConditionData(");
    bool __first = true;
    if (__isset.type) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Type: ");
      __sb.Append(Type);
    }
    if (__isset.sourceType) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("SourceType: ");
      __sb.Append(SourceType);
    }
    if (__isset.targetType) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("TargetType: ");
      __sb.Append(TargetType);
    }
    if (Filter != null && __isset.filter) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Filter: ");
      __sb.Append(Filter== null ? "<null>" : Filter.ToString());
    }
    if (FilterDataExtra != null && __isset.filterDataExtra) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("FilterDataExtra: ");
      __sb.Append(FilterDataExtra== null ? "<null>" : FilterDataExtra.ToString());
    }
    if (__isset.position) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Position: ");
      __sb.Append(Position);
    }
    if (__isset.inverse) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Inverse: ");
      __sb.Append(Inverse);
    }
    if (__isset.extraBoolValue) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ExtraBoolValue: ");
      __sb.Append(ExtraBoolValue);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
