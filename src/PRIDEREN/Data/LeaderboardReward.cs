/*
 * Describes one reward tier of a leaderboard, serialized through a Thrift protocol: two integer
 * bounds, a reward reference string, and background, title and description text. Setters raise
 * flags in __isset and Read fills fields through those setters, so the flags record which fields
 * were assigned or received. Write and ToString include each string field only when it is flagged
 * and non-null, and each integer only when it is flagged. An int can never be null, so the flag is
 * the only thing that tells an unset 0 from an assigned 0. LeaderboardData reads and writes
 * instances as list elements.
 */
namespace PRIDEREN.Data {
  [System.Serializable]
public class LeaderboardReward : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase
{
  private int _min;
  private int _max;
  private string _rewardRef;
  private string _background;
  private string _title;
  private string _description;
  
  /// <summary>
  /// These presence flags are the sole signal for Min and Max. For example, assigning Min = 0 sets
  /// min to true and a 0 is then written, while a fresh object writes no min field at all.
  /// </summary>
  [System.Serializable]
  public struct Isset {
    public bool min;
    public bool max;
    public bool rewardRef;
    public bool background;
    public bool title;
    public bool description;
  }

  public LeaderboardReward() {
  }

  public int Min
  {
    get
    {
      return _min;
    }
    set
    {
      __isset.min = true;
      this._min = value;
    }
  }

  public int Max
  {
    get
    {
      return _max;
    }
    set
    {
      __isset.max = true;
      this._max = value;
    }
  }

  public string RewardRef
  {
    get
    {
      return _rewardRef;
    }
    set
    {
      __isset.rewardRef = true;
      this._rewardRef = value;
    }
  }

  public string Background
  {
    get
    {
      return _background;
    }
    set
    {
      __isset.background = true;
      this._background = value;
    }
  }

  public string Title
  {
    get
    {
      return _title;
    }
    set
    {
      __isset.title = true;
      this._title = value;
    }
  }

  public string Description
  {
    get
    {
      return _description;
    }
    set
    {
      __isset.description = true;
      this._description = value;
    }
  }


  public Isset __isset;

  /// <summary>
  /// Field IDs 1 and 2 expect I32 and IDs 3 to 6 expect String. Anything else is skipped so the
  /// stream stays aligned for the next field, including an expected ID that arrives with the wrong
  /// wire type. Read does not clear earlier values, so reusing an instance mixes old fields with
  /// new ones.
  /// </summary>
  public void Read (Thrift.Protocol.TProtocol iprot)
  {
    iprot.ReadStructBegin();
    while (true)
    {
      Thrift.Protocol.TField field = iprot.ReadFieldBegin();
      if (field.Type == Thrift.Protocol.TType.Stop) {
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == Thrift.Protocol.TType.I32) {
            Min = iprot.ReadI32();
          } else { 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == Thrift.Protocol.TType.I32) {
            Max = iprot.ReadI32();
          } else { 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == Thrift.Protocol.TType.String) {
            RewardRef = iprot.ReadString();
          } else { 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == Thrift.Protocol.TType.String) {
            Background = iprot.ReadString();
          } else { 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == Thrift.Protocol.TType.String) {
            Title = iprot.ReadString();
          } else { 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == Thrift.Protocol.TType.String) {
            Description = iprot.ReadString();
          } else { 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Emits IDs 1 to 6 in order, followed by the Stop marker. With forceIsSet true every field is
  /// written, and the integers carry their current values even if never assigned (0 for a fresh
  /// object). LeaderboardData calls this with the default false, so nested rewards are written
  /// according to their own flags.
  /// </summary>
  public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
    Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("LeaderboardReward");
    oprot.WriteStructBegin(struc);
    Thrift.Protocol.TField field = new Thrift.Protocol.TField();
    if (__isset.min || forceIsSet)
    {
      field.Name = "min";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Min);
      oprot.WriteFieldEnd();
    }
    if (__isset.max || forceIsSet)
    {
      field.Name = "max";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Max);
      oprot.WriteFieldEnd();
    }
    if (RewardRef != null && __isset.rewardRef || forceIsSet)
    {
      field.Name = "rewardRef";
      field.Type = Thrift.Protocol.TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(RewardRef);
      oprot.WriteFieldEnd();
    }
    if (Background != null && __isset.background || forceIsSet)
    {
      field.Name = "background";
      field.Type = Thrift.Protocol.TType.String;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Background);
      oprot.WriteFieldEnd();
    }
    if (Title != null && __isset.title || forceIsSet)
    {
      field.Name = "title";
      field.Type = Thrift.Protocol.TType.String;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Title);
      oprot.WriteFieldEnd();
    }
    if (Description != null && __isset.description || forceIsSet)
    {
      field.Name = "description";
      field.Type = Thrift.Protocol.TType.String;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Description);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
}

  /// <summary>
  /// Follows the same inclusion rules as Write without forceIsSet. For example, setting Min = 1 and
  /// Title = "A" on a fresh object gives "LeaderboardReward(Min: 1, Title: A)".
  /// </summary>
  public override string ToString() {
    System.Text.StringBuilder __sb = new System.Text.StringBuilder("LeaderboardReward(");
    bool __first = true;
    if (__isset.min)
    {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Min: ");
      __sb.Append(Min);
    }
    if (__isset.max)
    {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Max: ");
      __sb.Append(Max);
    }
    if (RewardRef != null && __isset.rewardRef)
    {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("RewardRef: ");
      __sb.Append(RewardRef);
    }
    if (Background != null && __isset.background)
    {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Background: ");
      __sb.Append(Background);
    }
    if (Title != null && __isset.title)
    {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Title: ");
      __sb.Append(Title);
    }
    if (Description != null && __isset.description)
    {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Description: ");
      __sb.Append(Description);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

}

}
