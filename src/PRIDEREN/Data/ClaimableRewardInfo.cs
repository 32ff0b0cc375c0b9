/*
 * Identifies a claimable reward by an id and a static id, both strings, serialized as a Thrift
 * struct. Setters flag each field, and Read fills fields 1 and 2 through those setters until Stop.
 * Write emits each flagged non-null string unless forceIsSet forces both, and ToString shows the
 * flagged non-null ones. CollectionInfo reads and writes lists of these.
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
public class ClaimableRewardInfo : TBase
{
  private string _id;
  private string _staticId;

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


  /// <summary>
  /// Assigning null still sets a flag, but the null checks in Write and ToString then leave that
  /// field out.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool staticId;
  }

  public ClaimableRewardInfo() {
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
        // StaticId is field 2 and must arrive as a String; otherwise it is skipped.
        case 2:
          if (field.Type == TType.String) {
            StaticId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Any other ID is skipped whole, nested content included.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("ClaimableRewardInfo");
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
    // The Stop marker ends the struct even when neither field was written, producing an empty
    // struct.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ClaimableRewardInfo(");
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
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
