/*
 * A Thrift struct with no fields. Read consumes and discards every incoming field until the Stop
 * marker, and Write emits an empty struct followed by its Stop marker, so it round-trips as an
 * empty value.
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
public class EncounterUnlock : TBase
{


  public Isset __isset;
  [Serializable]
  public struct Isset {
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
        // Every field id lands here, so any content in the incoming struct is skipped.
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
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("EncounterUnlock(");
    bool __first = true;
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
