/*
 * Carries one JSON string between client and server over a Thrift protocol; the text itself is
 * neither parsed nor checked here. Read accepts field 1 only as a String and skips any other type.
 * Write sends it only when Json is non-null and its flag is set, or when forceIsSet is passed.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The static data overrides of a version, as JSON ({"components": [...]}).
	/// </summary>
	[System.Serializable]
	public class ServiceResponseGetSdChanges : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private string _json;

		public PRIDEREN.Service.ServiceResponseGetSdChanges.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool json;
		}

		public string Json {
			get {
				return _json;
			}
			set {
				// Setting Json to null still raises the flag, but Write and ToString both test for
				// null as well, so a null value alone leaves field 1 out when forceIsSet is false.
				__isset.json = true;
				_json = value;
			}
		}

		public ServiceResponseGetSdChanges() {
		}

		/// <summary>
		/// Read never clears Json or its flag, so reusing an instance whose field 1 is absent on
		/// the wire keeps the previous string.
		/// </summary>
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
						Json = iprot.ReadString();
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

		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceResponseGetSdChanges");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (Json != null && __isset.json || forceIsSet) {
				field.Name = "json";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Json);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceResponseGetSdChanges(");
			bool firstPass = true;
			if (Json != null && __isset.json) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Json: ");
				sb.Append(Json);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
