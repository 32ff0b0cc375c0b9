/*
 * Describes a numeric test on a count: a comparison mode, an int bound, an optional upper bound,
 * and an optional VariableCountData that can supply the bound at evaluation time. Like the other
 * data structs it round-trips over a Thrift protocol. Setters flag fields in __isset, and Write
 * emits only flagged fields unless forced. Check resolves the bound through GetValue and then
 * switches on ComparisonType, and any mode it does not list accepts every count.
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
public class ComparisonValue : TBase
{
  private ComparisonType _comparisonType;
  private int _value;
  private int _max;
  private VariableCountData _variableCountData;

  public ComparisonType ComparisonType
  {
    get
    {
      return _comparisonType;
    }
    set
    {
      __isset.comparisonType = true;
      this._comparisonType = value;
    }
  }

  public int Value
  {
    get
    {
      return _value;
    }
    set
    {
      __isset.@value = true;
      this._value = value;
    }
  }

  public int Max
  {
    get
    {
      return _max;
    }
    set
    {
      __isset.max = true;
      this._max = value;
    }
  }

  public VariableCountData VariableCountData
  {
    get
    {
      return _variableCountData;
    }
    set
    {
      __isset.variableCountData = true;
      this._variableCountData = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool comparisonType;
    public bool @value;
    public bool max;
    public bool variableCountData;
  }

  public ComparisonValue() {
  }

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
            // Any int is cast to ComparisonType without validation, so a number with no named
            // member reaches Check's default branch and passes every count.
            ComparisonType = (ComparisonType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Value = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Max = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.Struct) {
            // A fresh instance replaces any previous one before its own Read consumes the nested
            // struct.
            VariableCountData = new VariableCountData();
            VariableCountData.Read(iprot);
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

  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("ComparisonValue");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.comparisonType || forceIsSet) {
      field.Name = "comparisonType";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // Written as the enum's int value, so reordering ComparisonType members would change the
      // meaning of stored data.
      oprot.WriteI32((int)ComparisonType);
      oprot.WriteFieldEnd();
    }
    if (__isset.@value || forceIsSet) {
      field.Name = "value";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Value);
      oprot.WriteFieldEnd();
    }
    if (__isset.max || forceIsSet) {
      field.Name = "max";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Max);
      oprot.WriteFieldEnd();
    }
    // Because && binds before ||, forceIsSet enters this branch even when VariableCountData is
    // null, so forced output needs it assigned first.
    if (VariableCountData != null && __isset.variableCountData || forceIsSet) {
      field.Name = "variableCountData";
      field.Type = TType.Struct;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      VariableCountData.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ComparisonValue(");
    bool __first = true;
    if (__isset.comparisonType) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ComparisonType: ");
      __sb.Append(ComparisonType);
    }
    if (__isset.@value) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Value: ");
      __sb.Append(Value);
    }
    if (__isset.max) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Max: ");
      __sb.Append(Max);
    }
    if (VariableCountData != null && __isset.variableCountData) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("VariableCountData: ");
      __sb.Append(VariableCountData== null ? "<null>" : VariableCountData.ToString());
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// The value to compare against: counted from VariableCountData when it is set, else Value.
  /// </summary>
  public int GetValue(PRIDEREN.Abilities.AbilityEventData abilityEventData)
  {
    // Both arguments must be non-null for the count to be used, so Check's default null argument
    // always falls back to Value.
    if (VariableCountData != null && abilityEventData != null)
    {
      return VariableCountUtilities.Count(VariableCountData, abilityEventData);
    }
    return Value;
  }

  /// <summary>
  /// Compares a count with this value by ComparisonType; Range takes Value and Max as inclusive
  /// bounds, and the difference comparison receives the difference already computed.
  /// </summary>
  public bool Check(int count, PRIDEREN.Abilities.AbilityEventData abilityEventData = null)
  {
    // Max is never replaced by the counted value, so in Range only the lower bound can come from
    // VariableCountData.
    int value = GetValue(abilityEventData);
    switch (ComparisonType)
    {
    case ComparisonType.Equal:
      return count == value;
    case ComparisonType.Greater:
      return count > value;
    case ComparisonType.GreaterEqual:
    // Uses the same test as GreaterEqual: with Value 3, counts 3 and 4 pass and 2 fails.
    case ComparisonType.DifferenceGreaterEqual:
      return count >= value;
    case ComparisonType.Less:
      return count < value;
    case ComparisonType.LessEqual:
      return count <= value;
    // With Value 2 and Max 5, counts 2 through 5 pass and 6 fails; when Max is below Value no
    // count passes.
    case ComparisonType.Range:
      return count >= value && count <= Max;
    // None, NotCheck, Any and any unnamed number land here and pass.
    default:
      return true;
    }
  }
}
}
