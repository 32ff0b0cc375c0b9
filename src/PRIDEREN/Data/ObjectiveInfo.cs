/*
 * Carries per-objective progress state (an id plus unlocked and completed flags) and converts it
 * to and from a Thrift protocol stream. Setters raise the matching __isset flags that Read, Write
 * and ToString all consult, so a field counts as present only after being assigned.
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
public class ObjectiveInfo : TBase
{
  private string _id;
  private bool _unlocked;
  private bool _completed;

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

  public bool Unlocked
  {
    get
    {
      return _unlocked;
    }
    set
    {
      __isset.unlocked = true;
      this._unlocked = value;
    }
  }

  public bool Completed
  {
    get
    {
      return _completed;
    }
    set
    {
      __isset.completed = true;
      this._completed = value;
    }
  }


  /// <summary>
  /// A bool defaults to false, so only the flag tells an explicit false apart from a field never
  /// assigned. Write sends unlocked and completed only when their flags are raised.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool unlocked;
    public bool completed;
  }

  public ObjectiveInfo() {
  }

  /// <summary>
  /// Field 1 must arrive as a string and fields 2 and 3 as bools. Any other type, or any other ID,
  /// is skipped, leaving the earlier value and flag untouched.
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
          if (field.Type == TType.Bool) {
            Unlocked = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Bool) {
            Completed = iprot.ReadBool();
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
    TStruct struc = new TStruct("ObjectiveInfo");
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
    // Value-typed fields need no null check, so only the flag or forceIsSet decides. For example,
    // Completed explicitly set to false is still written as field 3 carrying false.
    if (__isset.unlocked || forceIsSet) {
      field.Name = "unlocked";
      field.Type = TType.Bool;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Unlocked);
      oprot.WriteFieldEnd();
    }
    if (__isset.completed || forceIsSet) {
      field.Name = "completed";
      field.Type = TType.Bool;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Completed);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Produces entries only for raised flags; an instance with only Unlocked set to true prints
  /// ObjectiveInfo(Unlocked: True).
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ObjectiveInfo(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (__isset.unlocked) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Unlocked: ");
      __sb.Append(Unlocked);
    }
    if (__isset.completed) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Completed: ");
      __sb.Append(Completed);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
