/*
 * Carries a list of GemAbilityType values, a BooleanOperator, a GemDestroyPattern and three flags,
 * and reads and writes them over a Thrift protocol. Setters raise per-field flags in __isset, and
 * Write emits only flagged fields. Read assigns through the setters, so decoded fields come back
 * flagged. ToString shows only flagged fields. The list is held by reference: the getter hands out
 * the stored List, so items added through it are seen by Write without the flag changing.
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
public class GemFilterData : TBase
{
  private List<GemAbilityType> _gemAbilityTypes;
  private BooleanOperator _operator;
  private bool _completeWithOtherColor;
  private GemDestroyPattern _destroyPattern;
  private bool _excludeItSelfInTarget;
  private bool _giveMana;

  public List<GemAbilityType> GemAbilityTypes
  {
    get
    {
      return _gemAbilityTypes;
    }
    set
    {
      __isset.gemAbilityTypes = true;
      this._gemAbilityTypes = value;
    }
  }

  public BooleanOperator Operator
  {
    get
    {
      return _operator;
    }
    set
    {
      __isset.@operator = true;
      this._operator = value;
    }
  }

  public bool CompleteWithOtherColor
  {
    get
    {
      return _completeWithOtherColor;
    }
    set
    {
      __isset.completeWithOtherColor = true;
      this._completeWithOtherColor = value;
    }
  }

  public GemDestroyPattern DestroyPattern
  {
    get
    {
      return _destroyPattern;
    }
    set
    {
      __isset.destroyPattern = true;
      this._destroyPattern = value;
    }
  }

  public bool ExcludeItSelfInTarget
  {
    get
    {
      return _excludeItSelfInTarget;
    }
    set
    {
      __isset.excludeItSelfInTarget = true;
      this._excludeItSelfInTarget = value;
    }
  }

  public bool GiveMana
  {
    get
    {
      return _giveMana;
    }
    set
    {
      __isset.giveMana = true;
      this._giveMana = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool gemAbilityTypes;
    public bool @operator;
    public bool completeWithOtherColor;
    public bool destroyPattern;
    public bool excludeItSelfInTarget;
    public bool giveMana;
  }

  public GemFilterData() {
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
          // A fresh list replaces any previous one, so a repeated field 1 does not append.
          // Elements are read as I32 and cast to GemAbilityType without range checks. A count of 0
          // yields an empty but flagged list.
          if (field.Type == TType.List) {
            {
              GemAbilityTypes = new List<GemAbilityType>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                GemAbilityType _elem3 = default(GemAbilityType);
                _elem3 = (GemAbilityType)iprot.ReadI32();
                GemAbilityTypes.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Operator = (BooleanOperator)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          // Booleans are accepted only with the Bool wire type. The same field sent as I32 is
          // skipped, and CompleteWithOtherColor keeps its prior value.
          if (field.Type == TType.Bool) {
            CompleteWithOtherColor = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            DestroyPattern = (GemDestroyPattern)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.Bool) {
            ExcludeItSelfInTarget = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.Bool) {
            GiveMana = iprot.ReadBool();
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
  /// Fields go out in ID order 1 to 6, followed by the Stop marker that ends Read's loop.
  /// forceIsSet writes every field whatever its flag or null state.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("GemFilterData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // The list needs both a non-null value and its flag. Its element type and count are written
    // first, so a 3-item list emits count 3 followed by three I32 values.
    if (GemAbilityTypes != null && __isset.gemAbilityTypes || forceIsSet) {
      field.Name = "gemAbilityTypes";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.I32, GemAbilityTypes.Count));
        foreach (GemAbilityType _iter4 in GemAbilityTypes)
        {
          oprot.WriteI32((int)_iter4);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (__isset.@operator || forceIsSet) {
      field.Name = "operator";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Operator);
      oprot.WriteFieldEnd();
    }
    if (__isset.completeWithOtherColor || forceIsSet) {
      field.Name = "completeWithOtherColor";
      field.Type = TType.Bool;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(CompleteWithOtherColor);
      oprot.WriteFieldEnd();
    }
    if (__isset.destroyPattern || forceIsSet) {
      field.Name = "destroyPattern";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)DestroyPattern);
      oprot.WriteFieldEnd();
    }
    if (__isset.excludeItSelfInTarget || forceIsSet) {
      field.Name = "excludeItSelfInTarget";
      field.Type = TType.Bool;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(ExcludeItSelfInTarget);
      oprot.WriteFieldEnd();
    }
    // A bool left at false without calling the setter is omitted. A fresh reader that never sees
    // field 6 keeps its own default, which is also false, so the value comes out the same either
    // way.
    if (__isset.giveMana || forceIsSet) {
      field.Name = "giveMana";
      field.Type = TType.Bool;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(GiveMana);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Only flagged fields are printed, and __first keeps the comma off the first one.
  /// GemAbilityTypes is appended as the List object itself, so StringBuilder prints List's ToString
  /// text, which is its type name rather than its elements.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("GemFilterData(");
    bool __first = true;
    if (GemAbilityTypes != null && __isset.gemAbilityTypes) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("GemAbilityTypes: ");
      __sb.Append(GemAbilityTypes);
    }
    if (__isset.@operator) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Operator: ");
      __sb.Append(Operator);
    }
    if (__isset.completeWithOtherColor) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("CompleteWithOtherColor: ");
      __sb.Append(CompleteWithOtherColor);
    }
    if (__isset.destroyPattern) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("DestroyPattern: ");
      __sb.Append(DestroyPattern);
    }
    if (__isset.excludeItSelfInTarget) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ExcludeItSelfInTarget: ");
      __sb.Append(ExcludeItSelfInTarget);
    }
    if (__isset.giveMana) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("GiveMana: ");
      __sb.Append(GiveMana);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
