/*
 * Encodes and decodes a Thrift struct with no fields: Write emits only the struct frame and a Stop
 * marker.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// Answer that carries no data.
	/// </summary>
	[System.Serializable]
	public class ServiceResponseEmpty : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		/// <summary>
		/// No flags exist, so nothing here tracks presence.
		/// </summary>
		public PRIDEREN.Service.ServiceResponseEmpty.Isset __isset;

		[System.Serializable]
		public struct Isset {
		}

		public ServiceResponseEmpty() {
		}

		/// <summary>
		/// Every incoming field falls to the default branch and is skipped, so a sender that adds
		/// fields still decodes here without error.
		/// </summary>
		public void Read(Thrift.Protocol.TProtocol iprot) {
			iprot.ReadStructBegin();
			while (true) {
				Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				if (Thrift.Protocol.TType.Stop == field.Type) {
					break;
				}
				switch (field.ID) {
				default:
					Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					break;
				}
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceResponseEmpty");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Always yields the type name followed by empty parentheses.
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceResponseEmpty(");
			bool firstPass = true;
			sb.Append(")");
			return sb.ToString();
		}
	}
}
