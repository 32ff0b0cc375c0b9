/*
 * Carries one identifier string as field 1 through a Thrift protocol. The Identifier setter marks
 * the value present. Write and ToString include it only when it is both flagged and non-null, and
 * forceIsSet can override that test in Write. Read consumes fields until the stop marker, keeping
 * field 1 only as a String and skipping every other id or type.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// Asks the server for guest credentials for a device.
	/// </summary>
	[System.Serializable]
	public class ServiceRequestGenerateCredential : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private string _identifier;

		public PRIDEREN.Service.ServiceRequestGenerateCredential.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool identifier;
		}

		public string Identifier {
			get {
				return _identifier;
			}
			set {
				__isset.identifier = true;
				_identifier = value;
			}
		}

		/// <summary>
		/// The constructor sets nothing, so a new instance has no flag set and writes only the
		/// struct framing and the stop marker.
		/// </summary>
		public ServiceRequestGenerateCredential() {
		}

		public void Read(Thrift.Protocol.TProtocol iprot) {
			iprot.ReadStructBegin();
			while (true) {
				Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				if (Thrift.Protocol.TType.Stop == field.Type) {
					break;
				}
				switch (field.ID) {
				case 1:
					if (field.Type == Thrift.Protocol.TType.String) {
						Identifier = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				default:
					Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					break;
				}
				// ReadFieldEnd runs after every field, kept or skipped, so the stream stays in
				// step for the next ReadFieldBegin.
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceRequestGenerateCredential");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (Identifier != null && __isset.identifier || forceIsSet) {
				field.Name = "identifier";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Identifier);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceRequestGenerateCredential(");
			bool firstPass = true;
			if (Identifier != null && __isset.identifier) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Identifier: ");
				sb.Append(Identifier);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
