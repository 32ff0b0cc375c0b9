/*
 * Holds seven lists of records and moves them to and from a Thrift protocol stream. Each property
 * setter also raises a matching flag in __isset, and Read, Write and ToString use those flags,
 * together with a null check, to decide which lists exist. Read rebuilds each list from a numbered
 * field and hands every element to that element type's own Read on the same stream. Write emits
 * the same field numbers in ascending order and ends with a stop marker, which is what ends Read's
 * loop. The field IDs in Read and Write must stay in step.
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
public class CardDatabaseAsset : StaticDB, TBase
{
  /// <summary>
  /// Backing stores. Only assignment through the properties records a list as present, so writing
  /// these fields directly leaves the list out of Write and ToString.
  /// </summary>
  private List<Entity> _entities;
  private List<CardData> _cards;
  private List<StatsData> _stats;
  private List<AbilityData> _abilities;
  private List<ManaData> _mana;
  private List<EvergreenData> _evergreens;
  private List<CardArtData> _cardArts;

  public List<Entity> Entities
  {
    get
    {
      return _entities;
    }
    // Setting marks the field present even when value is null, and nothing clears the flag. Write
    // still skips a null list unless forced.
    set
    {
      __isset.entities = true;
      this._entities = value;
    }
  }

  public List<CardData> Cards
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

  public List<StatsData> Stats
  {
    get
    {
      return _stats;
    }
    set
    {
      __isset.stats = true;
      this._stats = value;
    }
  }

  public List<AbilityData> Abilities
  {
    get
    {
      return _abilities;
    }
    set
    {
      __isset.abilities = true;
      this._abilities = value;
    }
  }

  public List<ManaData> Mana
  {
    get
    {
      return _mana;
    }
    set
    {
      __isset.mana = true;
      this._mana = value;
    }
  }

  public List<EvergreenData> Evergreens
  {
    get
    {
      return _evergreens;
    }
    set
    {
      __isset.evergreens = true;
      this._evergreens = value;
    }
  }

  public List<CardArtData> CardArts
  {
    get
    {
      return _cardArts;
    }
    set
    {
      __isset.cardArts = true;
      this._cardArts = value;
    }
  }


  /// <summary>
  /// Presence flags, one per list. Isset is a struct, so a field-by-field copy of the object copies
  /// the flags by value.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool entities;
    public bool cards;
    public bool stats;
    public bool abilities;
    public bool mana;
    public bool evergreens;
    public bool cardArts;
  }

  /// <summary>
  /// Leaves every list null and every flag false, so a fresh instance writes only the stop marker.
  /// </summary>
  public CardDatabaseAsset() {
  }

  /// <summary>
  /// Consumes one struct from iprot by looping over field headers until the Stop marker and
  /// dispatching on field ID. A field whose ID is unknown or whose wire type is not List is skipped
  /// whole by TProtocolUtil.Skip, so input with extra or retyped fields still parses. Fields absent
  /// from the input leave their list and flag as they were.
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
          if (field.Type == TType.List) {
            {
              // A fresh list replaces any earlier one, so if ID 1 appears twice only the later
              // contents remain. An empty wire list still yields a non-null, flagged list.
              Entities = new List<Entity>();
              TList _list1 = iprot.ReadListBegin();
              // The count comes from the list header. Each element reads its own nested struct
              // from the same stream, so elements must be read one after another in order.
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                Entity _elem3 = null;
                _elem3 = new Entity();
                _elem3.Read(iprot);
                Entities.Add(_elem3);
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
              Cards = new List<CardData>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                CardData _elem6 = null;
                _elem6 = new CardData();
                _elem6.Read(iprot);
                Cards.Add(_elem6);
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
              Stats = new List<StatsData>();
              TList _list7 = iprot.ReadListBegin();
              for( int _i8 = 0; _i8 < _list7.Count; ++_i8)
              {
                StatsData _elem9 = null;
                _elem9 = new StatsData();
                _elem9.Read(iprot);
                Stats.Add(_elem9);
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
              Abilities = new List<AbilityData>();
              TList _list10 = iprot.ReadListBegin();
              for( int _i11 = 0; _i11 < _list10.Count; ++_i11)
              {
                AbilityData _elem12 = null;
                _elem12 = new AbilityData();
                _elem12.Read(iprot);
                Abilities.Add(_elem12);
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
              Mana = new List<ManaData>();
              TList _list13 = iprot.ReadListBegin();
              for( int _i14 = 0; _i14 < _list13.Count; ++_i14)
              {
                ManaData _elem15 = null;
                _elem15 = new ManaData();
                _elem15.Read(iprot);
                Mana.Add(_elem15);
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
              Evergreens = new List<EvergreenData>();
              TList _list16 = iprot.ReadListBegin();
              for( int _i17 = 0; _i17 < _list16.Count; ++_i17)
              {
                EvergreenData _elem18 = null;
                _elem18 = new EvergreenData();
                _elem18.Read(iprot);
                Evergreens.Add(_elem18);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.List) {
            {
              CardArts = new List<CardArtData>();
              TList _list19 = iprot.ReadListBegin();
              for( int _i20 = 0; _i20 < _list19.Count; ++_i20)
              {
                CardArtData _elem21 = null;
                _elem21 = new CardArtData();
                _elem21.Read(iprot);
                CardArts.Add(_elem21);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown field IDs, such as 8, are skipped rather than rejected.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // Every field is closed before the loop reads the next header, including fields that were
      // skipped.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Writes the present lists in field ID order 1 to 7. A list is written only if it is non-null
  /// and its flag is set. Because &amp;&amp; binds tighter than ||, forceIsSet bypasses both checks
  /// and writes all seven fields, so every list must be non-null in that case.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("CardDatabaseAsset");
    oprot.WriteStructBegin(struc);
    // One TField is reused; its name, type and ID are overwritten before each WriteFieldBegin.
    TField field = new TField();
    if (Entities != null && __isset.entities || forceIsSet) {
      field.Name = "entities";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The header declares element type Struct and the element count before any element is
        // written, so the list must not change while it is being written.
        oprot.WriteListBegin(new TList(TType.Struct, Entities.Count));
        foreach (Entity _iter22 in Entities)
        {
          _iter22.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Cards != null && __isset.cards || forceIsSet) {
      field.Name = "cards";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Cards.Count));
        foreach (CardData _iter23 in Cards)
        {
          _iter23.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Stats != null && __isset.stats || forceIsSet) {
      field.Name = "stats";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Stats.Count));
        foreach (StatsData _iter24 in Stats)
        {
          _iter24.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Abilities != null && __isset.abilities || forceIsSet) {
      field.Name = "abilities";
      field.Type = TType.List;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Abilities.Count));
        foreach (AbilityData _iter25 in Abilities)
        {
          _iter25.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Mana != null && __isset.mana || forceIsSet) {
      field.Name = "mana";
      field.Type = TType.List;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Mana.Count));
        foreach (ManaData _iter26 in Mana)
        {
          _iter26.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Evergreens != null && __isset.evergreens || forceIsSet) {
      field.Name = "evergreens";
      field.Type = TType.List;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Evergreens.Count));
        foreach (EvergreenData _iter27 in Evergreens)
        {
          _iter27.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (CardArts != null && __isset.cardArts || forceIsSet) {
      field.Name = "cardArts";
      field.Type = TType.List;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, CardArts.Count));
        foreach (CardArtData _iter28 in CardArts)
        {
          _iter28.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // The stop marker is what ends the field loop in Read.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Lists only the fields that are both set and non-null, using __first to place the ", "
  /// separators. With only Cards and Mana set the text is "CardDatabaseAsset(Cards: ..., Mana:
  /// ...)"; with none set it is "CardDatabaseAsset()". Each list is appended through
  /// List&lt;T&gt;.ToString, which gives the type name rather than the elements.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("CardDatabaseAsset(");
    bool __first = true;
    if (Entities != null && __isset.entities) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Entities: ");
      __sb.Append(Entities);
    }
    if (Cards != null && __isset.cards) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Cards: ");
      __sb.Append(Cards);
    }
    if (Stats != null && __isset.stats) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Stats: ");
      __sb.Append(Stats);
    }
    if (Abilities != null && __isset.abilities) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Abilities: ");
      __sb.Append(Abilities);
    }
    if (Mana != null && __isset.mana) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Mana: ");
      __sb.Append(Mana);
    }
    if (Evergreens != null && __isset.evergreens) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Evergreens: ");
      __sb.Append(Evergreens);
    }
    if (CardArts != null && __isset.cardArts) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("CardArts: ");
      __sb.Append(CardArts);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
