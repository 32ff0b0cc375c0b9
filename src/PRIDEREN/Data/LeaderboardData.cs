/*
 * Holds one leaderboard's display settings (a title, a background, a list of reward tiers, a color
 * and a tracker string) and moves them to and from a Thrift protocol stream. Each property setter
 * raises the matching flag in __isset, and Read assigns through those setters, so a field counts
 * as present when code set it or it was found on the wire. Write emits only flagged, non-null
 * fields unless forceIsSet is passed, and hands each reward and the color to their own Write and
 * Read. ToString lists the same flagged, non-null fields.
 */
using System.Collections.Generic;

namespace PRIDEREN.Data {
  [System.Serializable]
public class LeaderboardData : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase
{
  private string _title;
  private string _background;
  private List<LeaderboardReward> _leaderboardRewards;
  private ColorData _color;
  private string _mixpanelTracker;
  
  /// <summary>
  /// One flag per field, raised by the property setters. Nothing in this class clears a flag, so
  /// assigning null leaves the flag true, and Write then skips the field only because of its null
  /// check.
  /// </summary>
  [System.Serializable]
  public struct Isset {
    public bool title;
    public bool background;
    public bool leaderboardRewards;
    public bool color;
    public bool mixpanelTracker;
  }

  public LeaderboardData() {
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

  public List<LeaderboardReward> LeaderboardRewards
  {
    get
    {
      return _leaderboardRewards;
    }
    set
    {
      __isset.leaderboardRewards = true;
      this._leaderboardRewards = value;
    }
  }

  public ColorData Color
  {
    get
    {
      return _color;
    }
    set
    {
      __isset.color = true;
      this._color = value;
    }
  }

  public string MixpanelTracker
  {
    get
    {
      return _mixpanelTracker;
    }
    set
    {
      __isset.mixpanelTracker = true;
      this._mixpanelTracker = value;
    }
  }


  /// <summary>
  /// This is a public field, so code outside the class can read or clear presence flags without
  /// touching the values.
  /// </summary>
  public Isset __isset;

  /// <summary>
  /// Reads fields until the Stop marker, dispatching on field ID. A field whose wire type does not
  /// match the expected one, or whose ID is unknown, is skipped instead of failing, which keeps the
  /// stream aligned for the next field. Fields absent from the stream keep whatever value and flag
  /// the object already had, because nothing is reset first.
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
          if (field.Type == Thrift.Protocol.TType.String) {
            Title = iprot.ReadString();
          } else { 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == Thrift.Protocol.TType.String) {
            Background = iprot.ReadString();
          } else { 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          // A fresh list replaces any existing one, so reading never appends to earlier contents.
          // The loop reads exactly the element count announced in the list header, each element as
          // a nested LeaderboardReward.
          if (field.Type == Thrift.Protocol.TType.List) {
            {
              LeaderboardRewards = new List<LeaderboardReward>();
              Thrift.Protocol.TList _list0 = iprot.ReadListBegin();
              for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
              {
                LeaderboardReward _elem2;
                _elem2 = new LeaderboardReward();
                _elem2.Read(iprot);
                LeaderboardRewards.Add(_elem2);
              }
              iprot.ReadListEnd();
            }
          } else { 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == Thrift.Protocol.TType.Struct) {
            // A new ColorData is created on every read, and its own Read consumes the nested
            // struct up to its Stop marker.
            Color = new ColorData();
            Color.Read(iprot);
          } else { 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == Thrift.Protocol.TType.String) {
            MixpanelTracker = iprot.ReadString();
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
  /// Writes the struct header, then fields 1 to 5 in ID order, then the Stop marker that Read needs
  /// to end its loop. The single TField is reused, and each block overwrites Name, Type and ID
  /// before WriteFieldBegin. forceIsSet bypasses both the null check and the flag for every field
  /// of this struct, but it is not passed on to the nested rewards or the color, which follow their
  /// own flags.
  /// </summary>
  public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
    Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("LeaderboardData");
    oprot.WriteStructBegin(struc);
    Thrift.Protocol.TField field = new Thrift.Protocol.TField();
    if (Title != null && __isset.title || forceIsSet)
    {
      field.Name = "title";
      field.Type = Thrift.Protocol.TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Title);
      oprot.WriteFieldEnd();
    }
    if (Background != null && __isset.background || forceIsSet)
    {
      field.Name = "background";
      field.Type = Thrift.Protocol.TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Background);
      oprot.WriteFieldEnd();
    }
    if (LeaderboardRewards != null && __isset.leaderboardRewards || forceIsSet)
    {
      field.Name = "leaderboardRewards";
      field.Type = Thrift.Protocol.TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        // The header announces Struct elements and the current Count, which the reader uses as its
        // loop bound, so every element must be written.
        oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, LeaderboardRewards.Count));
        foreach (LeaderboardReward _iter3 in LeaderboardRewards)
        {
          _iter3.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Color != null && __isset.color || forceIsSet)
    {
      field.Name = "color";
      field.Type = Thrift.Protocol.TType.Struct;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      Color.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (MixpanelTracker != null && __isset.mixpanelTracker || forceIsSet)
    {
      field.Name = "mixpanelTracker";
      field.Type = Thrift.Protocol.TType.String;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(MixpanelTracker);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Builds text such as "LeaderboardData(Title: x, Background: y)" from flagged, non-null fields
  /// only. __first suppresses the separator before the first entry, so an object with nothing set
  /// yields "LeaderboardData()".
  /// </summary>
  public override string ToString() {
    System.Text.StringBuilder __sb = new System.Text.StringBuilder("LeaderboardData(");
    bool __first = true;
    if (Title != null && __isset.title)
    {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Title: ");
      __sb.Append(Title);
    }
    if (Background != null && __isset.background)
    {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Background: ");
      __sb.Append(Background);
    }
    if (LeaderboardRewards != null && __isset.leaderboardRewards)
    {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("LeaderboardRewards: ");
      __sb.Append(LeaderboardRewards);
    }
    if (Color != null && __isset.color)
    {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Color: ");
      __sb.Append(Color== null ? "<null>" : Color.ToString());
    }
    if (MixpanelTracker != null && __isset.mixpanelTracker)
    {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("MixpanelTracker: ");
      __sb.Append(MixpanelTracker);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

}

}
