/*
 * Carries a list of ServerExtendedUserEvent records as field 1. Read rebuilds the list using the
 * count from the list header and reads each element with its own Read. Write writes the count and
 * then every element in list order, so the order survives a round trip.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The events a player joined.
	/// </summary>
	[System.Serializable]
	public class ServerExtendedUserEvents : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private List<ServerExtendedUserEvent> _extendedUserEvents;

		public PRIDEREN.Service.ServerExtendedUserEvents.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool extendedUserEvents;
		}

		public List<ServerExtendedUserEvent> ExtendedUserEvents {
			get {
				return _extendedUserEvents;
			}
			set {
				__isset.extendedUserEvents = true;
				_extendedUserEvents = value;
			}
		}

		public ServerExtendedUserEvents() {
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
						// A new list replaces any earlier one, so a repeated field 1 does not
						// merge. A header count of 0 leaves an empty list with its flag on, which
						// Write sends again as an empty list.
						ExtendedUserEvents = new List<ServerExtendedUserEvent>();
						Thrift.Protocol.TList _list178 = iprot.ReadListBegin();
						for (int _i178 = 0; _i178 < _list178.Count; ++_i178) {
							ServerExtendedUserEvent _elem178;
							_elem178 = new ServerExtendedUserEvent();
							_elem178.Read(iprot);
							ExtendedUserEvents.Add(_elem178);
						}
						iprot.ReadListEnd();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServerExtendedUserEvents");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (ExtendedUserEvents != null && __isset.extendedUserEvents || forceIsSet) {
				field.Name = "extendedUserEvents";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				// The header count is taken from the list before its elements are written, and the
				// reader loops exactly that many times.
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, ExtendedUserEvents.Count));
				foreach (ServerExtendedUserEvent _iter178 in ExtendedUserEvents) {
					_iter178.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServerExtendedUserEvents(");
			bool firstPass = true;
			if (ExtendedUserEvents != null && __isset.extendedUserEvents) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("ExtendedUserEvents: ");
				// The list's own ToString prints its type name, not the events inside it.
				sb.Append(ExtendedUserEvents);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
