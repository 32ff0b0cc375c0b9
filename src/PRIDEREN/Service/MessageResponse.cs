/*
 * Carries the player's messages and an activity log, moved over a Thrift protocol. Read builds a
 * Message for each list element and lets each one read itself, and the activity log reads its own
 * fields. Write mirrors this, using a list header that holds the count. Fields are written and
 * printed only when flagged and non-null. ProfileService.GetMessages hands the messages to the
 * user profile and returns the activity log as its payload.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The player's messages and the activity log built from them.
	/// </summary>
	[System.Serializable]
	public class MessageResponse : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private List<Message> _messages;

		private ActivityLogResponse _activityLog;

		public PRIDEREN.Service.MessageResponse.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool messages;
			public bool activityLog;
		}

		public List<Message> Messages {
			get {
				return _messages;
			}
			set {
				__isset.messages = true;
				_messages = value;
			}
		}

		public ActivityLogResponse ActivityLog {
			get {
				return _activityLog;
			}
			set {
				__isset.activityLog = true;
				_activityLog = value;
			}
		}

		public MessageResponse() {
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
					if (field.Type == Thrift.Protocol.TType.List) {
						// A new list replaces any earlier one. An empty list on the wire leaves
						// Messages empty but flagged, not null.
						Messages = new List<Message>();
						Thrift.Protocol.TList _list225 = iprot.ReadListBegin();
						for (int _i225 = 0; _i225 < _list225.Count; ++_i225) {
							Message _elem225;
							_elem225 = new Message();
							_elem225.Read(iprot);
							Messages.Add(_elem225);
						}
						iprot.ReadListEnd();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.Struct) {
						// The struct is created and assigned before reading, so its flag is set
						// even when its body holds no fields.
						ActivityLog = new ActivityLogResponse();
						ActivityLog.Read(iprot);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("MessageResponse");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// forceIsSet bypasses both the null check and the flag check.
			if (Messages != null && __isset.messages || forceIsSet) {
				field.Name = "messages";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				// The header records Struct elements and Messages.Count, so the reader knows how
				// many Message structs follow.
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Messages.Count));
				foreach (Message _iter225 in Messages) {
					_iter225.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			if (ActivityLog != null && __isset.activityLog || forceIsSet) {
				field.Name = "activityLog";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				ActivityLog.Write(oprot);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("MessageResponse(");
			bool firstPass = true;
			if (Messages != null && __isset.messages) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Messages: ");
				// Prints List's default text, not the messages themselves.
				sb.Append(Messages);
			}
			if (ActivityLog != null && __isset.activityLog) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("ActivityLog: ");
				sb.Append(ActivityLog);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
