/*
 * Carries one name string through a Thrift protocol. The Name setter marks it present, and both
 * Write and ToString include it only when it is flagged and non-null. Read accepts field 1 only
 * with String type and skips other ids and types, so a mistyped field leaves Name unset.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// A new player name.
	/// </summary>
	[System.Serializable]
	public class ServiceRequestChangeName : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private string _name;

		public PRIDEREN.Service.ServiceRequestChangeName.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool name;
		}

		public string Name {
			get {
				return _name;
			}
			set {
				__isset.name = true;
				_name = value;
			}
		}

		public ServiceRequestChangeName() {
		}

		/// <summary>
		/// Read leaves untouched any field it does not see, so a reused instance keeps its earlier
		/// Name and flag.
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
						Name = iprot.ReadString();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceRequestChangeName");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// With forceIsSet the field is written from whatever Name holds, even if Name was
			// never assigned.
			if (Name != null && __isset.name || forceIsSet) {
				field.Name = "name";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Name);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceRequestChangeName(");
			bool firstPass = true;
			// An empty string is non-null, so it still prints as "Name: " followed by nothing.
			if (Name != null && __isset.name) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Name: ");
				sb.Append(Name);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
