/*
 * Pairs an integer event id (field 1) with an event name string (field 2) and reads and writes
 * them over a Thrift protocol. Setters mark __isset, and Read fills the fields through those
 * setters and skips anything else. Write emits the set fields in ID order, and ToString lists
 * them.
 */
using System.Collections.Generic;

namespace PRIDEREN.Guilds {
	/// <summary>
	/// The event a guild leaderboard is for.
	/// </summary>
	[System.Serializable]
	public class GuildEventInfo : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private int _eventId;

		private string _eventName;

		public PRIDEREN.Guilds.GuildEventInfo.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool eventId;
			public bool eventName;
		}

		public int EventId {
			get {
				return _eventId;
			}
			set {
				__isset.eventId = true;
				_eventId = value;
			}
		}

		public string EventName {
			get {
				return _eventName;
			}
			set {
				__isset.eventName = true;
				_eventName = value;
			}
		}

		public GuildEventInfo() {
		}

		/// <summary>
		/// An EventId that arrives as anything but I32, such as I64, is skipped rather than
		/// converted. EventId then keeps its previous value and flag.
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
						EventId = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.String) {
						EventName = iprot.ReadString();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("GuildEventInfo");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// EventId is written whenever its flag is on, so an explicit 0 is sent while an unset
			// id is omitted. EventName also needs a non-null value unless forceIsSet is passed.
			if (__isset.eventId || forceIsSet) {
				field.Name = "eventId";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(EventId);
				oprot.WriteFieldEnd();
			}
			if (EventName != null && __isset.eventName || forceIsSet) {
				field.Name = "eventName";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(EventName);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// With only EventId 5 set, this returns GuildEventInfo(EventId: 5). With neither field
		/// set, it returns GuildEventInfo().
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("GuildEventInfo(");
			bool firstPass = true;
			if (__isset.eventId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("EventId: ");
				sb.Append(EventId);
			}
			if (EventName != null && __isset.eventName) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("EventName: ");
				sb.Append(EventName);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
