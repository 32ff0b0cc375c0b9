/*
 * Groups a list of RewardData under a string id and serializes both through an Apache Thrift
 * protocol, with the list as field 2 of element type Struct. Read builds a fresh list and lets
 * each RewardData read itself. Write sends the element count, then has each element write itself.
 * The setters raise __isset flags, which decide which fields Write and ToString include.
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
public class RewardsData : TBase, IComponent, ICloneable
{
  private string _id;
  private List<RewardData> _rewards;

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

  public List<RewardData> Rewards
  {
    get
    {
      return _rewards;
    }
    set
    {
      __isset.rewards = true;
      this._rewards = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool rewards;
  }

  public RewardsData() {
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
              // A new list replaces any earlier one, so reading into a reused instance does not
              // append to old rewards. An empty list on the wire gives an empty list, not null.
              Rewards = new List<RewardData>();
              TList _list1 = iprot.ReadListBegin();
              // _list1.Count comes from the list header in the stream, and each pass reads exactly
              // one nested struct.
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                RewardData _elem3 = null;
                _elem3 = new RewardData();
                _elem3.Read(iprot);
                Rewards.Add(_elem3);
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
    TStruct struc = new TStruct("RewardsData");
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
    // A null Rewards is left out unless forceIsSet is given; an empty list still writes a header
    // with count 0.
    if (Rewards != null && __isset.rewards || forceIsSet) {
      field.Name = "rewards";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Rewards.Count));
        foreach (RewardData _iter4 in Rewards)
        {
          // Elements are written without forceIsSet, so each one follows only its own isset flags.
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
    StringBuilder __sb = new StringBuilder("RewardsData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (Rewards != null && __isset.rewards) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Rewards: ");
      // Appends the list's own ToString, which for List<T> is its type name, not its elements.
      __sb.Append(Rewards);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// Shallow copy: the clone shares the same Rewards list and RewardData objects, so adding to or
  /// editing one is seen through the other.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
