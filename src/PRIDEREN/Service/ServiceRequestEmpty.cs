/*
 * Serializes a Thrift struct with no fields. Write outputs just the struct header and a stop
 * marker, and Read consumes and skips every field until it sees the stop marker. The Isset struct
 * is empty, and ToString always returns ServiceRequestEmpty().
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// Request with no body fields.
	/// </summary>
	[System.Serializable]
	public class ServiceRequestEmpty : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		public PRIDEREN.Service.ServiceRequestEmpty.Isset __isset;

		[System.Serializable]
		public struct Isset {
		}

		public ServiceRequestEmpty() {
		}

		public void Read(Thrift.Protocol.TProtocol iprot) {
			iprot.ReadStructBegin();
			while (true) {
				Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				if (Thrift.Protocol.TType.Stop == field.Type) {
					break;
				}
				switch (field.ID) {
				// Every incoming field lands here and is skipped by its type, so any fields a peer
				// sends are consumed and discarded.
				default:
					Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					break;
				}
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceRequestEmpty");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceRequestEmpty(");
			bool firstPass = true;
			sb.Append(")");
			return sb.ToString();
		}
	}
}
