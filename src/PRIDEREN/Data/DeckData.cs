/*
 * Describes one deck entry, with four strings (id, default name, description, planeswalker id), a
 * list of card strings, a series, an unlock level, a tier, a VIP flag and type, a product id and a
 * list of SegmentData entries, and serializes it over Thrift as fields 1 to 12. Every setter
 * raises a flag in __isset. Read assigns through those setters and delegates each SegmentData to
 * its own Read. Write and ToString emit only fields whose flags are raised and, for reference
 * types, whose values are non-null. Clone gives a shallow copy that shares the Cards and
 * VisibleSegments lists with the original.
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
public class DeckData : TBase, IComponent, ICloneable
{
  private string _id;
  private string _defaultName;
  private string _description;
  private string _planeswalkerId;
  /// <summary>
  /// Kept as read, in stream order; duplicate strings are stored as separate entries, since Read
  /// only appends.
  /// </summary>
  private List<string> _cards;
  private SeriesType _series;
  private int _unlockLevel;
  private int _deckTier;
  /// <summary>
  /// IsVIP and DeckVIPType are stored and flagged separately, and nothing here keeps them
  /// consistent, so a deck can carry a VIPType while IsVIP is false.
  /// </summary>
  private bool _isVIP;
  private VIPType _deckVIPType;
  private string _productId;
  /// <summary>
  /// Elements are SegmentData structs, each read and written through its own methods.
  /// </summary>
  private List<SegmentData> _visibleSegments;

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

  public string DefaultName
  {
    get
    {
      return _defaultName;
    }
    set
    {
      __isset.defaultName = true;
      this._defaultName = value;
    }
  }

  public string Description
  {
    get
    {
      return _description;
    }
    set
    {
      __isset.description = true;
      this._description = value;
    }
  }

  public string PlaneswalkerId
  {
    get
    {
      return _planeswalkerId;
    }
    set
    {
      __isset.planeswalkerId = true;
      this._planeswalkerId = value;
    }
  }

  public List<string> Cards
  {
    get
    {
      return _cards;
    }
    set
    {
      __isset.cards = true;
      this._cards = value;
    }
  }

  public SeriesType Series
  {
    get
    {
      return _series;
    }
    set
    {
      __isset.series = true;
      this._series = value;
    }
  }

  public int UnlockLevel
  {
    get
    {
      return _unlockLevel;
    }
    set
    {
      __isset.unlockLevel = true;
      this._unlockLevel = value;
    }
  }

  public int DeckTier
  {
    get
    {
      return _deckTier;
    }
    set
    {
      __isset.deckTier = true;
      this._deckTier = value;
    }
  }

  public bool IsVIP
  {
    get
    {
      return _isVIP;
    }
    set
    {
      __isset.isVIP = true;
      this._isVIP = value;
    }
  }

  public VIPType DeckVIPType
  {
    get
    {
      return _deckVIPType;
    }
    set
    {
      __isset.deckVIPType = true;
      this._deckVIPType = value;
    }
  }

  public string ProductId
  {
    get
    {
      return _productId;
    }
    set
    {
      __isset.productId = true;
      this._productId = value;
    }
  }

  public List<SegmentData> VisibleSegments
  {
    get
    {
      return _visibleSegments;
    }
    set
    {
      __isset.visibleSegments = true;
      this._visibleSegments = value;
    }
  }


  /// <summary>
  /// Twelve presence flags, one per field. For the value-type fields (Series, UnlockLevel,
  /// DeckTier, IsVIP, DeckVIPType) these flags are the only way to tell an unset default from an
  /// assigned one, since 0 and false are also their defaults.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool defaultName;
    public bool description;
    public bool planeswalkerId;
    public bool cards;
    public bool series;
    public bool unlockLevel;
    public bool deckTier;
    public bool isVIP;
    public bool deckVIPType;
    public bool productId;
    public bool visibleSegments;
  }

  public DeckData() {
  }

  /// <summary>
  /// Reads until the Stop marker, accepting fields in any order. A known ID with the wrong wire
  /// type, or an unknown ID, is skipped and leaves the current value and flag untouched. Fields
  /// missing from the stream keep their previous values, so decoding into a reused instance keeps
  /// stale data for any field the new stream omits.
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
            DefaultName = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.String) {
            Description = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.String) {
            PlaneswalkerId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.List) {
            {
              // The card list is rebuilt from the element count in the list header. A count of 0
              // yields an empty but flagged list, which Write later emits as an empty list.
              Cards = new List<string>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                string _elem3 = null;
                _elem3 = iprot.ReadString();
                Cards.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            // As with DeckVIPType, the integer is cast to the enum without validation, so unknown
            // numbers survive a read and are written back unchanged.
            Series = (SeriesType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.I32) {
            // Stored as received; no lower or upper bound is applied here.
            UnlockLevel = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.I32) {
            DeckTier = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.Bool) {
            // A bool field is accepted only if its wire type is Bool; an I32 0 or 1 is skipped
            // instead.
            IsVIP = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.I32) {
            DeckVIPType = (VIPType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.String) {
            ProductId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 12:
          if (field.Type == TType.List) {
            {
              // Each SegmentData is constructed fresh and fills itself from the stream before
              // being appended, so element order matches the stream.
              VisibleSegments = new List<SegmentData>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                SegmentData _elem6 = null;
                _elem6 = new SegmentData();
                _elem6.Read(iprot);
                VisibleSegments.Add(_elem6);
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

  /// <summary>
  /// Emits flagged fields in ascending ID order, 1 through 12, then the Stop marker. Each test
  /// groups as (present and flagged) or forceIsSet, so forcing writes every field, with unset
  /// numbers as 0 and unset flags as false, and requires all string and list fields to be non-null.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("DeckData");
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
    if (DefaultName != null && __isset.defaultName || forceIsSet) {
      field.Name = "defaultName";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(DefaultName);
      oprot.WriteFieldEnd();
    }
    if (Description != null && __isset.description || forceIsSet) {
      field.Name = "description";
      field.Type = TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Description);
      oprot.WriteFieldEnd();
    }
    if (PlaneswalkerId != null && __isset.planeswalkerId || forceIsSet) {
      field.Name = "planeswalkerId";
      field.Type = TType.String;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(PlaneswalkerId);
      oprot.WriteFieldEnd();
    }
    // Cards is written only when it is non-null and flagged; an empty list still produces a list
    // header with count 0.
    if (Cards != null && __isset.cards || forceIsSet) {
      field.Name = "cards";
      field.Type = TType.List;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.String, Cards.Count));
        foreach (string _iter7 in Cards)
        {
          oprot.WriteString(_iter7);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // Enum fields are written as their underlying int, the same form Read casts back from.
    if (__isset.series || forceIsSet) {
      field.Name = "series";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Series);
      oprot.WriteFieldEnd();
    }
    if (__isset.unlockLevel || forceIsSet) {
      field.Name = "unlockLevel";
      field.Type = TType.I32;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(UnlockLevel);
      oprot.WriteFieldEnd();
    }
    if (__isset.deckTier || forceIsSet) {
      field.Name = "deckTier";
      field.Type = TType.I32;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(DeckTier);
      oprot.WriteFieldEnd();
    }
    // IsVIP is written whenever its flag is set, so an explicit false is sent while an untouched
    // false is omitted.
    if (__isset.isVIP || forceIsSet) {
      field.Name = "isVIP";
      field.Type = TType.Bool;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(IsVIP);
      oprot.WriteFieldEnd();
    }
    if (__isset.deckVIPType || forceIsSet) {
      field.Name = "deckVIPType";
      field.Type = TType.I32;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)DeckVIPType);
      oprot.WriteFieldEnd();
    }
    if (ProductId != null && __isset.productId || forceIsSet) {
      field.Name = "productId";
      field.Type = TType.String;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(ProductId);
      oprot.WriteFieldEnd();
    }
    if (VisibleSegments != null && __isset.visibleSegments || forceIsSet) {
      field.Name = "visibleSegments";
      field.Type = TType.List;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      {
        // Uses the current Count, so segments added after assignment are included in both the
        // header and the loop.
        oprot.WriteListBegin(new TList(TType.Struct, VisibleSegments.Count));
        foreach (SegmentData _iter8 in VisibleSegments)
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
  /// Lists flagged fields in declaration order, with ", " before each field after the first.
  /// Example: with Id "d", DeckTier 2 and IsVIP true, the result is "DeckData(Id: d, DeckTier: 2,
  /// IsVIP: True)". Enums print their member name, or the number if none matches. The two lists
  /// print through List.ToString, which shows the type name rather than the contents.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("DeckData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (DefaultName != null && __isset.defaultName) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("DefaultName: ");
      __sb.Append(DefaultName);
    }
    if (Description != null && __isset.description) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Description: ");
      __sb.Append(Description);
    }
    if (PlaneswalkerId != null && __isset.planeswalkerId) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("PlaneswalkerId: ");
      __sb.Append(PlaneswalkerId);
    }
    if (Cards != null && __isset.cards) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Cards: ");
      __sb.Append(Cards);
    }
    if (__isset.series) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Series: ");
      __sb.Append(Series);
    }
    if (__isset.unlockLevel) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("UnlockLevel: ");
      __sb.Append(UnlockLevel);
    }
    if (__isset.deckTier) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("DeckTier: ");
      __sb.Append(DeckTier);
    }
    if (__isset.isVIP) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("IsVIP: ");
      __sb.Append(IsVIP);
    }
    if (__isset.deckVIPType) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("DeckVIPType: ");
      __sb.Append(DeckVIPType);
    }
    if (ProductId != null && __isset.productId) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ProductId: ");
      __sb.Append(ProductId);
    }
    if (VisibleSegments != null && __isset.visibleSegments) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("VisibleSegments: ");
      __sb.Append(VisibleSegments);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// Shallow copy: the strings and numbers are effectively independent, but Cards and
  /// VisibleSegments are the same list objects, so adding a card to the clone's list also changes
  /// the original.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
