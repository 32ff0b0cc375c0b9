/*
 * Wraps one PlayerCustomData struct as Thrift field 1. Its setter raises the presence flag. Read
 * makes a new PlayerCustomData and hands it the protocol. Write and ToString include the field
 * only while it is flagged and non-null.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The player's customizations.
	/// </summary>
	[System.Serializable]
	public class ServiceRequestUpdatePlayerCustomData : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private PRIDEREN.Data.PlayerCustomData _customData;

		/// <summary>
		/// Stays false until CustomData is assigned, including assignment by Read.
		/// </summary>
		public PRIDEREN.Service.ServiceRequestUpdatePlayerCustomData.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool customData;
		}

		public PRIDEREN.Data.PlayerCustomData CustomData {
			get {
				return _customData;
			}
			set {
				__isset.customData = true;
				_customData = value;
			}
		}

		public ServiceRequestUpdatePlayerCustomData() {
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
					// Any type other than Struct for field 1 is skipped, as are unknown IDs.
					// CustomData then stays unflagged, and the read still reaches the Stop marker.
					if (field.Type == Thrift.Protocol.TType.Struct) {
						CustomData = new PRIDEREN.Data.PlayerCustomData();
						CustomData.Read(iprot);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceRequestUpdatePlayerCustomData");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// The force flag overrides both tests, and it is not passed to the nested Write.
			if (CustomData != null && __isset.customData || forceIsSet) {
				field.Name = "customData";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				CustomData.Write(oprot);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Prints ServiceRequestUpdatePlayerCustomData() when nothing is present, or the nested
		/// value through its own ToString.
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceRequestUpdatePlayerCustomData(");
			bool firstPass = true;
			if (CustomData != null && __isset.customData) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("CustomData: ");
				sb.Append(CustomData);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
