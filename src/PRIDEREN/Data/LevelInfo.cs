/*
 * Holds the numbers for one level (level, additional experience and total experience, all 32-bit
 * integers) and reads and writes them as a Thrift struct with field IDs 1 to 3. Setters raise
 * __isset flags and Read assigns through the setters. Write and ToString emit only flagged fields,
 * unless Write is given forceIsSet. LevelProgressionData reads and writes these as elements of its
 * Levels list.
 */
namespace PRIDEREN.Data {
  [System.Serializable]
public class LevelInfo : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase
{
  private int _level;
  private int _additionalExp;
  private int _totalExp;
  
  [System.Serializable]
  public struct Isset {
    public bool level;
    public bool additionalExp;
    public bool totalExp;
  }

  public LevelInfo() {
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

  public int AdditionalExp
  {
    get
    {
      return _additionalExp;
    }
    set
    {
      __isset.additionalExp = true;
      this._additionalExp = value;
    }
  }

  public int TotalExp
  {
    get
    {
      return _totalExp;
    }
    set
    {
      __isset.totalExp = true;
      this._totalExp = value;
    }
  }


  /// <summary>
  /// All three fields are ints, so these flags are the only record of whether a value, including 0,
  /// was set or received.
  /// </summary>
  public Isset __isset;

  /// <summary>
  /// Unknown IDs and fields whose wire type is not I32 are skipped. The loop ends only at the Stop
  /// marker, and fields missing from the stream keep their prior values and flags.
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
            Level = iprot.ReadI32();
          } else { 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == Thrift.Protocol.TType.I32) {
            AdditionalExp = iprot.ReadI32();
          } else { 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == Thrift.Protocol.TType.I32) {
            TotalExp = iprot.ReadI32();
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
  /// Writes each flagged field in ID order, then the Stop marker. forceIsSet writes all three, so a
  /// fresh instance then produces level 0, additionalExp 0 and totalExp 0.
  /// </summary>
  public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
    Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("LevelInfo");
    oprot.WriteStructBegin(struc);
    Thrift.Protocol.TField field = new Thrift.Protocol.TField();
    if (__isset.level || forceIsSet)
    {
      field.Name = "level";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Level);
      oprot.WriteFieldEnd();
    }
    if (__isset.additionalExp || forceIsSet)
    {
      field.Name = "additionalExp";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(AdditionalExp);
      oprot.WriteFieldEnd();
    }
    if (__isset.totalExp || forceIsSet)
    {
      field.Name = "totalExp";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(TotalExp);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// With only TotalExp = 120 set, the result is "LevelInfo(TotalExp: 120)". __first keeps the
  /// separator off the first entry.
  /// </summary>
  public override string ToString() {
    System.Text.StringBuilder __sb = new System.Text.StringBuilder("LevelInfo(");
    bool __first = true;
    if (__isset.level)
    {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Level: ");
      __sb.Append(Level);
    }
    if (__isset.additionalExp)
    {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("AdditionalExp: ");
      __sb.Append(AdditionalExp);
    }
    if (__isset.totalExp)
    {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("TotalExp: ");
      __sb.Append(TotalExp);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

}

}
