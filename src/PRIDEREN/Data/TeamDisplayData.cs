/*
 * Describes how one team is presented: an Id, a team number, a localization key for its name, a
 * ColorData colour, and two pairs of art id and bundle name, one for rewards and one for results.
 * All eight travel over Thrift as fields 1 to 8, with the colour nested as its own struct. Each
 * setter, and every field Read accepts, raises its __isset flag, and Write and ToString emit only
 * flagged fields, skipping null references as well. Clone returns a shallow copy that shares the
 * same ColorData instance.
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
public class TeamDisplayData : TBase, IComponent, ICloneable
{
  private string _id;
  /// <summary>
  /// TeamNumber is the only value-type field here, so Write and ToString guard it with its flag
  /// alone, without a null test.
  /// </summary>
  private int _teamNumber;
  private string _nameLocalizationKey;
  private ColorData _teamColor;
  /// <summary>
  /// Art ids and bundle names are separate strings, and nothing here checks that both members of a
  /// pair are set together.
  /// </summary>
  private string _rewardArtId;
  private string _rewardBundleName;
  private string _resultArtId;
  private string _resultBundleName;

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

  public int TeamNumber
  {
    get
    {
      return _teamNumber;
    }
    set
    {
      __isset.teamNumber = true;
      this._teamNumber = value;
    }
  }

  public string NameLocalizationKey
  {
    get
    {
      return _nameLocalizationKey;
    }
    set
    {
      __isset.nameLocalizationKey = true;
      this._nameLocalizationKey = value;
    }
  }

  public ColorData TeamColor
  {
    get
    {
      return _teamColor;
    }
    set
    {
      __isset.teamColor = true;
      this._teamColor = value;
    }
  }

  public string RewardArtId
  {
    get
    {
      return _rewardArtId;
    }
    set
    {
      __isset.rewardArtId = true;
      this._rewardArtId = value;
    }
  }

  public string RewardBundleName
  {
    get
    {
      return _rewardBundleName;
    }
    set
    {
      __isset.rewardBundleName = true;
      this._rewardBundleName = value;
    }
  }

  public string ResultArtId
  {
    get
    {
      return _resultArtId;
    }
    set
    {
      __isset.resultArtId = true;
      this._resultArtId = value;
    }
  }

  public string ResultBundleName
  {
    get
    {
      return _resultBundleName;
    }
    set
    {
      __isset.resultBundleName = true;
      this._resultBundleName = value;
    }
  }


  /// <summary>
  /// Eight flags, one per field, all false on a new instance. Being a struct, it is copied by
  /// value, so a clone gets its own flags.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool teamNumber;
    public bool nameLocalizationKey;
    public bool teamColor;
    public bool rewardArtId;
    public bool rewardBundleName;
    public bool resultArtId;
    public bool resultBundleName;
  }

  public TeamDisplayData() {
  }

  /// <summary>
  /// Loops until Stop, dispatching on field IDs 1 to 8. Any other ID, or any field whose wire type
  /// doesn't match, is skipped, and that property stays as it was. Fields may arrive in any order,
  /// since the switch does not depend on the ascending order Write uses.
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
          if (field.Type == TType.String) {
            Id = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            TeamNumber = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.String) {
            NameLocalizationKey = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.Struct) {
            // A new ColorData is created on each read, so a colour object shared with a clone is
            // replaced here, not overwritten in place.
            TeamColor = new ColorData();
            TeamColor.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.String) {
            RewardArtId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.String) {
            RewardBundleName = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.String) {
            ResultArtId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.String) {
            ResultBundleName = iprot.ReadString();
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

  /// <summary>
  /// Writes present fields in ascending ID order, 1 to 8. Because &amp;&amp; binds tighter than ||,
  /// forceIsSet bypasses every guard and all eight fields are attempted. It is not passed to
  /// TeamColor.Write, which writes the colour with its own default.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("TeamDisplayData");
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
    // Example: a TeamNumber explicitly assigned 0 is still written, since only the flag is tested.
    // A TeamNumber that was never assigned is left out, unless forced, in which case it is written
    // as 0.
    if (__isset.teamNumber || forceIsSet) {
      field.Name = "teamNumber";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(TeamNumber);
      oprot.WriteFieldEnd();
    }
    if (NameLocalizationKey != null && __isset.nameLocalizationKey || forceIsSet) {
      field.Name = "nameLocalizationKey";
      field.Type = TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(NameLocalizationKey);
      oprot.WriteFieldEnd();
    }
    // The colour is framed as a Struct field, and ColorData writes its own contents between
    // WriteFieldBegin and WriteFieldEnd.
    if (TeamColor != null && __isset.teamColor || forceIsSet) {
      field.Name = "teamColor";
      field.Type = TType.Struct;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      TeamColor.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (RewardArtId != null && __isset.rewardArtId || forceIsSet) {
      field.Name = "rewardArtId";
      field.Type = TType.String;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(RewardArtId);
      oprot.WriteFieldEnd();
    }
    if (RewardBundleName != null && __isset.rewardBundleName || forceIsSet) {
      field.Name = "rewardBundleName";
      field.Type = TType.String;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(RewardBundleName);
      oprot.WriteFieldEnd();
    }
    if (ResultArtId != null && __isset.resultArtId || forceIsSet) {
      field.Name = "resultArtId";
      field.Type = TType.String;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(ResultArtId);
      oprot.WriteFieldEnd();
    }
    if (ResultBundleName != null && __isset.resultBundleName || forceIsSet) {
      field.Name = "resultBundleName";
      field.Type = TType.String;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(ResultBundleName);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Example: Id "t1", TeamNumber 2 and RewardArtId "r" give TeamDisplayData(Id: t1, TeamNumber: 2,
  /// RewardArtId: r). The __first switch puts a comma before every entry but the first.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("TeamDisplayData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (__isset.teamNumber) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("TeamNumber: ");
      __sb.Append(TeamNumber);
    }
    if (NameLocalizationKey != null && __isset.nameLocalizationKey) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("NameLocalizationKey: ");
      __sb.Append(NameLocalizationKey);
    }
    if (TeamColor != null && __isset.teamColor) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("TeamColor: ");
      // The colour text comes from ColorData's own ToString.
      __sb.Append(TeamColor== null ? "<null>" : TeamColor.ToString());
    }
    if (RewardArtId != null && __isset.rewardArtId) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("RewardArtId: ");
      __sb.Append(RewardArtId);
    }
    if (RewardBundleName != null && __isset.rewardBundleName) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("RewardBundleName: ");
      __sb.Append(RewardBundleName);
    }
    if (ResultArtId != null && __isset.resultArtId) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ResultArtId: ");
      __sb.Append(ResultArtId);
    }
    if (ResultBundleName != null && __isset.resultBundleName) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ResultBundleName: ");
      __sb.Append(ResultBundleName);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// Strings and the int end up equal in both objects, but TeamColor refers to the same ColorData
  /// in each, so changing its contents through one object shows in the other.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
