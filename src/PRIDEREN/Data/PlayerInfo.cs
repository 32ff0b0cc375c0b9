using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace PRIDEREN.Data
{
/// <summary>
/// A player as a bot or the battle simulator describes it: its id, its collection and the
/// planeswalker it plays.
/// </summary>
[Serializable]
public class PlayerInfo : TBase
{
  private string _id;
  private CollectionInfo _collection;
  private string _currentPlaneswalker;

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

  public CollectionInfo Collection
  {
    get
    {
      return _collection;
    }
    set
    {
      __isset.collection = true;
      this._collection = value;
    }
  }

  public string CurrentPlaneswalker
  {
    get
    {
      return _currentPlaneswalker;
    }
    set
    {
      __isset.currentPlaneswalker = true;
      this._currentPlaneswalker = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool collection;
    public bool currentPlaneswalker;
  }

  public PlayerInfo() {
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
          if (field.Type == TType.Struct) {
            Collection = new CollectionInfo();
            Collection.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.String) {
            CurrentPlaneswalker = iprot.ReadString();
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
    TStruct struc = new TStruct("PlayerInfo");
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
    if (Collection != null && __isset.collection || forceIsSet) {
      field.Name = "collection";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      Collection.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (CurrentPlaneswalker != null && __isset.currentPlaneswalker || forceIsSet) {
      field.Name = "currentPlaneswalker";
      field.Type = TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(CurrentPlaneswalker);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("PlayerInfo(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (Collection != null && __isset.collection) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Collection: ");
      __sb.Append(Collection== null ? "<null>" : Collection.ToString());
    }
    if (CurrentPlaneswalker != null && __isset.currentPlaneswalker) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("CurrentPlaneswalker: ");
      __sb.Append(CurrentPlaneswalker);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
