/*
 * Holds the answer carrying one custom event and moves it to and from a Thrift protocol stream.
 * Read walks the incoming fields until the stop marker, and Write emits field 1 only when the
 * event is present and flagged. Both go through the Event property, so the flag in __isset tracks
 * whether a value was ever assigned. ToString prints only flagged, non-null fields.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The custom event of a promotion.
	/// </summary>
	[System.Serializable]
	public class ServiceResponseGetCustomEvent : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private PRIDEREN.Data.CustomEventData _event;

		/// <summary>
		/// Public so callers can clear a flag directly; a cleared flag keeps the value in memory
		/// but drops it from Write and ToString.
		/// </summary>
		public PRIDEREN.Service.ServiceResponseGetCustomEvent.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool @event;
		}

		public PRIDEREN.Data.CustomEventData Event {
			get {
				return _event;
			}
			set {
				__isset.@event = true;
				_event = value;
			}
		}

		public ServiceResponseGetCustomEvent() {
		}

		public void Read(Thrift.Protocol.TProtocol iprot) {
			iprot.ReadStructBegin();
			while (true) {
				Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				if (Thrift.Protocol.TType.Stop == field.Type) {
					break;
				}
				// A repeated field 1 replaces the earlier event, and an unknown ID or a wrong wire
				// type is skipped so the rest of the struct still parses up to the stop marker.
				switch (field.ID) {
				case 1:
					if (field.Type == Thrift.Protocol.TType.Struct) {
						Event = new PRIDEREN.Data.CustomEventData();
						Event.Read(iprot);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceResponseGetCustomEvent");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (Event != null && __isset.@event || forceIsSet) {
				field.Name = "event";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				Event.Write(oprot);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceResponseGetCustomEvent(");
			bool firstPass = true;
			if (Event != null && __isset.@event) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Event: ");
				sb.Append(Event);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
