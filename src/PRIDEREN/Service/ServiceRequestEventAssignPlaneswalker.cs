/*
 * Carries one string id as field 1 through a Thrift protocol. The StaticPlaneswalkerId setter
 * marks it present in __isset. Write and ToString include it only when it is flagged and non-null,
 * unless Write is called with forceIsSet. Read loops until the stop marker, keeping field 1 only
 * when its type is String and skipping everything else.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The planeswalker put on an event node.
	/// </summary>
	[System.Serializable]
	public class ServiceRequestEventAssignPlaneswalker : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private string _staticPlaneswalkerId;

		/// <summary>
		/// This field is public and mutable: clearing staticPlaneswalkerId here hides a held value
		/// from Write and ToString without touching the value itself.
		/// </summary>
		public PRIDEREN.Service.ServiceRequestEventAssignPlaneswalker.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool staticPlaneswalkerId;
		}

		public string StaticPlaneswalkerId {
			get {
				return _staticPlaneswalkerId;
			}
			set {
				__isset.staticPlaneswalkerId = true;
				_staticPlaneswalkerId = value;
			}
		}

		public ServiceRequestEventAssignPlaneswalker() {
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
					// A field 1 of another type is skipped, so the id keeps its previous value,
					// and stays unflagged if it was never set.
					if (field.Type == Thrift.Protocol.TType.String) {
						StaticPlaneswalkerId = iprot.ReadString();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceRequestEventAssignPlaneswalker");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (StaticPlaneswalkerId != null && __isset.staticPlaneswalkerId || forceIsSet) {
				field.Name = "staticPlaneswalkerId";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(StaticPlaneswalkerId);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceRequestEventAssignPlaneswalker(");
			bool firstPass = true;
			// An unset or null id gives the bare ServiceRequestEventAssignPlaneswalker().
			if (StaticPlaneswalkerId != null && __isset.staticPlaneswalkerId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("StaticPlaneswalkerId: ");
				sb.Append(StaticPlaneswalkerId);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
