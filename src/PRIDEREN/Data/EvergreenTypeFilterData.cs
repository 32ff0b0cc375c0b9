/*
 * Carries a list of EvergreenType values and a BooleanOperator as a Thrift struct, with the list
 * as field 1 and the operator as field 2. Assigning either property flags it in __isset. Write
 * includes the list only when it is flagged and non-null and includes the operator whenever it is
 * flagged, while forceIsSet writes both regardless. Read rebuilds the list and sets the operator
 * through the same setters.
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
public class EvergreenTypeFilterData : TBase
{
  private List<EvergreenType> _evergreenTypes;
  private BooleanOperator _operator;

  public List<EvergreenType> EvergreenTypes
  {
    get
    {
      return _evergreenTypes;
    }
    set
    {
      __isset.evergreenTypes = true;
      this._evergreenTypes = value;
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
      // The @ escapes the C# keyword so the flag can share the field's name.
      __isset.@operator = true;
      this._operator = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool evergreenTypes;
    public bool @operator;
  }

  public EvergreenTypeFilterData() {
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
          if (field.Type == TType.List) {
            {
              // Read always allocates a new list and discards any previous one; zero elements give
              // an empty list.
              EvergreenTypes = new List<EvergreenType>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                EvergreenType _elem3 = default(EvergreenType);
                _elem3 = (EvergreenType)iprot.ReadI32();
                EvergreenTypes.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            // Any int is accepted and cast to BooleanOperator without checking that it names a
            // member.
            Operator = (BooleanOperator)iprot.ReadI32();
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
    TStruct struc = new TStruct("EvergreenTypeFilterData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (EvergreenTypes != null && __isset.evergreenTypes || forceIsSet) {
      field.Name = "evergreenTypes";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The header count is taken from EvergreenTypes.Count before iterating, so the list must
        // not change while Write runs; a change would make the foreach throw.
        oprot.WriteListBegin(new TList(TType.I32, EvergreenTypes.Count));
        foreach (EvergreenType _iter4 in EvergreenTypes)
        {
          oprot.WriteI32((int)_iter4);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // Operator is a value type, so only the flag decides: an unassigned operator is omitted even
    // though it holds the enum's zero value.
    if (__isset.@operator || forceIsSet) {
      field.Name = "operator";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Operator);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("EvergreenTypeFilterData(");
    bool __first = true;
    if (EvergreenTypes != null && __isset.evergreenTypes) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("EvergreenTypes: ");
      __sb.Append(EvergreenTypes);
    }
    if (__isset.@operator) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Operator: ");
      __sb.Append(Operator);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
