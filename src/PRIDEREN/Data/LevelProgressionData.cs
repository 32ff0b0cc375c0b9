/*
 * Holds a level progression keyed by an id string, a maximum level and a list of LevelInfo
 * entries, serialized as a Thrift struct with field IDs 1 to 3. Property setters raise __isset
 * flags and Read assigns through them. Write emits flagged fields and delegates each list element
 * to LevelInfo.Write, just as Read delegates to LevelInfo.Read. Clone gives a shallow copy.
 */
using System.Collections.Generic;

namespace PRIDEREN.Data {
  [System.Serializable]
public class LevelProgressionData : Thrift.Protocol.TBase, IComponent, System.ICloneable, Thrift.Protocol.TAbstractBase
{
  private string _id;
  private int _maxLevel;
  private List<LevelInfo> _levels;
  
  [System.Serializable]
  public struct Isset {
    public bool id;
    public bool maxLevel;
    public bool levels;
  }

  public LevelProgressionData() {
  }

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

  public int MaxLevel
  {
    get
    {
      return _maxLevel;
    }
    set
    {
      __isset.maxLevel = true;
      this._maxLevel = value;
    }
  }

  public List<LevelInfo> Levels
  {
    get
    {
      return _levels;
    }
    set
    {
      __isset.levels = true;
      this._levels = value;
    }
  }


  public Isset __isset;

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
            Id = iprot.ReadString();
          } else { 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == Thrift.Protocol.TType.I32) {
            MaxLevel = iprot.ReadI32();
          } else { 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == Thrift.Protocol.TType.List) {
            {
              // Any existing list is replaced, not appended to, and exactly the announced count of
              // LevelInfo structs is read. A list field of another wire type is skipped and leaves
              // Levels untouched.
              Levels = new List<LevelInfo>();
              Thrift.Protocol.TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                LevelInfo _elem6;
                _elem6 = new LevelInfo();
                _elem6.Read(iprot);
                Levels.Add(_elem6);
              }
              iprot.ReadListEnd();
            }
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
  /// Id and Levels need both a non-null value and their flag, while MaxLevel needs only its flag.
  /// forceIsSet overrides these checks here, but each LevelInfo is still written with its own
  /// flags.
  /// </summary>
  public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
    Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("LevelProgressionData");
    oprot.WriteStructBegin(struc);
    Thrift.Protocol.TField field = new Thrift.Protocol.TField();
    if (Id != null && __isset.id || forceIsSet)
    {
      field.Name = "id";
      field.Type = Thrift.Protocol.TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
    }
    if (__isset.maxLevel || forceIsSet)
    {
      field.Name = "maxLevel";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(MaxLevel);
      oprot.WriteFieldEnd();
    }
    if (Levels != null && __isset.levels || forceIsSet)
    {
      field.Name = "levels";
      field.Type = Thrift.Protocol.TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        // The header's count is Levels.Count, which the reader uses as its loop bound.
        oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Levels.Count));
        foreach (LevelInfo _iter7 in Levels)
        {
          _iter7.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Lists flagged, non-null fields. For example, Id "p" and MaxLevel 10 give
  /// "LevelProgressionData(Id: p, MaxLevel: 10)".
  /// </summary>
  public override string ToString() {
    System.Text.StringBuilder __sb = new System.Text.StringBuilder("LevelProgressionData(");
    bool __first = true;
    if (Id != null && __isset.id)
    {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (__isset.maxLevel)
    {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("MaxLevel: ");
      __sb.Append(MaxLevel);
    }
    if (Levels != null && __isset.levels)
    {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Levels: ");
      __sb.Append(Levels);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// MemberwiseClone makes a shallow copy, so the Levels list and its LevelInfo objects are shared
  /// with the original. Editing an entry through one is seen through the other, while replacing
  /// Levels or changing Id or MaxLevel on the copy leaves the original alone. The __isset struct is
  /// copied by value, so the two objects' flags change independently afterwards.
  /// </summary>
  public object Clone()
  {
    return this.MemberwiseClone();
  }

}
}
