/*
 * Groups a list of TierData records under a string id and serializes them with Thrift, delegating
 * each element to TierData.Read and TierData.Write. Property setters flag fields in __isset, and
 * those flags decide what Write and ToString emit. Clone returns a shallow copy, so the copy and
 * the original share the same Tiers list and its elements.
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
public class TiersData : TBase, IComponent, ICloneable
{
  private string _id;
  private List<TierData> _tiers;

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

  public List<TierData> Tiers
  {
    get
    {
      return _tiers;
    }
    set
    {
      __isset.tiers = true;
      this._tiers = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool tiers;
  }

  public TiersData() {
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
              // A fresh list replaces any previous one, so a repeated field 2 keeps only the last
              // list read; the loop count comes from the list header.
              Tiers = new List<TierData>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                TierData _elem3 = null;
                _elem3 = new TierData();
                _elem3.Read(iprot);
                Tiers.Add(_elem3);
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
    TStruct struc = new TStruct("TiersData");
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
    // Tiers.Count is written in the list header before the elements, and each element is written
    // with its own default forceIsSet, so forcing here does not force the fields inside the tiers.
    if (Tiers != null && __isset.tiers || forceIsSet) {
      field.Name = "tiers";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Tiers.Count));
        foreach (TierData _iter4 in Tiers)
        {
          _iter4.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("TiersData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (Tiers != null && __isset.tiers) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Tiers: ");
      __sb.Append(Tiers);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// __isset is a struct, so its flags are copied and change independently afterwards, while edits
  /// made through the list show in both objects.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
