/*
 * Describes one segment entry: a name, a separator flag and a BooleanOperator. They are serialized
 * through an Apache Thrift protocol as String, Bool and I32 fields with IDs 1 to 3. The setters
 * raise __isset flags, and Read assigns through them. Write and ToString include only flagged
 * fields, and Name must also be non-null.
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
public class SegmentData : TBase
{
  private string _name;
  private bool _isSeparator;
  private BooleanOperator _operator;

  public string Name
  {
    get
    {
      return _name;
    }
    set
    {
      __isset.name = true;
      this._name = value;
    }
  }

  public bool IsSeparator
  {
    get
    {
      return _isSeparator;
    }
    set
    {
      __isset.isSeparator = true;
      this._isSeparator = value;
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
      // operator is a C# keyword, so the flag is written @operator; the field name on the wire is
      // plain operator.
      __isset.@operator = true;
      this._operator = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool name;
    public bool isSeparator;
    public bool @operator;
  }

  public SegmentData() {
  }

  /// <summary>
  /// Reads until Stop, skipping any field whose type does not match its ID. Operator is cast from
  /// the raw int without a check.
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
          if (field.Type == TType.String) {
            Name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Bool) {
            IsSeparator = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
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

  /// <summary>
  /// IsSeparator is written whenever it is flagged, so an explicit false is sent while an
  /// unassigned one is left out. With forceIsSet, false and an operator of 0 are sent.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("SegmentData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Name != null && __isset.name || forceIsSet) {
      field.Name = "name";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Name);
      oprot.WriteFieldEnd();
    }
    if (__isset.isSeparator || forceIsSet) {
      field.Name = "isSeparator";
      field.Type = TType.Bool;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(IsSeparator);
      oprot.WriteFieldEnd();
    }
    if (__isset.@operator || forceIsSet) {
      field.Name = "operator";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Operator);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// With only Name sep and IsSeparator true set, this gives SegmentData(Name: sep, IsSeparator:
  /// True); the bool prints as True or False.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("SegmentData(");
    bool __first = true;
    if (Name != null && __isset.name) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Name: ");
      __sb.Append(Name);
    }
    if (__isset.isSeparator) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("IsSeparator: ");
      __sb.Append(IsSeparator);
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
