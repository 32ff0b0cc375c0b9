/*
 * Describes a chapter by id, name, background and a list of node strings, and serializes it as a
 * Thrift struct. Setters set __isset flags, and Read routes fields 1 to 4 through them until Stop.
 * Write emits each flagged non-null field in ID order, or every field under forceIsSet, and
 * ToString shows the flagged non-null ones. Clone gives a shallow copy through MemberwiseClone.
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
public class ChapterData : TBase, IComponent, ICloneable
{
  private string _id;
  private string _name;
  private string _background;
  private List<string> _nodes;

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

  public List<string> Nodes
  {
    get
    {
      return _nodes;
    }
    set
    {
      __isset.nodes = true;
      this._nodes = value;
    }
  }


  /// <summary>
  /// Each flag goes true on assignment, even of null; Write and ToString then still skip the null
  /// string or list.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool name;
    public bool background;
    public bool nodes;
  }

  public ChapterData() {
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
      switch (field.ID)
      {
        case 1:
          // Fields 1 to 3 share one pattern: a String type is read into the property, and anything
          // else is skipped.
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
          if (field.Type == TType.List) {
            {
              // Nodes is rebuilt from the stream each time field 4 appears, keeping the wire order
              // of the strings.
              Nodes = new List<string>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                string _elem3 = null;
                _elem3 = iprot.ReadString();
                Nodes.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // IDs beyond 4 are skipped rather than stored.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("ChapterData");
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
    if (Nodes != null && __isset.nodes || forceIsSet) {
      field.Name = "nodes";
      field.Type = TType.List;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      {
        // The list header carries Nodes.Count, and the loop then writes exactly that many strings.
        oprot.WriteListBegin(new TList(TType.String, Nodes.Count));
        foreach (string _iter4 in Nodes)
        {
          oprot.WriteString(_iter4);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ChapterData(");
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
    if (Nodes != null && __isset.nodes) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Nodes: ");
      // Appending the list shows its type name rather than the node ids.
      __sb.Append(Nodes);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// MemberwiseClone copies the field references and copies the __isset struct by value, so the
  /// clone has its own flags but shares the same Nodes list. Adding a node through one shows up in
  /// the other, while assigning a new Name to one does not.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
