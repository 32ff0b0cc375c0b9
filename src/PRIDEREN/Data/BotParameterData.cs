/*
 * Holds an id, three integers and two lists of nested records, PlaneswalkerInfo and
 * RarityDistributionData, and moves them over a Thrift protocol as fields 1 to 6. Setters raise
 * flags in __isset, Read fills fields through those setters, and Write and ToString send only
 * flagged fields, with each list written element by element through the element's own Write. Clone
 * gives a shallow copy that shares both lists.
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
public class BotParameterData : TBase, IComponent, ICloneable
{
  private string _id;
  /// <summary>
  /// Any int is accepted for these levels; neither Read nor the setters enforce an ordering or
  /// range between them.
  /// </summary>
  private int _playerMinLevel;
  private int _playerMaxLevel;
  /// <summary>
  /// All three ints default to 0; a 0 is sent only when its setter was called, because Write tests
  /// the flag, not the value.
  /// </summary>
  private int _botToPLayerLevelDifference;
  private List<PlaneswalkerInfo> _availablePlaneswalker;
  private List<RarityDistributionData> _cardRarityDistribution;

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

  public int PlayerMinLevel
  {
    get
    {
      return _playerMinLevel;
    }
    set
    {
      __isset.playerMinLevel = true;
      this._playerMinLevel = value;
    }
  }

  public int PlayerMaxLevel
  {
    get
    {
      return _playerMaxLevel;
    }
    set
    {
      __isset.playerMaxLevel = true;
      this._playerMaxLevel = value;
    }
  }

  public int BotToPLayerLevelDifference
  {
    get
    {
      return _botToPLayerLevelDifference;
    }
    set
    {
      __isset.botToPLayerLevelDifference = true;
      this._botToPLayerLevelDifference = value;
    }
  }

  public List<PlaneswalkerInfo> AvailablePlaneswalker
  {
    get
    {
      return _availablePlaneswalker;
    }
    set
    {
      __isset.availablePlaneswalker = true;
      this._availablePlaneswalker = value;
    }
  }

  public List<RarityDistributionData> CardRarityDistribution
  {
    get
    {
      return _cardRarityDistribution;
    }
    set
    {
      __isset.cardRarityDistribution = true;
      this._cardRarityDistribution = value;
    }
  }


  /// <summary>
  /// One flag per field; the int fields rely on these alone, while the reference fields also need a
  /// non-null value to be written or printed.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool playerMinLevel;
    public bool playerMaxLevel;
    public bool botToPLayerLevelDifference;
    public bool availablePlaneswalker;
    public bool cardRarityDistribution;
  }

  public BotParameterData() {
  }

  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    while (true)
    {
      // Each pass reads one field header; a Stop type ends the struct, and every other header is
      // paired with ReadFieldEnd below.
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
          // Field 2 must arrive as I32; a mismatched type is skipped, so the property keeps its
          // old value and flag.
          if (field.Type == TType.I32) {
            PlayerMinLevel = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            PlayerMaxLevel = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            BotToPLayerLevelDifference = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.List) {
            {
              // Reading a list always starts a new one, so elements from an earlier Read are
              // dropped rather than appended to.
              AvailablePlaneswalker = new List<PlaneswalkerInfo>();
              TList _list1 = iprot.ReadListBegin();
              // The loop runs for the count the list header declares; a count of 0 leaves an empty
              // but flagged list.
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                // Each element reads its own struct from the same protocol, so the stream moves
                // past it before the next element starts.
                PlaneswalkerInfo _elem3 = new PlaneswalkerInfo();
                _elem3.Read(iprot);
                AvailablePlaneswalker.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.List) {
            {
              // Same pattern as field 5: replace the list, then fill it from the declared count.
              CardRarityDistribution = new List<RarityDistributionData>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                RarityDistributionData _elem6 = null;
                _elem6 = new RarityDistributionData();
                _elem6.Read(iprot);
                CardRarityDistribution.Add(_elem6);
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
    TStruct struc = new TStruct("BotParameterData");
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
    // Ints have no null test: the flag alone decides, and forceIsSet writes them even when they
    // hold the default 0.
    if (__isset.playerMinLevel || forceIsSet) {
      field.Name = "playerMinLevel";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(PlayerMinLevel);
      oprot.WriteFieldEnd();
    }
    if (__isset.playerMaxLevel || forceIsSet) {
      field.Name = "playerMaxLevel";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(PlayerMaxLevel);
      oprot.WriteFieldEnd();
    }
    if (__isset.botToPLayerLevelDifference || forceIsSet) {
      field.Name = "botToPLayerLevelDifference";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(BotToPLayerLevelDifference);
      oprot.WriteFieldEnd();
    }
    // The header declares Struct elements and the current count; elements follow in list order,
    // each with its own flags, since forceIsSet isn't passed down.
    if (AvailablePlaneswalker != null && __isset.availablePlaneswalker || forceIsSet) {
      field.Name = "availablePlaneswalker";
      field.Type = TType.List;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, AvailablePlaneswalker.Count));
        foreach (PlaneswalkerInfo _iter7 in AvailablePlaneswalker)
        {
          _iter7.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (CardRarityDistribution != null && __isset.cardRarityDistribution || forceIsSet) {
      field.Name = "cardRarityDistribution";
      field.Type = TType.List;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, CardRarityDistribution.Count));
        foreach (RarityDistributionData _iter8 in CardRarityDistribution)
        {
          _iter8.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Lists are appended as objects, so they print through List's own ToString rather than element
  /// by element.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("BotParameterData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (__isset.playerMinLevel) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("PlayerMinLevel: ");
      __sb.Append(PlayerMinLevel);
    }
    if (__isset.playerMaxLevel) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("PlayerMaxLevel: ");
      __sb.Append(PlayerMaxLevel);
    }
    if (__isset.botToPLayerLevelDifference) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("BotToPLayerLevelDifference: ");
      __sb.Append(BotToPLayerLevelDifference);
    }
    if (AvailablePlaneswalker != null && __isset.availablePlaneswalker) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("AvailablePlaneswalker: ");
      __sb.Append(AvailablePlaneswalker);
    }
    if (CardRarityDistribution != null && __isset.cardRarityDistribution) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("CardRarityDistribution: ");
      __sb.Append(CardRarityDistribution);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  public object Clone()
  {
    // MemberwiseClone copies the ints, the id reference and the __isset struct, but both lists are
    // shared with the original, so editing a list through the clone changes the original too.
    return MemberwiseClone();
  }
}
}
