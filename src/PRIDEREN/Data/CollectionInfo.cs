/*
 * Gathers a collection as five lists of nested structs (cards, planeswalkers, decks, favorite
 * decks and claimable rewards) and moves it through a Thrift protocol. Read walks fields by ID
 * until Stop; for each list field it builds a fresh list and lets each new element read its own
 * struct from the stream. Write emits each flagged non-null list as a struct-typed list header
 * followed by each element's own Write. Setters raise the __isset flags that Write and ToString
 * check.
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
public class CollectionInfo : TBase
{
  private List<CardInfo> _cards;
  private List<PlaneswalkerInfo> _planeswalkers;
  private List<DeckInfo> _decks;
  private List<FavoriteDeckInfo> _favoriteDecks;
  private List<ClaimableRewardInfo> _claimableRewards;

  public List<CardInfo> Cards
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

  public List<PlaneswalkerInfo> Planeswalkers
  {
    get
    {
      return _planeswalkers;
    }
    set
    {
      __isset.planeswalkers = true;
      this._planeswalkers = value;
    }
  }

  public List<DeckInfo> Decks
  {
    get
    {
      return _decks;
    }
    set
    {
      __isset.decks = true;
      this._decks = value;
    }
  }

  public List<FavoriteDeckInfo> FavoriteDecks
  {
    get
    {
      return _favoriteDecks;
    }
    set
    {
      __isset.favoriteDecks = true;
      this._favoriteDecks = value;
    }
  }

  public List<ClaimableRewardInfo> ClaimableRewards
  {
    get
    {
      return _claimableRewards;
    }
    set
    {
      __isset.claimableRewards = true;
      this._claimableRewards = value;
    }
  }


  /// <summary>
  /// There is one flag per list. It is set by any assignment, including the list replacement Read
  /// performs, so lists read from the stream are written back out.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool cards;
    public bool planeswalkers;
    public bool decks;
    public bool favoriteDecks;
    public bool claimableRewards;
  }

  public CollectionInfo() {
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
        // Each list field is accepted only with the List wire type; a different type skips the
        // whole value and keeps the previous list.
        case 1:
          if (field.Type == TType.List) {
            {
              Cards = new List<CardInfo>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                CardInfo _elem3 = null;
                // Each element is a new CardInfo that consumes its own struct from the stream
                // before being added, advancing the stream past it; the loop runs exactly the
                // header's count times.
                _elem3 = new CardInfo();
                _elem3.Read(iprot);
                Cards.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.List) {
            {
              // Planeswalkers follows the same pattern as Cards under field 2, with its own loop
              // variables.
              Planeswalkers = new List<PlaneswalkerInfo>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                PlaneswalkerInfo _elem6 = null;
                _elem6 = new PlaneswalkerInfo();
                _elem6.Read(iprot);
                Planeswalkers.Add(_elem6);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.List) {
            {
              // Decks are rebuilt from field 3; a list header with count 0 leaves Decks as an
              // empty but flagged list.
              Decks = new List<DeckInfo>();
              TList _list7 = iprot.ReadListBegin();
              for( int _i8 = 0; _i8 < _list7.Count; ++_i8)
              {
                DeckInfo _elem9 = null;
                _elem9 = new DeckInfo();
                _elem9.Read(iprot);
                Decks.Add(_elem9);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.List) {
            {
              FavoriteDecks = new List<FavoriteDeckInfo>();
              TList _list10 = iprot.ReadListBegin();
              for( int _i11 = 0; _i11 < _list10.Count; ++_i11)
              {
                FavoriteDeckInfo _elem12 = null;
                _elem12 = new FavoriteDeckInfo();
                _elem12.Read(iprot);
                FavoriteDecks.Add(_elem12);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.List) {
            {
              // Claimable rewards come from field 5, each read by ClaimableRewardInfo.Read, which
              // keeps only its fields 1 and 2.
              ClaimableRewards = new List<ClaimableRewardInfo>();
              TList _list13 = iprot.ReadListBegin();
              for( int _i14 = 0; _i14 < _list13.Count; ++_i14)
              {
                ClaimableRewardInfo _elem15 = null;
                _elem15 = new ClaimableRewardInfo();
                _elem15.Read(iprot);
                ClaimableRewards.Add(_elem15);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // IDs above 5 are skipped, nested contents included.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // ReadFieldEnd closes every field, including skipped ones, before the next header is read.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("CollectionInfo");
    oprot.WriteStructBegin(struc);
    // A single TField is reused, with its name, type and ID overwritten for each list before
    // WriteFieldBegin.
    TField field = new TField();
    if (Cards != null && __isset.cards || forceIsSet) {
      field.Name = "cards";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The header declares Struct elements and takes its count from the list, so Read on the
        // receiving side loops the same number of times.
        oprot.WriteListBegin(new TList(TType.Struct, Cards.Count));
        foreach (CardInfo _iter16 in Cards)
        {
          // Elements are written with only the protocol argument, so the collection's forceIsSet
          // is not passed on to them.
          _iter16.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Planeswalkers != null && __isset.planeswalkers || forceIsSet) {
      field.Name = "planeswalkers";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Planeswalkers.Count));
        foreach (PlaneswalkerInfo _iter17 in Planeswalkers)
        {
          _iter17.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Decks != null && __isset.decks || forceIsSet) {
      field.Name = "decks";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Decks.Count));
        foreach (DeckInfo _iter18 in Decks)
        {
          _iter18.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (FavoriteDecks != null && __isset.favoriteDecks || forceIsSet) {
      field.Name = "favoriteDecks";
      field.Type = TType.List;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, FavoriteDecks.Count));
        foreach (FavoriteDeckInfo _iter19 in FavoriteDecks)
        {
          _iter19.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // Lists are written in ID order 1 to 5; Read dispatches on IDs, so it does not depend on that
    // order.
    if (ClaimableRewards != null && __isset.claimableRewards || forceIsSet) {
      field.Name = "claimableRewards";
      field.Type = TType.List;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, ClaimableRewards.Count));
        foreach (ClaimableRewardInfo _iter20 in ClaimableRewards)
        {
          _iter20.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // The Stop marker is written even when no list was flagged, giving an empty struct.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("CollectionInfo(");
    bool __first = true;
    if (Cards != null && __isset.cards) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Cards: ");
      // Each list is appended through its ToString, which gives the list's type name, not the
      // cards it holds.
      __sb.Append(Cards);
    }
    if (Planeswalkers != null && __isset.planeswalkers) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Planeswalkers: ");
      __sb.Append(Planeswalkers);
    }
    if (Decks != null && __isset.decks) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Decks: ");
      __sb.Append(Decks);
    }
    if (FavoriteDecks != null && __isset.favoriteDecks) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("FavoriteDecks: ");
      __sb.Append(FavoriteDecks);
    }
    if (ClaimableRewards != null && __isset.claimableRewards) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ClaimableRewards: ");
      __sb.Append(ClaimableRewards);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
