using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace PRIDEREN.Service
{
[Serializable]
public class ServerUserEventV2 : TBase
{
  private int _score;
  private int _wins;
  private int _loss;
  private int _winStreak;
  private int _tier;
  private int _team;
  private bool _isRewardClaimed;

  public int Score
  {
    get
    {
      return _score;
    }
    set
    {
      __isset.score = true;
      this._score = value;
    }
  }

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

  public int Loss
  {
    get
    {
      return _loss;
    }
    set
    {
      __isset.loss = true;
      this._loss = value;
    }
  }

  public int WinStreak
  {
    get
    {
      return _winStreak;
    }
    set
    {
      __isset.winStreak = true;
      this._winStreak = value;
    }
  }

  public int Tier
  {
    get
    {
      return _tier;
    }
    set
    {
      __isset.tier = true;
      this._tier = value;
    }
  }

  public int Team
  {
    get
    {
      return _team;
    }
    set
    {
      __isset.team = true;
      this._team = value;
    }
  }

  public bool IsRewardClaimed
  {
    get
    {
      return _isRewardClaimed;
    }
    set
    {
      __isset.isRewardClaimed = true;
      this._isRewardClaimed = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool score;
    public bool wins;
    public bool loss;
    public bool winStreak;
    public bool tier;
    public bool team;
    public bool isRewardClaimed;
  }

  public ServerUserEventV2() {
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
            Score = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Wins = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Loss = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            WinStreak = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Tier = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            Team = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.Bool) {
            IsRewardClaimed = iprot.ReadBool();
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
    TStruct struc = new TStruct("ServerUserEventV2");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.score || forceIsSet) {
      field.Name = "score";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Score);
      oprot.WriteFieldEnd();
    }
    if (__isset.wins || forceIsSet) {
      field.Name = "wins";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Wins);
      oprot.WriteFieldEnd();
    }
    if (__isset.loss || forceIsSet) {
      field.Name = "loss";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Loss);
      oprot.WriteFieldEnd();
    }
    if (__isset.winStreak || forceIsSet) {
      field.Name = "winStreak";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(WinStreak);
      oprot.WriteFieldEnd();
    }
    if (__isset.tier || forceIsSet) {
      field.Name = "tier";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Tier);
      oprot.WriteFieldEnd();
    }
    if (__isset.team || forceIsSet) {
      field.Name = "team";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Team);
      oprot.WriteFieldEnd();
    }
    if (__isset.isRewardClaimed || forceIsSet) {
      field.Name = "isRewardClaimed";
      field.Type = TType.Bool;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(IsRewardClaimed);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ServerUserEventV2(");
    bool __first = true;
    if (__isset.score) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Score: ");
      __sb.Append(Score);
    }
    if (__isset.wins) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Wins: ");
      __sb.Append(Wins);
    }
    if (__isset.loss) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Loss: ");
      __sb.Append(Loss);
    }
    if (__isset.winStreak) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("WinStreak: ");
      __sb.Append(WinStreak);
    }
    if (__isset.tier) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Tier: ");
      __sb.Append(Tier);
    }
    if (__isset.team) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Team: ");
      __sb.Append(Team);
    }
    if (__isset.isRewardClaimed) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("IsRewardClaimed: ");
      __sb.Append(IsRewardClaimed);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
