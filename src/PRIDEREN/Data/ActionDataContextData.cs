/*
 * A Thrift struct with three optional fields: a context string (id 1), an int amount (id 2) and a
 * nested ColorData (id 3). Each property setter raises its __isset flag, and Write and ToString
 * read those flags, so a field that was never assigned is left out of the output. Read loops over
 * incoming fields until the Stop marker, dispatching on the field id. It skips unknown ids and
 * mismatched types, so extra or retyped fields do not break decoding.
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
public class ActionDataContextData : TBase
{
  private string _contextString;
  private int _amount;
  private ColorData _color;

  public string ContextString
  {
    get
    {
      return _contextString;
    }
    set
    {
      __isset.contextString = true;
      this._contextString = value;
    }
  }

  public int Amount
  {
    get
    {
      return _amount;
    }
    set
    {
      __isset.amount = true;
      this._amount = value;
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


  /// <summary>
  /// The flags are raised only through the property setters and never cleared. Assigning null still
  /// raises a reference field's flag, but Write and ToString skip null references anyway.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool contextString;
    public bool amount;
    public bool color;
  }

  public ActionDataContextData() {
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
      // Fields are matched by id, not by position, so they may arrive in any order. An id that
      // repeats overwrites the earlier value.
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.String) {
            ContextString = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Amount = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Struct) {
            // A fresh ColorData is created for every incoming color field, so any earlier instance
            // is dropped rather than merged.
            Color = new ColorData();
            Color.Read(iprot);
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
    TStruct struc = new TStruct("ActionDataContextData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // && binds tighter than ||, so forceIsSet bypasses both the null test and the flag.
    if (ContextString != null && __isset.contextString || forceIsSet) {
      field.Name = "contextString";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(ContextString);
      oprot.WriteFieldEnd();
    }
    // amount has no null state, so once its flag is set even 0 is written.
    if (__isset.amount || forceIsSet) {
      field.Name = "amount";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Amount);
      oprot.WriteFieldEnd();
    }
    if (Color != null && __isset.color || forceIsSet) {
      field.Name = "color";
      field.Type = TType.Struct;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      Color.Write(oprot);
      oprot.WriteFieldEnd();
    }
    // The Stop marker ends the struct; Read's loop depends on it to finish.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Only flagged, non-null fields are listed. For example, with Amount = 3 and nothing else set,
  /// the result is "ActionDataContextData(Amount: 3)".
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ActionDataContextData(");
    bool __first = true;
    if (ContextString != null && __isset.contextString) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ContextString: ");
      __sb.Append(ContextString);
    }
    if (__isset.amount) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Amount: ");
      __sb.Append(Amount);
    }
    if (Color != null && __isset.color) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Color: ");
      __sb.Append(Color== null ? "<null>" : Color.ToString());
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
