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
public class EncounterUnlock : TBase
{
  private string _encounterId;

  public string EncounterId
  {
    get
    {
      return _encounterId;
    }
    set
    {
      __isset.encounterId = true;
      this._encounterId = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool encounterId;
  }

  public EncounterUnlock() {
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
          if (field.Type == TType.String) {
            EncounterId = iprot.ReadString();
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
    TStruct struc = new TStruct("EncounterUnlock");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (EncounterId != null && __isset.encounterId || forceIsSet) {
      field.Name = "encounterId";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(EncounterId);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("EncounterUnlock(");
    bool __first = true;
    if (EncounterId != null && __isset.encounterId) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("EncounterId: ");
      __sb.Append(EncounterId);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
