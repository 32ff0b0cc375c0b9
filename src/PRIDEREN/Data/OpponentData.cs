/*
 * Describes one opponent and moves it to and from a Thrift protocol stream. The opponent has an
 * id, a type, a team number, a list of node ids and an assign-deck node id. Setters raise the
 * matching __isset flag, and Read assigns through those setters. Write and ToString emit only
 * flagged fields, and reference-typed fields must also be non-null. The enum Type travels as a
 * plain 32-bit integer.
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
public class OpponentData : TBase, IComponent, ICloneable
{
  private string _id;
  private OpponentType _type;
  private int _team;
  private List<string> _opponentNodes;
  private string _assignDeckNodeId;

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

  /// <summary>
  /// Type and Team are value types, so an unassigned instance reports OpponentType 0 (Matchmaking)
  /// and team 0. Only the __isset flags show whether they were really set.
  /// </summary>
  public OpponentType Type
  {
    get
    {
      return _type;
    }
    set
    {
      __isset.type = true;
      this._type = value;
    }
  }

  public int Team
  {
    get
    {
      return _team;
    }
    set
    {
      __isset.team = true;
      this._team = value;
    }
  }

  public List<string> OpponentNodes
  {
    get
    {
      return _opponentNodes;
    }
    set
    {
      __isset.opponentNodes = true;
      this._opponentNodes = value;
    }
  }

  public string AssignDeckNodeId
  {
    get
    {
      return _assignDeckNodeId;
    }
    set
    {
      __isset.assignDeckNodeId = true;
      this._assignDeckNodeId = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool type;
    public bool team;
    public bool opponentNodes;
    public bool assignDeckNodeId;
  }

  public OpponentData() {
  }

  /// <summary>
  /// Fields are looked up by ID, so wire order is free. Unknown IDs and mismatched wire types are
  /// skipped, and fields missing from the stream keep their current values.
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
            // The raw integer is cast without a range check, so a value with no named OpponentType
            // member is stored as is and written back unchanged by Write.
            Type = (OpponentType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Team = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.List) {
            {
              // A new list replaces the old one; a header count of 3 reads exactly three strings
              // in wire order.
              OpponentNodes = new List<string>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                string _elem3 = null;
                _elem3 = iprot.ReadString();
                OpponentNodes.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.String) {
            AssignDeckNodeId = iprot.ReadString();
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
    TStruct struc = new TStruct("OpponentData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // && binds tighter than ||, so forceIsSet alone is enough to write any field.
    if (Id != null && __isset.id || forceIsSet) {
      field.Name = "id";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
    }
    // Only the flag gates value-typed fields, so a Team explicitly set to 0 is still sent as field
    // 3.
    if (__isset.type || forceIsSet) {
      field.Name = "type";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Type);
      oprot.WriteFieldEnd();
    }
    if (__isset.team || forceIsSet) {
      field.Name = "team";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Team);
      oprot.WriteFieldEnd();
    }
    // The list header records element type String and the count that Read will loop over.
    if (OpponentNodes != null && __isset.opponentNodes || forceIsSet) {
      field.Name = "opponentNodes";
      field.Type = TType.List;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.String, OpponentNodes.Count));
        foreach (string _iter4 in OpponentNodes)
        {
          oprot.WriteString(_iter4);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (AssignDeckNodeId != null && __isset.assignDeckNodeId || forceIsSet) {
      field.Name = "assignDeckNodeId";
      field.Type = TType.String;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(AssignDeckNodeId);
      oprot.WriteFieldEnd();
    }
    // Stop marks the end of the struct so the reader's field loop terminates.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Entries are comma-separated only between present fields. With Id "x" and Team 2 set, the
  /// output is OpponentData(Id: x, Team: 2).
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("OpponentData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (__isset.type) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Type: ");
      __sb.Append(Type);
    }
    if (__isset.team) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Team: ");
      __sb.Append(Team);
    }
    if (OpponentNodes != null && __isset.opponentNodes) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("OpponentNodes: ");
      __sb.Append(OpponentNodes);
    }
    if (AssignDeckNodeId != null && __isset.assignDeckNodeId) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("AssignDeckNodeId: ");
      __sb.Append(AssignDeckNodeId);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// Shallow copy: the OpponentNodes list instance is shared, so adding a node through either
  /// object shows in both.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
