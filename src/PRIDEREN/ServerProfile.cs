using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using PRIDEREN.Data;

namespace PRIDEREN.Service
{
[Serializable]
public class ServerProfile : TBase
{
  private long _account_id;
  private string _display_name;
  private int _xp_points;
  private int _level;
  private int _start_level;
  private PlayerVipInfo _playerVipInfo;
  private Dictionary<string, string> _properties;

  public long Account_id
  {
    get
    {
      return _account_id;
    }
    set
    {
      __isset.account_id = true;
      this._account_id = value;
    }
  }

  public string Display_name
  {
    get
    {
      return _display_name;
    }
    set
    {
      __isset.display_name = true;
      this._display_name = value;
    }
  }

  public int Xp_points
  {
    get
    {
      return _xp_points;
    }
    set
    {
      __isset.xp_points = true;
      this._xp_points = value;
    }
  }

  public int Level
  {
    get
    {
      return _level;
    }
    set
    {
      __isset.level = true;
      this._level = value;
    }
  }

  public int Start_level
  {
    get
    {
      return _start_level;
    }
    set
    {
      __isset.start_level = true;
      this._start_level = value;
    }
  }

  public PlayerVipInfo PlayerVipInfo
  {
    get
    {
      return _playerVipInfo;
    }
    set
    {
      __isset.playerVipInfo = true;
      this._playerVipInfo = value;
    }
  }

  public Dictionary<string, string> Properties
  {
    get
    {
      return _properties;
    }
    set
    {
      __isset.properties = true;
      this._properties = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool account_id;
    public bool display_name;
    public bool xp_points;
    public bool level;
    public bool start_level;
    public bool playerVipInfo;
    public bool properties;
  }

  public ServerProfile() {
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
          if (field.Type == TType.I64) {
            Account_id = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.String) {
            Display_name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Xp_points = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Level = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Start_level = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.Struct) {
            PlayerVipInfo = new PlayerVipInfo();
            PlayerVipInfo.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.Map) {
            {
              Properties = new Dictionary<string, string>();
              TMap _map1 = iprot.ReadMapBegin();
              for( int _i2 = 0; _i2 < _map1.Count; ++_i2)
              {
                string _key3 = null;
                string _val4 = null;
                _key3 = iprot.ReadString();
                _val4 = iprot.ReadString();
                Properties[_key3] = _val4;
              }
              iprot.ReadMapEnd();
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
    TStruct struc = new TStruct("ServerProfile");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.account_id || forceIsSet) {
      field.Name = "account_id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Account_id);
      oprot.WriteFieldEnd();
    }
    if (Display_name != null && __isset.display_name || forceIsSet) {
      field.Name = "display_name";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Display_name);
      oprot.WriteFieldEnd();
    }
    if (__isset.xp_points || forceIsSet) {
      field.Name = "xp_points";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Xp_points);
      oprot.WriteFieldEnd();
    }
    if (__isset.level || forceIsSet) {
      field.Name = "level";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Level);
      oprot.WriteFieldEnd();
    }
    if (__isset.start_level || forceIsSet) {
      field.Name = "start_level";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Start_level);
      oprot.WriteFieldEnd();
    }
    if (PlayerVipInfo != null && __isset.playerVipInfo || forceIsSet) {
      field.Name = "playerVipInfo";
      field.Type = TType.Struct;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      PlayerVipInfo.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Properties != null && __isset.properties || forceIsSet) {
      field.Name = "properties";
      field.Type = TType.Map;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteMapBegin(new TMap(TType.String, TType.String, Properties.Count));
        foreach (string _iter5 in Properties.Keys)
        {
          oprot.WriteString(_iter5);
          oprot.WriteString(Properties[_iter5]);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ServerProfile(");
    bool __first = true;
    if (__isset.account_id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Account_id: ");
      __sb.Append(Account_id);
    }
    if (Display_name != null && __isset.display_name) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Display_name: ");
      __sb.Append(Display_name);
    }
    if (__isset.xp_points) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Xp_points: ");
      __sb.Append(Xp_points);
    }
    if (__isset.level) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Level: ");
      __sb.Append(Level);
    }
    if (__isset.start_level) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Start_level: ");
      __sb.Append(Start_level);
    }
    if (PlayerVipInfo != null && __isset.playerVipInfo) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("PlayerVipInfo: ");
      __sb.Append(PlayerVipInfo== null ? "<null>" : PlayerVipInfo.ToString());
    }
    if (Properties != null && __isset.properties) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Properties: ");
      __sb.Append(Properties);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
