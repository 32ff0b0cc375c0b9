/*
 * Carries a list of LogEntry structs as field 1 of a guild log reply and moves it through a Thrift
 * protocol. Read builds a new list, takes the count from the list header and has LogEntry.Read
 * fill each element in turn. Write writes a struct-typed list header holding Logs.Count, then each
 * entry. ToString includes the list only when it is set and non-null.
 */
using System.Collections.Generic;

namespace PRIDEREN.Guilds {
	/// <summary>
	/// A page of a guild's log.
	/// </summary>
	[System.Serializable]
	public class GetGuildLogResponse : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private List<PRIDEREN.Guilds.LogEntry> _logs;

		public PRIDEREN.Guilds.GetGuildLogResponse.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool logs;
		}

		public List<PRIDEREN.Guilds.LogEntry> Logs {
			get {
				return _logs;
			}
			set {
				__isset.logs = true;
				_logs = value;
			}
		}

		public GetGuildLogResponse() {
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
					// A new list replaces any earlier one, so a repeated field 1 keeps only the
					// last list read. A header count of 0 yields an empty list that still counts
					// as set.
					if (field.Type == Thrift.Protocol.TType.List) {
						Logs = new List<PRIDEREN.Guilds.LogEntry>();
						Thrift.Protocol.TList _list255 = iprot.ReadListBegin();
						for (int _i255 = 0; _i255 < _list255.Count; ++_i255) {
							PRIDEREN.Guilds.LogEntry _elem255;
							_elem255 = new PRIDEREN.Guilds.LogEntry();
							_elem255.Read(iprot);
							Logs.Add(_elem255);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("GetGuildLogResponse");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// A set but empty list is written with count 0. With forceIsSet, Logs must be
			// non-null, since its Count is read.
			if (Logs != null && __isset.logs || forceIsSet) {
				field.Name = "logs";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Logs.Count));
				foreach (PRIDEREN.Guilds.LogEntry _iter255 in Logs) {
					_iter255.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("GetGuildLogResponse(");
			bool firstPass = true;
			if (Logs != null && __isset.logs) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Logs: ");
				sb.Append(Logs);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
