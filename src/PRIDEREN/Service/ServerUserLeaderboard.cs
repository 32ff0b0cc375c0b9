/*
 * Carries a leaderboard view across a Thrift protocol: two lists of ServerLeaderboardItem under
 * IDs 1 and 2 and a single item under ID 3. Each element is parsed and written by
 * ServerLeaderboardItem's own Read and Write on the same protocol. Setters raise __isset flags,
 * Read assigns through them, and Write and ToString send only fields that are both flagged and
 * non-null.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// A leaderboard: its top, the lines around the player, and the player's own line.
	/// </summary>
	[System.Serializable]
	public class ServerUserLeaderboard : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private List<ServerLeaderboardItem> _top;

		private List<ServerLeaderboardItem> _aroundUser;

		private ServerLeaderboardItem _entry;

		/// <summary>
		/// Presence flags, raised by the setters; assigning null still raises a flag, but Write and
		/// ToString then leave that field out because of their null checks.
		/// </summary>
		public PRIDEREN.Service.ServerUserLeaderboard.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool top;
			public bool aroundUser;
			public bool entry;
		}

		public List<ServerLeaderboardItem> Top {
			get {
				return _top;
			}
			set {
				__isset.top = true;
				_top = value;
			}
		}

		public List<ServerLeaderboardItem> AroundUser {
			get {
				return _aroundUser;
			}
			set {
				__isset.aroundUser = true;
				_aroundUser = value;
			}
		}

		public ServerLeaderboardItem Entry {
			get {
				return _entry;
			}
			set {
				__isset.entry = true;
				_entry = value;
			}
		}

		public ServerUserLeaderboard() {
		}

		/// <summary>
		/// Reads fields until a Stop field arrives; a known ID with an unexpected wire type, or an
		/// unknown ID, is skipped whole. Each list field is replaced by a new list, so entries
		/// never pile up across reads of a reused instance, while fields absent from the stream
		/// keep their prior value.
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
					if (field.Type == Thrift.Protocol.TType.List) {
						// Assigned before the elements are read, so a list whose header count is 0
						// still ends up flagged and empty.
						Top = new List<ServerLeaderboardItem>();
						Thrift.Protocol.TList _list184 = iprot.ReadListBegin();
						for (int _i184 = 0; _i184 < _list184.Count; ++_i184) {
							ServerLeaderboardItem _elem184;
							// Every element is a new item that parses itself, so the loop consumes
							// exactly the number of structs the header reports.
							_elem184 = new ServerLeaderboardItem();
							_elem184.Read(iprot);
							Top.Add(_elem184);
						}
						iprot.ReadListEnd();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.List) {
						AroundUser = new List<ServerLeaderboardItem>();
						Thrift.Protocol.TList _list186 = iprot.ReadListBegin();
						for (int _i186 = 0; _i186 < _list186.Count; ++_i186) {
							ServerLeaderboardItem _elem186;
							_elem186 = new ServerLeaderboardItem();
							_elem186.Read(iprot);
							AroundUser.Add(_elem186);
						}
						iprot.ReadListEnd();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == Thrift.Protocol.TType.Struct) {
						// A new item replaces any earlier Entry before it reads its own fields.
						Entry = new ServerLeaderboardItem();
						Entry.Read(iprot);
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

		/// <summary>
		/// Writes top, aroundUser and entry in ID order through one reused TField. For example,
		/// with Top holding 10 items and Entry assigned but AroundUser never assigned, the output
		/// is a list header of type Struct and count 10, the ten items, then field 3 and the stop
		/// marker.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServerUserLeaderboard");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (Top != null && __isset.top || forceIsSet) {
				field.Name = "top";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				// The header count is read from the list at this point and must equal the number
				// of items written after it for the reader to stay aligned.
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Top.Count));
				foreach (ServerLeaderboardItem _iter184 in Top) {
					_iter184.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			if (AroundUser != null && __isset.aroundUser || forceIsSet) {
				field.Name = "aroundUser";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, AroundUser.Count));
				foreach (ServerLeaderboardItem _iter186 in AroundUser) {
					_iter186.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			if (Entry != null && __isset.entry || forceIsSet) {
				field.Name = "entry";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				Entry.Write(oprot);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Appends each flagged, non-null field with its property name; firstPass keeps ", " off
		/// the front, and nothing assigned gives "ServerUserLeaderboard()".
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServerUserLeaderboard(");
			bool firstPass = true;
			if (Top != null && __isset.top) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Top: ");
				sb.Append(Top);
			}
			if (AroundUser != null && __isset.aroundUser) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("AroundUser: ");
				sb.Append(AroundUser);
			}
			if (Entry != null && __isset.entry) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Entry: ");
				sb.Append(Entry);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
