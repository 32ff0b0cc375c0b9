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
public class StatsInfo : TBase
{
  private int _wins;
  private int _losses;

  public int Wins
  {
    get
    {
      return _wins;
    }
    set
    {
      __isset.wins = true;
      this._wins = value;
    }
  }

  public int Losses
  {
    get
    {
      return _losses;
    }
    set
    {
      __isset.losses = true;
      this._losses = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool wins;
    public bool losses;
  }

  public StatsInfo() {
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
          if (field.Type == TType.I32) {
            Wins = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Losses = iprot.ReadI32();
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
    TStruct struc = new TStruct("StatsInfo");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.wins || forceIsSet) {
      field.Name = "wins";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Wins);
      oprot.WriteFieldEnd();
    }
    if (__isset.losses || forceIsSet) {
      field.Name = "losses";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Losses);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("StatsInfo(");
    bool __first = true;
    if (__isset.wins) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Wins: ");
      __sb.Append(Wins);
    }
    if (__isset.losses) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Losses: ");
      __sb.Append(Losses);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
