/*
 * Holds one deck's record as a Thrift struct of twelve optional fields and moves it to and from
 * any TProtocol. Each setter stores its value and raises the matching flag in __isset. Write and
 * ToString emit only flagged fields, and for strings and lists only non-null ones. Read raises
 * flags only for fields that arrive with the expected wire type. Field IDs and wire types must
 * match between Read and Write, or one side skips what the other wrote.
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
public class DeckInfo : TBase
{
  private string _id;
  private string _staticId;
  private string _name;
  private string _planeswalkerId;
  private List<string> _cards;
  private List<string> _wishlist;
  private bool _completed;
  private bool _isThemeDeck;
  private bool _isEventDeck;
  private bool _rewardClaimed;
  private string _sourceDeckId;
  private bool _sourceLinkIsBroken;

  public string Id
  {
    get
    {
      return _id;
    }
    set
    {
      // Every setter raises its flag even when given null. Write and ToString still drop a null
      // string or list, so assigning null gives the same output as never setting it unless Write
      // is forced.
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
      // Returns the stored list itself, so adding or removing cards through it changes what Write
      // serializes without touching the flag; the flag changes only through the setter.
      return _cards;
    }
    set
    {
      __isset.cards = true;
      this._cards = value;
    }
  }

  public List<string> Wishlist
  {
    get
    {
      return _wishlist;
    }
    set
    {
      __isset.wishlist = true;
      this._wishlist = value;
    }
  }

  public bool Completed
  {
    get
    {
      // For bool fields the flag is what tells an explicit false apart from never set: a fresh
      // object returns false here, but Write omits field 7 until the setter runs.
      return _completed;
    }
    set
    {
      __isset.completed = true;
      this._completed = value;
    }
  }

  public bool IsThemeDeck
  {
    get
    {
      return _isThemeDeck;
    }
    set
    {
      __isset.isThemeDeck = true;
      this._isThemeDeck = value;
    }
  }

  public bool IsEventDeck
  {
    get
    {
      return _isEventDeck;
    }
    set
    {
      __isset.isEventDeck = true;
      this._isEventDeck = value;
    }
  }

  public bool RewardClaimed
  {
    get
    {
      return _rewardClaimed;
    }
    set
    {
      __isset.rewardClaimed = true;
      this._rewardClaimed = value;
    }
  }

  public string SourceDeckId
  {
    get
    {
      return _sourceDeckId;
    }
    set
    {
      __isset.sourceDeckId = true;
      this._sourceDeckId = value;
    }
  }

  public bool SourceLinkIsBroken
  {
    get
    {
      return _sourceLinkIsBroken;
    }
    set
    {
      __isset.sourceLinkIsBroken = true;
      this._sourceLinkIsBroken = value;
    }
  }


  /// <summary>
  /// A public field of struct type, so a caller can change one flag in place, e.g.
  /// __isset.completed = false, which hides field 7 from Write and ToString while leaving the
  /// stored value as it was.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool staticId;
    public bool name;
    public bool planeswalkerId;
    public bool cards;
    public bool wishlist;
    public bool completed;
    public bool isThemeDeck;
    public bool isEventDeck;
    public bool rewardClaimed;
    public bool sourceDeckId;
    public bool sourceLinkIsBroken;
  }

  /// <summary>
  /// Starts with every flag false, strings and lists null and bools false, so Write on a fresh
  /// instance emits only the struct begin, the stop marker and the struct end.
  /// </summary>
  public DeckInfo() {
  }

  /// <summary>
  /// Fills this instance from the protocol one field per loop pass until the stop marker, which
  /// needs no ReadFieldEnd. Values already held are not cleared, so a field missing from the input
  /// keeps its earlier value and flag. The Begin and End calls must pair up in this order, or the
  /// stream position is off for whatever is read next.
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
      // Fields are matched by numeric ID, not by name, so the order they arrive in does not
      // matter; a repeated ID is handled again and the later value replaces the earlier one.
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.String) {
            Id = iprot.ReadString();
          } else { 
            // A known ID with an unexpected wire type is skipped whole, value and all, leaving the
            // property and its flag untouched; e.g. field 1 sent as an I32 leaves Id as it was.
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
          if (field.Type == TType.String) {
            Name = iprot.ReadString();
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
              // A new list is made each time field 5 arrives, so a repeat replaces the earlier
              // list rather than appending to it; an empty wire list still yields a non-null empty
              // list with the flag raised.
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
          if (field.Type == TType.List) {
            {
              Wishlist = new List<string>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                string _elem6 = null;
                _elem6 = iprot.ReadString();
                Wishlist.Add(_elem6);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.Bool) {
            Completed = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.Bool) {
            IsThemeDeck = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.Bool) {
            IsEventDeck = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.Bool) {
            RewardClaimed = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.String) {
            SourceDeckId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 12:
          if (field.Type == TType.Bool) {
            SourceLinkIsBroken = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // IDs outside 1 to 12 are skipped by their wire type, so input carrying fields this class
        // doesn't define still parses; those values are dropped and never written back.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Writes fields in ID order 1 to 12, then the stop marker that ends Read's loop. E.g. an
  /// instance with only Name = "X" and Completed = false set writes field 3, then field 7 holding
  /// false, then stop.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("DeckInfo");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // && binds tighter than ||, so this reads (Id != null && __isset.id) || forceIsSet: forceIsSet
    // alone is enough to enter the block, whatever the flag or the value.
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
    if (Name != null && __isset.name || forceIsSet) {
      field.Name = "name";
      field.Type = TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Name);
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
    if (Cards != null && __isset.cards || forceIsSet) {
      field.Name = "cards";
      field.Type = TType.List;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      {
        // The header carries the element type and the count taken before iterating, and exactly
        // that many strings follow it.
        oprot.WriteListBegin(new TList(TType.String, Cards.Count));
        foreach (string _iter7 in Cards)
        {
          oprot.WriteString(_iter7);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Wishlist != null && __isset.wishlist || forceIsSet) {
      field.Name = "wishlist";
      field.Type = TType.List;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.String, Wishlist.Count));
        foreach (string _iter8 in Wishlist)
        {
          oprot.WriteString(_iter8);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // Bool fields have no null to test, so only the flag and forceIsSet decide whether field 7 is
    // written.
    if (__isset.completed || forceIsSet) {
      field.Name = "completed";
      field.Type = TType.Bool;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Completed);
      oprot.WriteFieldEnd();
    }
    if (__isset.isThemeDeck || forceIsSet) {
      field.Name = "isThemeDeck";
      field.Type = TType.Bool;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(IsThemeDeck);
      oprot.WriteFieldEnd();
    }
    if (__isset.isEventDeck || forceIsSet) {
      field.Name = "isEventDeck";
      field.Type = TType.Bool;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(IsEventDeck);
      oprot.WriteFieldEnd();
    }
    if (__isset.rewardClaimed || forceIsSet) {
      field.Name = "rewardClaimed";
      field.Type = TType.Bool;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(RewardClaimed);
      oprot.WriteFieldEnd();
    }
    if (SourceDeckId != null && __isset.sourceDeckId || forceIsSet) {
      field.Name = "sourceDeckId";
      field.Type = TType.String;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(SourceDeckId);
      oprot.WriteFieldEnd();
    }
    if (__isset.sourceLinkIsBroken || forceIsSet) {
      field.Name = "sourceLinkIsBroken";
      field.Type = TType.Bool;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(SourceLinkIsBroken);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Builds one line such as DeckInfo(Name: X, Completed: False) with the same presence rules as
  /// unforced Write; unset fields are left out, so a fresh instance gives DeckInfo().
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("DeckInfo(");
    // Tracks whether any entry has been appended yet, so the ", " separator goes only between
    // entries and never before the first.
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
    if (Name != null && __isset.name) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Name: ");
      __sb.Append(Name);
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
    if (Wishlist != null && __isset.wishlist) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Wishlist: ");
      __sb.Append(Wishlist);
    }
    if (__isset.completed) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Completed: ");
      __sb.Append(Completed);
    }
    if (__isset.isThemeDeck) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("IsThemeDeck: ");
      __sb.Append(IsThemeDeck);
    }
    if (__isset.isEventDeck) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("IsEventDeck: ");
      __sb.Append(IsEventDeck);
    }
    if (__isset.rewardClaimed) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("RewardClaimed: ");
      __sb.Append(RewardClaimed);
    }
    if (SourceDeckId != null && __isset.sourceDeckId) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("SourceDeckId: ");
      __sb.Append(SourceDeckId);
    }
    if (__isset.sourceLinkIsBroken) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("SourceLinkIsBroken: ");
      __sb.Append(SourceLinkIsBroken);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
