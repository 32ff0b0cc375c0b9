/*
 * Pairs two SimulatorPlayerDefinition sides with a battle count and carries them over Thrift as
 * fields 1, 2 and 3. Each side reads and writes itself as a nested struct, so the stream holds
 * decks inside players inside this record. The __isset flags record which of the three were
 * assigned, through the setters or through Read, and Write and ToString use them to leave the
 * others out.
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
public class SimulatorPlayerDefinitionDB : TBase
{
  private SimulatorPlayerDefinition _leftPlayer;
  private SimulatorPlayerDefinition _rightPlayer;
  /// <summary>
  /// An int can't be null, so only its flag tells an assigned 0 apart from no value at all.
  /// </summary>
  private int _battleCount;

  public SimulatorPlayerDefinition LeftPlayer
  {
    get
    {
      return _leftPlayer;
    }
    set
    {
      __isset.leftPlayer = true;
      this._leftPlayer = value;
    }
  }

  public SimulatorPlayerDefinition RightPlayer
  {
    get
    {
      return _rightPlayer;
    }
    set
    {
      __isset.rightPlayer = true;
      this._rightPlayer = value;
    }
  }

  public int BattleCount
  {
    get
    {
      return _battleCount;
    }
    set
    {
      __isset.battleCount = true;
      this._battleCount = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool leftPlayer;
    public bool rightPlayer;
    public bool battleCount;
  }

  public SimulatorPlayerDefinitionDB() {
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
          if (field.Type == TType.Struct) {
            // Each side gets a fresh instance before reading, which replaces any earlier one.
            LeftPlayer = new SimulatorPlayerDefinition();
            LeftPlayer.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Struct) {
            RightPlayer = new SimulatorPlayerDefinition();
            RightPlayer.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            // ReadI32 yields a signed 32-bit value, so any int, negative ones included, can arrive
            // here.
            BattleCount = iprot.ReadI32();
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
    TStruct struc = new TStruct("SimulatorPlayerDefinitionDB");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (LeftPlayer != null && __isset.leftPlayer || forceIsSet) {
      field.Name = "leftPlayer";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // The nested Write gets the default forceIsSet of false, so forcing this record does not
      // force the player's Decks.
      LeftPlayer.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (RightPlayer != null && __isset.rightPlayer || forceIsSet) {
      field.Name = "rightPlayer";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      RightPlayer.Write(oprot);
      oprot.WriteFieldEnd();
    }
    // The int field has no null test. With its flag false it is left out, and with forceIsSet an
    // unassigned count goes out as 0.
    if (__isset.battleCount || forceIsSet) {
      field.Name = "battleCount";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(BattleCount);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("SimulatorPlayerDefinitionDB(");
    bool __first = true;
    if (LeftPlayer != null && __isset.leftPlayer) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("LeftPlayer: ");
      __sb.Append(LeftPlayer== null ? "<null>" : LeftPlayer.ToString());
    }
    if (RightPlayer != null && __isset.rightPlayer) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("RightPlayer: ");
      __sb.Append(RightPlayer== null ? "<null>" : RightPlayer.ToString());
    }
    // Example: if only BattleCount 10 was assigned, the result is
    // SimulatorPlayerDefinitionDB(BattleCount: 10).
    if (__isset.battleCount) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("BattleCount: ");
      __sb.Append(BattleCount);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
