/*
 * A component of four strings (id, name, background and particles), carried over Thrift and usable
 * as an IComponent. Each setter flags its field in __isset. Read fills fields by ids 1 to 4 and
 * skips unknown ids or wrong wire types. Write and ToString emit only fields that are non-null and
 * flagged, and Write can override this with forceIsSet. Clone returns a shallow copy.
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
public class EnvironmentData : TBase, IComponent, ICloneable
{
  /// <summary>
  /// All four fields stay null until set or read.
  /// </summary>
  private string _id;
  private string _name;
  private string _background;
  private string _particles;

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

  public string Name
  {
    get
    {
      return _name;
    }
    set
    {
      __isset.name = true;
      this._name = value;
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

  public string Particles
  {
    get
    {
      return _particles;
    }
    set
    {
      __isset.particles = true;
      this._particles = value;
    }
  }


  /// <summary>
  /// Nothing here clears these flags. Setting a property to null still marks it as set, but the
  /// null checks in Write and ToString keep it out.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool name;
    public bool background;
    public bool particles;
  }

  public EnvironmentData() {
  }

  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    // Field order on the wire is free, and a repeated id overwrites the earlier value. The loop
    // ends only at the Stop field.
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
          if (field.Type == TType.String) {
            Name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.String) {
            Background = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.String) {
            Particles = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Ids beyond 4 are skipped rather than rejected, so input carrying extra fields still
        // reads.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("EnvironmentData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // && binds before ||, so forceIsSet alone is enough to write the field.
    if (Id != null && __isset.id || forceIsSet) {
      field.Name = "id";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
    }
    if (Name != null && __isset.name || forceIsSet) {
      field.Name = "name";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Name);
      oprot.WriteFieldEnd();
    }
    if (Background != null && __isset.background || forceIsSet) {
      field.Name = "background";
      field.Type = TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Background);
      oprot.WriteFieldEnd();
    }
    if (Particles != null && __isset.particles || forceIsSet) {
      field.Name = "particles";
      field.Type = TType.String;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Particles);
      oprot.WriteFieldEnd();
    }
    // The Stop marker ends the reader's field loop, and it is written even when no field was.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// For example, with only Name = "Forest" set, the result is EnvironmentData(Name: Forest).
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("EnvironmentData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (Name != null && __isset.name) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Name: ");
      __sb.Append(Name);
    }
    if (Background != null && __isset.background) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Background: ");
      __sb.Append(Background);
    }
    if (Particles != null && __isset.particles) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Particles: ");
      __sb.Append(Particles);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// Strings are immutable, so this shallow copy acts as an independent one. Reassigning a property
  /// on the clone leaves the original's value and flags unchanged.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
