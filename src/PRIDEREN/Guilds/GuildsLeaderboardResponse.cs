/*
 * Describes a guild leaderboard for one event. It holds the event's id and name, a list named
 * Top10 whose length the code does not limit, a second GuildLeaderboard list, a position and a
 * guild count. Read walks the Thrift fields and reads each list element through
 * GuildLeaderboard.Read. Write emits the fields in ID order 1 to 6, putting a list header before
 * the elements. The property setters track presence in __isset, and Write and ToString include
 * only flagged values; for the string and list fields they also require a non-null value unless
 * forceIsSet is passed.
 */
using System.Collections.Generic;

namespace PRIDEREN.Guilds {
	[System.Serializable]
	public class GuildsLeaderboardResponse : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private int _eventId;

		private string _eventName;

		private List<PRIDEREN.Guilds.GuildLeaderboard> _top10;

		private List<PRIDEREN.Guilds.GuildLeaderboard> _userGuildLeaderboard;

		/// <summary>
		/// _userGuildPosition and _nbGuilds are plain ints; the code does not check the position
		/// against NbGuilds or against the sizes of the lists.
		/// </summary>
		private int _userGuildPosition;

		private int _nbGuilds;

		/// <summary>
		/// Flags start false. A value read from the stream or assigned through a property sets its
		/// flag, and nothing in this class clears one.
		/// </summary>
		public PRIDEREN.Guilds.GuildsLeaderboardResponse.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool eventId;

			public bool eventName;

			public bool top10;

			public bool userGuildLeaderboard;

			public bool userGuildPosition;

			public bool nbGuilds;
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

		public List<PRIDEREN.Guilds.GuildLeaderboard> Top10 {
			get {
				return _top10;
			}
			set {
				__isset.top10 = true;
				_top10 = value;
			}
		}

		public List<PRIDEREN.Guilds.GuildLeaderboard> UserGuildLeaderboard {
			get {
				return _userGuildLeaderboard;
			}
			set {
				__isset.userGuildLeaderboard = true;
				_userGuildLeaderboard = value;
			}
		}

		public int UserGuildPosition {
			get {
				return _userGuildPosition;
			}
			set {
				__isset.userGuildPosition = true;
				_userGuildPosition = value;
			}
		}

		public int NbGuilds {
			get {
				return _nbGuilds;
			}
			set {
				__isset.nbGuilds = true;
				_nbGuilds = value;
			}
		}

		public GuildsLeaderboardResponse() {
		}

		public void Read(Thrift.Protocol.TProtocol iprot) {
			iprot.ReadStructBegin();
			while (true) {
				Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				if (Thrift.Protocol.TType.Stop == field.Type) {
					break;
				}
				// Field IDs 1 to 6 map to properties. An ID outside that range, or a known ID with
				// an unexpected wire type, is skipped and leaves the property unchanged.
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
				case 3:
					if (field.Type == Thrift.Protocol.TType.List) {
						// Top10 and UserGuildLeaderboard are read the same way: a new list is
						// allocated, then exactly the header's Count entries are read in order.
						// Example: a header with Count 3 produces three GuildLeaderboard objects,
						// each reading up to its own Stop marker.
						Top10 = new List<PRIDEREN.Guilds.GuildLeaderboard>();
						Thrift.Protocol.TList _list = iprot.ReadListBegin();
						for (int _i = 0; _i < _list.Count; ++_i) {
							PRIDEREN.Guilds.GuildLeaderboard _elem;
							_elem = new PRIDEREN.Guilds.GuildLeaderboard();
							_elem.Read(iprot);
							Top10.Add(_elem);
						}
						iprot.ReadListEnd();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 4:
					if (field.Type == Thrift.Protocol.TType.List) {
						// Replaces any list from an earlier occurrence of field 4 rather than
						// appending to it.
						UserGuildLeaderboard = new List<PRIDEREN.Guilds.GuildLeaderboard>();
						Thrift.Protocol.TList _list = iprot.ReadListBegin();
						for (int _i = 0; _i < _list.Count; ++_i) {
							PRIDEREN.Guilds.GuildLeaderboard _elem;
							_elem = new PRIDEREN.Guilds.GuildLeaderboard();
							_elem.Read(iprot);
							UserGuildLeaderboard.Add(_elem);
						}
						iprot.ReadListEnd();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 5:
					if (field.Type == Thrift.Protocol.TType.I32) {
						UserGuildPosition = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 6:
					if (field.Type == Thrift.Protocol.TType.I32) {
						NbGuilds = iprot.ReadI32();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("GuildsLeaderboardResponse");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// Each block checks its flag, plus non-null for references, unless forceIsSet is true.
			// Example: a response with only EventId = 12 and NbGuilds = 40 assigned writes fields
			// 1 and 6, then Stop.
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
			if (Top10 != null && __isset.top10 || forceIsSet) {
				field.Name = "top10";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				{
					// The header count is taken from the list before enumeration starts. Changing
					// the list while Write runs makes the foreach throw, so the list must stay
					// unchanged during the call.
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Top10.Count));
					foreach (PRIDEREN.Guilds.GuildLeaderboard _iter13 in Top10) {
						_iter13.Write(oprot);
					}
					oprot.WriteListEnd();
				}
			oprot.WriteFieldEnd();
			}
			if (UserGuildLeaderboard != null && __isset.userGuildLeaderboard || forceIsSet) {
				field.Name = "userGuildLeaderboard";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				{
					// Uses the same layout as Top10: a header with element type Struct and the
					// count, each entry's own Write, then the list end.
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, UserGuildLeaderboard.Count));
					foreach (PRIDEREN.Guilds.GuildLeaderboard _iter15 in UserGuildLeaderboard) {
						_iter15.Write(oprot);
					}
					oprot.WriteListEnd();
				}
			oprot.WriteFieldEnd();
			}
			if (__isset.userGuildPosition || forceIsSet) {
				field.Name = "userGuildPosition";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 5;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(UserGuildPosition);
				oprot.WriteFieldEnd();
			}
			if (__isset.nbGuilds || forceIsSet) {
				field.Name = "nbGuilds";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 6;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(NbGuilds);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("GuildsLeaderboardResponse(");
			// Labels use the property names, so the EventId 12 and NbGuilds 40 example renders as
			// "GuildsLeaderboardResponse(EventId: 12, NbGuilds: 40)".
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
			if (Top10 != null && __isset.top10) {
				if (!firstPass) {
					sb.Append(", ");
				}

				firstPass = false;
				sb.Append("Top10: ");
				sb.Append(Top10);
			}
			if (UserGuildLeaderboard != null && __isset.userGuildLeaderboard) {
				if (!firstPass) {
					sb.Append(", ");
				}

				firstPass = false;
				sb.Append("UserGuildLeaderboard: ");
				sb.Append(UserGuildLeaderboard);
			}
			if (__isset.userGuildPosition) {
				if (!firstPass) {
					sb.Append(", ");
				}

				firstPass = false;
				sb.Append("UserGuildPosition: ");
				sb.Append(UserGuildPosition);
			}
			if (__isset.nbGuilds) {
				if (!firstPass) {
					sb.Append(", ");
				}

				firstPass = false;
				sb.Append("NbGuilds: ");
				sb.Append(NbGuilds);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
