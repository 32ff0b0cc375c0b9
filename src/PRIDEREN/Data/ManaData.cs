/*
 * Holds a mana cost as one integer per colour plus Id, X, Awaken, StoredMana and StoredSpectacle,
 * and converts it to and from the Thrift wire format. Each property setter raises its flag in
 * __isset. Read assigns through those setters, and Write and ToString include only the flagged
 * fields. On top of the data, the class answers colour questions and sums a converted cost. Those
 * helpers read the colour counts directly and ignore the flags. Clone produces a shallow copy that
 * carries the flags along.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace PRIDEREN.Data
{
[Serializable]
public class ManaData : TBase, IComponent, ICloneable
{
  /// <summary>
  /// This is the only reference-typed field, so it is the only one whose null value Write and
  /// ToString have to check.
  /// </summary>
  public string Id {
    get {
      return _id;
    }
    set {
      __isset.id = true;
      this._id = value;
    }
  }

  private string _id;
  public int Colorless {
    get {
      return _colorless;
    }
    set {
      __isset.colorless = true;
      this._colorless = value;
    }
  }

  private int _colorless;
  public int White {
    get {
      return _white;
    }
    set {
      __isset.white = true;
      this._white = value;
    }
  }

  private int _white;
  public int Blue {
    get {
      return _blue;
    }
    set {
      __isset.blue = true;
      this._blue = value;
    }
  }

  private int _blue;
  public int Black {
    get {
      return _black;
    }
    set {
      __isset.black = true;
      this._black = value;
    }
  }

  private int _black;
  public int Red {
    get {
      return _red;
    }
    set {
      __isset.red = true;
      this._red = value;
    }
  }

  private int _red;
  public int Green {
    get {
      return _green;
    }
    set {
      __isset.green = true;
      this._green = value;
    }
  }

  private int _green;
  /// <summary>
  /// X, Awaken, StoredMana and StoredSpectacle are read, written and printed, but neither
  /// GetConvertedCastingCost nor GetManaModifier looks at them.
  /// </summary>
  public int X {
    get {
      return _x;
    }
    set {
      __isset.x = true;
      this._x = value;
    }
  }

  private int _x;
  public int Awaken {
    get {
      return _awaken;
    }
    set {
      __isset.awaken = true;
      this._awaken = value;
    }
  }

  private int _awaken;
  public int StoredMana {
    get {
      return _storedMana;
    }
    set {
      __isset.storedMana = true;
      this._storedMana = value;
    }
  }

  private int _storedMana;
  public int StoredSpectacle {
    get {
      return _storedSpectacle;
    }
    set {
      __isset.storedSpectacle = true;
      this._storedSpectacle = value;
    }
  }

  private int _storedSpectacle;

  /// <summary>
  /// Holds one flag per field. The flags start false and are raised only by the setters. Because
  /// the helper methods ignore the flags, an unset colour simply counts as 0 there.
  /// </summary>
  public Isset __isset;

  public ManaData()
  {
  }

  /// <summary>
  /// Loops until the Stop marker and dispatches fields 1 to 11 by ID. A field with an unexpected
  /// wire type is skipped. Fields missing from the input keep their previous values and flags.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    while (true)
    {
      field = iprot.ReadFieldBegin();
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
            Colorless = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            White = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Blue = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Black = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            Red = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.I32) {
            Green = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.I32) {
            X = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.I32) {
            Awaken = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.I32) {
            StoredMana = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.I32) {
            StoredSpectacle = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs are consumed and ignored, so the loop stays aligned with the stream.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Emits the flagged fields in ID order and then the Stop marker. With forceIsSet, every integer
  /// field is written even if it was never assigned, in which case it is written as 0.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("ManaData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // A null Id is never passed to WriteString, even with forceIsSet.
    if (Id != null && (__isset.id || forceIsSet)) {
      field.Name = "id";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
    }
    if (__isset.colorless || forceIsSet) {
      field.Name = "colorless";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Colorless);
      oprot.WriteFieldEnd();
    }
    if (__isset.white || forceIsSet) {
      field.Name = "white";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(White);
      oprot.WriteFieldEnd();
    }
    if (__isset.blue || forceIsSet) {
      field.Name = "blue";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Blue);
      oprot.WriteFieldEnd();
    }
    if (__isset.black || forceIsSet) {
      field.Name = "black";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Black);
      oprot.WriteFieldEnd();
    }
    if (__isset.red || forceIsSet) {
      field.Name = "red";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Red);
      oprot.WriteFieldEnd();
    }
    if (__isset.green || forceIsSet) {
      field.Name = "green";
      field.Type = TType.I32;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Green);
      oprot.WriteFieldEnd();
    }
    if (__isset.x || forceIsSet) {
      field.Name = "x";
      field.Type = TType.I32;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(X);
      oprot.WriteFieldEnd();
    }
    if (__isset.awaken || forceIsSet) {
      field.Name = "awaken";
      field.Type = TType.I32;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Awaken);
      oprot.WriteFieldEnd();
    }
    if (__isset.storedMana || forceIsSet) {
      field.Name = "storedMana";
      field.Type = TType.I32;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(StoredMana);
      oprot.WriteFieldEnd();
    }
    if (__isset.storedSpectacle || forceIsSet) {
      field.Name = "storedSpectacle";
      field.Type = TType.I32;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(StoredSpectacle);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Joins the flagged fields with ", " inside "ManaData(...)". For example, setting only White=1
  /// and Red=2 gives "ManaData(White: 1, Red: 2)".
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ManaData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (__isset.colorless) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Colorless: ");
      __sb.Append(Colorless);
    }
    if (__isset.white) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("White: ");
      __sb.Append(White);
    }
    if (__isset.blue) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Blue: ");
      __sb.Append(Blue);
    }
    if (__isset.black) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Black: ");
      __sb.Append(Black);
    }
    if (__isset.red) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Red: ");
      __sb.Append(Red);
    }
    if (__isset.green) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Green: ");
      __sb.Append(Green);
    }
    if (__isset.x) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("X: ");
      __sb.Append(X);
    }
    if (__isset.awaken) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Awaken: ");
      __sb.Append(Awaken);
    }
    if (__isset.storedMana) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("StoredMana: ");
      __sb.Append(StoredMana);
    }
    if (__isset.storedSpectacle) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("StoredSpectacle: ");
      __sb.Append(StoredSpectacle);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  [Serializable]
  public struct Isset {
    public bool id;
    public bool colorless;
    public bool white;
    public bool blue;
    public bool black;
    public bool red;
    public bool green;
    public bool x;
    public bool awaken;
    public bool storedMana;
    public bool storedSpectacle;
  }

  /// <summary>
  /// Answers whether the cost uses a colour. For the five coloured cases, this means a count above
  /// zero: with Red = 2 and Blue = 0, Red gives true and Blue gives false. Negative counts also
  /// give false. Any colour not listed gives false.
  /// </summary>
  public bool HasColor(ManaColor color)
  {
    switch (color)
    {
    case ManaColor.Black:
        return Black > 0;
    case ManaColor.Blue:
        return Blue > 0;
    case ManaColor.Green:
        return Green > 0;
    case ManaColor.Red:
        return Red > 0;
    case ManaColor.White:
        return White > 0;
    // This case does not read the Colorless count. It is true only when
    // ManaUtilities.GetCardManaColors returns an empty collection for this cost, so a cost with
    // Colorless = 3 and Red = 1 yields false here if that call reports Red.
    case ManaColor.Colorless:
        return ManaUtilities.GetCardManaColors(this).Count <= 0;
    default:
        return false;
    }
  }

  /// <summary>
  /// MemberwiseClone copies every field, including the __isset struct by value. Later setter calls
  /// on the copy do not change the original's counts or flags, and the Id string is shared between
  /// the two.
  /// </summary>
  public object Clone()
  {
      return MemberwiseClone();
  }

  /// <summary>
  /// Returns the raw count for one of the five colours. Colorless and any other value fall to the
  /// default and give 0, so Colorless = 4 still returns 0 for ManaColor.Colorless.
  /// </summary>
  public int GetManaModifier(ManaColor eManaColor)
  {
    switch (eManaColor)
    {
    case ManaColor.Black:
        return Black;
    case ManaColor.White:
        return White;
    case ManaColor.Blue:
        return Blue;
    case ManaColor.Green:
        return Green;
    case ManaColor.Red:
        return Red;
    default:
        return 0;
    }
  }

  /// <summary>
  /// Adds Colorless and the five colour counts, and leaves out X, Awaken and both stored fields.
  /// For example, Colorless 2, Green 1, Red 1 and X 3 give 2 + 1 + 1 = 4. The additions run in C#'s
  /// default unchecked context, so a sum above int.MaxValue wraps around instead of throwing.
  /// </summary>
  public int GetConvertedCastingCost()
  {
      int toReturn = 0;
      toReturn += Colorless;
      toReturn += Green;
      toReturn += Red;
      toReturn += Blue;
      toReturn += Black;
      toReturn += White;
      return toReturn;
  }
}
}
