/*
 * Carries a list of ServerEvent records between client and server over a Thrift protocol. Read
 * rebuilds the list element by element, each ServerEvent reading its own struct from the same
 * stream. Write emits the element type and count, then lets each element write itself. The
 * eventList flag in __isset, set by the property setter, decides together with a null check
 * whether field 1 is sent.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The events running.
	/// </summary>
	[System.Serializable]
	public class ServiceResponseGetEvents : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private List<ServerEvent> _eventList;

		public PRIDEREN.Service.ServiceResponseGetEvents.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool eventList;
		}

		public List<ServerEvent> EventList {
			get {
				return _eventList;
			}
			set {
				__isset.eventList = true;
				_eventList = value;
			}
		}

		public ServiceResponseGetEvents() {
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
						// The list is assigned, and the flag raised, before any element is read,
						// so an empty wire list (count 0) still yields an empty, flagged list
						// rather than null.
						EventList = new List<ServerEvent>();
						Thrift.Protocol.TList _list151 = iprot.ReadListBegin();
						for (int _i151 = 0; _i151 < _list151.Count; ++_i151) {
							ServerEvent _elem151;
							_elem151 = new ServerEvent();
							_elem151.Read(iprot);
							EventList.Add(_elem151);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceResponseGetEvents");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (EventList != null && __isset.eventList || forceIsSet) {
				field.Name = "eventList";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				// The header declares Struct elements and the count up front; a reader uses that
				// count to know how many ServerEvent structs follow, so the list must not change
				// while it is being written.
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, EventList.Count));
				foreach (ServerEvent _iter151 in EventList) {
					_iter151.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceResponseGetEvents(");
			bool firstPass = true;
			if (EventList != null && __isset.eventList) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("EventList: ");
				sb.Append(EventList);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
