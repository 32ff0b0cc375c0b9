/*
 * Carries a tag-string filter with a BooleanOperator and reads or writes it as a Thrift struct.
 * Setters mark __isset flags, and Read walks fields by ID until Stop and assigns them through the
 * setters. Write emits flagged fields in ID order, the list only when non-null, or all of them
 * when forceIsSet is true, and ToString lists the flagged ones.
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
public class CardTagFilterData : TBase
{
  private List<string> _tags;
  private BooleanOperator _operator;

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


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool tags;
    public bool @operator;
  }

  public CardTagFilterData() {
  }

  /// <summary>
  /// Read does not clear earlier state, so reading into a reused instance keeps any field the
  /// incoming data omits.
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
          if (field.Type == TType.List) {
            {
              // A fresh list is created before reading, so a second field 1 discards the tags read
              // from the first.
              Tags = new List<string>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                string _elem3 = null;
                _elem3 = iprot.ReadString();
                Tags.Add(_elem3);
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
        // Unknown field IDs are skipped, so data carrying extra fields still reads.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("CardTagFilterData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Tags != null && __isset.tags || forceIsSet) {
      field.Name = "tags";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The header's element type and count come from the list itself, so the count always
        // equals the number of strings written after it.
        oprot.WriteListBegin(new TList(TType.String, Tags.Count));
        foreach (string _iter4 in Tags)
        {
          oprot.WriteString(_iter4);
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
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("CardTagFilterData(");
    bool __first = true;
    if (Tags != null && __isset.tags) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Tags: ");
      // List<string>.ToString yields the type name, not the tags themselves.
      __sb.Append(Tags);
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
