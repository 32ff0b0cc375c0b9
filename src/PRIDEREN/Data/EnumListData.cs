/*
 * A component holding an id, an EnumType tag and a list of integer values, readable and writable
 * over Thrift and usable wherever an IComponent is expected. Setters flag each field in __isset.
 * Write sends Id and Values only when they are non-null and flagged, and sends EnumType whenever
 * it is flagged. Clone returns a shallow MemberwiseClone.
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
public class EnumListData : TBase, IComponent, ICloneable
{
  private string _id;
  private EnumType _enumType;
  /// <summary>
  /// Read gives this a new list each time field 3 arrives, so values never accumulate across reads.
  /// </summary>
  private List<int> _values;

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

  public EnumType EnumType
  {
    get
    {
      return _enumType;
    }
    set
    {
      __isset.enumType = true;
      this._enumType = value;
    }
  }

  public List<int> Values
  {
    get
    {
      return _values;
    }
    set
    {
      __isset.values = true;
      this._values = value;
    }
  }


  /// <summary>
  /// Only setters set these flags, and nothing here clears them. Isset is a struct, so Clone copies
  /// the flags along with the fields.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool enumType;
    public bool values;
  }

  public EnumListData() {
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
          if (field.Type == TType.I32) {
            // The int is cast unchecked, so a value with no matching EnumType member is stored
            // as-is.
            EnumType = (EnumType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.List) {
            {
              Values = new List<int>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                int _elem3 = default(int);
                _elem3 = iprot.ReadI32();
                Values.Add(_elem3);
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
    TStruct struc = new TStruct("EnumListData");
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
    // EnumType is a value type, so there is no null check. An unassigned EnumType is skipped
    // unless forceIsSet is passed, in which case it goes out as 0.
    if (__isset.enumType || forceIsSet) {
      field.Name = "enumType";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)EnumType);
      oprot.WriteFieldEnd();
    }
    if (Values != null && __isset.values || forceIsSet) {
      field.Name = "values";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        // The header goes first, then one I32 per element. For example, Values [3, 7] goes out as
        // an I32 list of 2 followed by 3 and 7.
        oprot.WriteListBegin(new TList(TType.I32, Values.Count));
        foreach (int _iter4 in Values)
        {
          oprot.WriteI32(_iter4);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("EnumListData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (__isset.enumType) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("EnumType: ");
      __sb.Append(EnumType);
    }
    if (Values != null && __isset.values) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Values: ");
      __sb.Append(Values);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// The copy is shallow: the clone gets its own __isset and EnumType but shares the same Values
  /// list. Adding to the list through one object shows up in the other.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
