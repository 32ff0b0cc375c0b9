/*
 * Describes one card entry: two string identifiers, two integer counts and a list of booster
 * records. It converts the entry to and from a Thrift protocol stream. Setters raise presence
 * flags that Write and ToString check, and Read assigns through those same setters, so every field
 * it finds is flagged. GetCopy builds a second instance through the setters too.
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
public class CardInfo : TBase
{
  private string _id;
  private string _staticId;
  /// <summary>
  /// An int has no null state, so __isset alone separates an unset 0 from a stored 0.
  /// </summary>
  private int _quantity;
  private int _xp;
  private List<BoosterId> _boosterIds;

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

  public string StaticId
  {
    get
    {
      return _staticId;
    }
    set
    {
      __isset.staticId = true;
      this._staticId = value;
    }
  }

  public int Quantity
  {
    get
    {
      return _quantity;
    }
    set
    {
      __isset.quantity = true;
      this._quantity = value;
    }
  }

  public int Xp
  {
    get
    {
      return _xp;
    }
    set
    {
      __isset.xp = true;
      this._xp = value;
    }
  }

  public List<BoosterId> BoosterIds
  {
    get
    {
      return _boosterIds;
    }
    set
    {
      __isset.boosterIds = true;
      this._boosterIds = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool staticId;
    public bool quantity;
    public bool xp;
    public bool boosterIds;
  }

  public CardInfo() {
  }

  /// <summary>
  /// Reads fields 1 to 5 until Stop. The ids must arrive as String, the counts as I32 and the
  /// boosters as List; any mismatched type or unknown ID is skipped and leaves that field
  /// unchanged.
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
            Id = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.String) {
            StaticId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Quantity = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Xp = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.List) {
            {
              // Each read replaces the list, so a repeated field 5 keeps only its last contents.
              BoosterIds = new List<BoosterId>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                BoosterId _elem3 = new BoosterId();
                _elem3.Read(iprot);
                BoosterIds.Add(_elem3);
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
    TStruct struc = new TStruct("CardInfo");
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
    if (StaticId != null && __isset.staticId || forceIsSet) {
      field.Name = "staticId";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(StaticId);
      oprot.WriteFieldEnd();
    }
    // Integers are written on the flag alone: a Quantity explicitly set to 0 is written, while one
    // that was never set is not.
    if (__isset.quantity || forceIsSet) {
      field.Name = "quantity";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Quantity);
      oprot.WriteFieldEnd();
    }
    if (__isset.xp || forceIsSet) {
      field.Name = "xp";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Xp);
      oprot.WriteFieldEnd();
    }
    if (BoosterIds != null && __isset.boosterIds || forceIsSet) {
      field.Name = "boosterIds";
      field.Type = TType.List;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, BoosterIds.Count));
        foreach (BoosterId _iter4 in BoosterIds)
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

  /// <summary>
  /// The integers print on their flag alone, while the strings and the list also need a non-null
  /// value.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("CardInfo(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (StaticId != null && __isset.staticId) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("StaticId: ");
      __sb.Append(StaticId);
    }
    if (__isset.quantity) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Quantity: ");
      __sb.Append(Quantity);
    }
    if (__isset.xp) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Xp: ");
      __sb.Append(Xp);
    }
    if (BoosterIds != null && __isset.boosterIds) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("BoosterIds: ");
      __sb.Append(BoosterIds);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// Assigns every property through its setter, so all five flags in the copy are true even where
  /// the source's flags were false. For example, a source with only Id set yields a copy that
  /// writes quantity 0 and xp 0. A null string stays null and is still left out by Write. source
  /// must be non-null.
  /// </summary>
  public static CardInfo GetCopy(CardInfo source)
  {
    CardInfo target = new CardInfo();
    target.Id = source.Id;
    target.StaticId = source.StaticId;
    target.Quantity = source.Quantity;
    target.Xp = source.Xp;
    // The copy gets a new List holding the same BoosterId objects. Adding or removing entries is
    // independent between the two, but editing an element shows in both.
    target.BoosterIds = source.BoosterIds == null ? null : new List<BoosterId>(source.BoosterIds);
    return target;
  }
}
}
