/*
 * Holds a string Id and a list of EvergreenType values, serializes both through a Thrift protocol
 * and supports shallow copies. Setters mark __isset, Write sends a field only when it is flagged
 * and non-null (or when forceIsSet is true), and Read repopulates the properties through the
 * setters. The list travels as a Thrift list of I32 enum numbers.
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
public class EvergreenData : TBase, IComponent, ICloneable
{
  private string _id;
  private List<EvergreenType> _types;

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

  public List<EvergreenType> Types
  {
    get
    {
      return _types;
    }
    set
    {
      __isset.types = true;
      this._types = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool types;
  }

  public EvergreenData() {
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
          if (field.Type == TType.String) {
            Id = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.List) {
            {
              // A fresh list replaces Types before any element is read, so a list handed out
              // earlier is not altered; an empty wire list yields an empty, non-null list.
              Types = new List<EvergreenType>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                EvergreenType _elem3 = default(EvergreenType);
                // Each element arrives as the enum's integer; out-of-range numbers are kept as
                // unnamed enum values.
                _elem3 = (EvergreenType)iprot.ReadI32();
                Types.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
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
    TStruct struc = new TStruct("EvergreenData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Assigning null sets the flag but still leaves the field out here, because null is tested
    // first; && binds tighter than ||, so forceIsSet on its own bypasses both tests.
    if (Id != null && __isset.id || forceIsSet) {
      field.Name = "id";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
    }
    if (Types != null && __isset.types || forceIsSet) {
      field.Name = "types";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.I32, Types.Count));
        foreach (EvergreenType _iter4 in Types)
        {
          oprot.WriteI32((int)_iter4);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("EvergreenData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (Types != null && __isset.types) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Types: ");
      // Appending the list uses List's own ToString, which yields its type name rather than the
      // elements.
      __sb.Append(Types);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  public object Clone()
  {
    // The copy is shallow: the clone shares the same Types list object, so adding to one list
    // changes the other, while assigning a new list through the setter does not.
    return MemberwiseClone();
  }
}
}
