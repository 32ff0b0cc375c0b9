/*
 * Holds three strings, Id, Token and TokenExpireAt, and reads or writes them as Thrift fields 1 to
 * 3. Each setter flags its entry in __isset. Write sends a string only when it is flagged and
 * non-null unless forceIsSet is true, and ToString applies the same test without the override.
 * TokenExpireAt is kept as text, so no date parsing or validation happens here.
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
public class FacebookInfo : TBase
{
  private string _id;
  private string _token;
  private string _tokenExpireAt;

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

  public string Token
  {
    get
    {
      return _token;
    }
    set
    {
      __isset.token = true;
      this._token = value;
    }
  }

  public string TokenExpireAt
  {
    get
    {
      return _tokenExpireAt;
    }
    set
    {
      __isset.tokenExpireAt = true;
      this._tokenExpireAt = value;
    }
  }


  /// <summary>
  /// One flag per string; the setters set flags and this class never clears them, so a Read after
  /// earlier assignments leaves those earlier flags on.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool token;
    public bool tokenExpireAt;
  }

  public FacebookInfo() {
  }

  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    while (true)
    {
      // ReadFieldBegin yields the next field header; a Stop type ends the struct, matching the
      // WriteFieldStop that Write emits.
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
            Token = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.String) {
            TokenExpireAt = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // IDs other than 1 to 3 are skipped whole, including any nested structs or lists they
        // contain.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("FacebookInfo");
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
    // An empty Token is non-null and is therefore still written; only null is omitted.
    if (Token != null && __isset.token || forceIsSet) {
      field.Name = "token";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Token);
      oprot.WriteFieldEnd();
    }
    if (TokenExpireAt != null && __isset.tokenExpireAt || forceIsSet) {
      field.Name = "tokenExpireAt";
      field.Type = TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(TokenExpireAt);
      oprot.WriteFieldEnd();
    }
    // Read's loop waits for this Stop marker; without it a reader would take the data that follows
    // as more fields.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("FacebookInfo(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (Token != null && __isset.token) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Token: ");
      __sb.Append(Token);
    }
    if (TokenExpireAt != null && __isset.tokenExpireAt) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("TokenExpireAt: ");
      __sb.Append(TokenExpireAt);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
