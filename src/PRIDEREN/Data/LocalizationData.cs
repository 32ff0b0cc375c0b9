/*
 * Carries a localized name and description as two optional strings, serialized as a Thrift struct
 * with field IDs 1 and 2. Setters raise the __isset flags and Read assigns through them. Write and
 * ToString include a field only when it is flagged and non-null, unless Write is given forceIsSet.
 */
namespace PRIDEREN.Data {
  [System.Serializable]
public class LocalizationData : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase
{
  private string _name;
  private string _description;
  
  /// <summary>
  /// Presence flags, raised only by the setters; nothing in this class clears them.
  /// </summary>
  [System.Serializable]
  public struct Isset {
    public bool name;
    public bool description;
  }

  public LocalizationData() {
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
  /// Skips unknown IDs and non-string values for IDs 1 and 2, so a mistyped field leaves that
  /// property unchanged. The loop ends only at the Stop marker.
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
            Name = iprot.ReadString();
          } else { 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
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
  /// Assigning null keeps the flag true but still omits the field, because both conditions must
  /// hold. forceIsSet writes both fields regardless.
  /// </summary>
  public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
    Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("LocalizationData");
    oprot.WriteStructBegin(struc);
    Thrift.Protocol.TField field = new Thrift.Protocol.TField();
    if (Name != null && __isset.name || forceIsSet)
    {
      field.Name = "name";
      field.Type = Thrift.Protocol.TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Name);
      oprot.WriteFieldEnd();
    }
    if (Description != null && __isset.description || forceIsSet)
    {
      field.Name = "description";
      field.Type = Thrift.Protocol.TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Description);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// With only Description set to "d", the output is "LocalizationData(Description: d)"; with
  /// nothing set, it is "LocalizationData()".
  /// </summary>
  public override string ToString() {
    System.Text.StringBuilder __sb = new System.Text.StringBuilder("LocalizationData(");
    bool __first = true;
    if (Name != null && __isset.name)
    {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Name: ");
      __sb.Append(Name);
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
