/*
 * Holds three string identifiers, Id, StaticId and DeckId, carried as Thrift fields 1, 2 and 3.
 * The setters record assignment in __isset, and Write and ToString both include a field only when
 * it is flagged and not null. Passing forceIsSet to Write overrides that choice for every field.
 * Read loops over incoming fields and routes each known ID through its setter.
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
public class FavoriteDeckInfo : TBase
{
  private string _id;
  private string _staticId;
  private string _deckId;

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

  public string DeckId
  {
    get
    {
      return _deckId;
    }
    set
    {
      __isset.deckId = true;
      this._deckId = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool staticId;
    public bool deckId;
  }

  public FavoriteDeckInfo() {
  }

  /// <summary>
  /// Properties are not reset first, so calling Read on a reused object lays the new fields over
  /// the old ones.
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
          // A field whose ID matches but whose wire type is not String is skipped, leaving the
          // property and its flag unchanged.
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
          if (field.Type == TType.String) {
            DeckId = iprot.ReadString();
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
    TStruct struc = new TStruct("FavoriteDeckInfo");
    oprot.WriteStructBegin(struc);
    // One TField instance is reused; each block overwrites Name, Type and ID before
    // WriteFieldBegin, so those assignments must stay inside each block.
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
    // Example: DeckId set to null makes deckId true but fails the null test, so field 3 is
    // omitted.
    if (DeckId != null && __isset.deckId || forceIsSet) {
      field.Name = "deckId";
      field.Type = TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(DeckId);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("FavoriteDeckInfo(");
    // __first controls the separator, so with Id absent the output reads
    // FavoriteDeckInfo(StaticId: a, DeckId: b).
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
    if (DeckId != null && __isset.deckId) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("DeckId: ");
      __sb.Append(DeckId);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
