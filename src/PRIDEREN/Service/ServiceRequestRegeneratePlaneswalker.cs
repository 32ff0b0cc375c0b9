/*
 * Wraps a single 32-bit planeswalker id as Thrift field 1 for a regenerate request. Because an int
 * cannot be null, presence is tracked only by the __isset flag that the setter raises. Read
 * assigns through the setter, and Write and ToString check that flag alone.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// Heals a planeswalker.
	/// </summary>
	[System.Serializable]
	public class ServiceRequestRegeneratePlaneswalker : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		/// <summary>
		/// Defaults to 0, and that 0 is not sent unless the setter has been called.
		/// </summary>
		private int _planeswalkerId;

		public PRIDEREN.Service.ServiceRequestRegeneratePlaneswalker.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool planeswalkerId;
		}

		public int PlaneswalkerId {
			get {
				return _planeswalkerId;
			}
			set {
				__isset.planeswalkerId = true;
				_planeswalkerId = value;
			}
		}

		public ServiceRequestRegeneratePlaneswalker() {
		}

		/// <summary>
		/// Accepts field 1 only as I32. Any other type or ID is skipped, and the id then stays at
		/// its prior value and unflagged.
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
					if (field.Type == Thrift.Protocol.TType.I32) {
						PlaneswalkerId = iprot.ReadI32();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceRequestRegeneratePlaneswalker");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// Only the flag is checked here. Setting PlaneswalkerId to 0 still writes a 0, while
			// never setting it writes nothing.
			if (__isset.planeswalkerId || forceIsSet) {
				field.Name = "planeswalkerId";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(PlaneswalkerId);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Gives, for example, ServiceRequestRegeneratePlaneswalker(PlaneswalkerId: 7) once the id
		/// is set, or empty parentheses otherwise.
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceRequestRegeneratePlaneswalker(");
			bool firstPass = true;
			if (__isset.planeswalkerId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("PlaneswalkerId: ");
				sb.Append(PlaneswalkerId);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
