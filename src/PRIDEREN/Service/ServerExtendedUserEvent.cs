/*
 * Bundles what is sent about one player in one event: a ServerUserEventV2 record, a progression
 * record, a guild score, a personal leaderboard, a guild leaderboard and a guild record. Read
 * dispatches fields 1 to 6 by ID, creating each nested object and letting its Read consume the
 * matching struct. Write emits the same IDs in ascending order, each only when its flag is set
 * and, for object fields, the value is non-null. Nested objects are read and written through their
 * own Read and Write, so their contents follow their own presence rules.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// A player's event: standing, progression and leaderboards.
	/// </summary>
	[System.Serializable]
	public class ServerExtendedUserEvent : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private ServerUserEventV2 _userEvent;

		private PRIDEREN.Data.UserGameEventInfo _progression;

		/// <summary>
		/// This is the only value-type field here, so its presence is tracked by the flag alone,
		/// unlike the object fields beside it.
		/// </summary>
		private int _totalGuildScore;

		/// <summary>
		/// Leaderboard and GuildLeaderboard share a type, so only field IDs 4 and 5 tell them apart
		/// on the wire. Swapping those IDs in Read or Write would swap the two boards.
		/// </summary>
		private ServerUserLeaderboard _leaderboard;

		private ServerUserLeaderboard _guildLeaderboard;

		private PRIDEREN.Guilds.Guild _guildEvent;

		/// <summary>
		/// Setting any object property to null still raises its flag. Write and ToString then leave
		/// that field out because of their null checks.
		/// </summary>
		public PRIDEREN.Service.ServerExtendedUserEvent.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool userEvent;
			public bool progression;
			public bool totalGuildScore;
			public bool leaderboard;
			public bool guildLeaderboard;
			public bool guildEvent;
		}

		public ServerUserEventV2 UserEvent {
			get {
				return _userEvent;
			}
			set {
				__isset.userEvent = true;
				_userEvent = value;
			}
		}

		public PRIDEREN.Data.UserGameEventInfo Progression {
			get {
				return _progression;
			}
			set {
				__isset.progression = true;
				_progression = value;
			}
		}

		public int TotalGuildScore {
			get {
				return _totalGuildScore;
			}
			set {
				__isset.totalGuildScore = true;
				_totalGuildScore = value;
			}
		}

		public ServerUserLeaderboard Leaderboard {
			get {
				return _leaderboard;
			}
			set {
				__isset.leaderboard = true;
				_leaderboard = value;
			}
		}

		public ServerUserLeaderboard GuildLeaderboard {
			get {
				return _guildLeaderboard;
			}
			set {
				__isset.guildLeaderboard = true;
				_guildLeaderboard = value;
			}
		}

		public PRIDEREN.Guilds.Guild GuildEvent {
			get {
				return _guildEvent;
			}
			set {
				__isset.guildEvent = true;
				_guildEvent = value;
			}
		}

		public ServerExtendedUserEvent() {
		}

		public void Read(Thrift.Protocol.TProtocol iprot) {
			iprot.ReadStructBegin();
			while (true) {
				Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				if (Thrift.Protocol.TType.Stop == field.Type) {
					break;
				}
				// A field whose ID matches but whose type differs from the expected Struct or I32
				// is skipped. For example, field 3 arriving as a string is skipped, and
				// TotalGuildScore stays 0 with its flag off.
				switch (field.ID) {
				case 1:
					if (field.Type == Thrift.Protocol.TType.Struct) {
						// The object is assigned before reading into it, so its flag is already on
						// when its nested Read starts.
						UserEvent = new ServerUserEventV2();
						UserEvent.Read(iprot);
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.Struct) {
						Progression = new PRIDEREN.Data.UserGameEventInfo();
						Progression.Read(iprot);
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == Thrift.Protocol.TType.I32) {
						TotalGuildScore = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 4:
					if (field.Type == Thrift.Protocol.TType.Struct) {
						Leaderboard = new ServerUserLeaderboard();
						Leaderboard.Read(iprot);
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 5:
					if (field.Type == Thrift.Protocol.TType.Struct) {
						GuildLeaderboard = new ServerUserLeaderboard();
						GuildLeaderboard.Read(iprot);
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 6:
					if (field.Type == Thrift.Protocol.TType.Struct) {
						GuildEvent = new PRIDEREN.Guilds.Guild();
						GuildEvent.Read(iprot);
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				default:
					Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					break;
				}
				// ReadFieldEnd closes every field, including skipped ones, before the next
				// ReadFieldBegin.
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServerExtendedUserEvent");
			oprot.WriteStructBegin(struc);
			// One TField is reused for all fields. Each block sets Name, Type and ID before
			// WriteFieldBegin, so those assignments must stay ahead of that call.
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (UserEvent != null && __isset.userEvent || forceIsSet) {
				field.Name = "userEvent";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				UserEvent.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (Progression != null && __isset.progression || forceIsSet) {
				field.Name = "progression";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				Progression.Write(oprot);
				oprot.WriteFieldEnd();
			}
			// A score set to 0 is still sent, because only the flag is checked.
			if (__isset.totalGuildScore || forceIsSet) {
				field.Name = "totalGuildScore";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(TotalGuildScore);
				oprot.WriteFieldEnd();
			}
			if (Leaderboard != null && __isset.leaderboard || forceIsSet) {
				field.Name = "leaderboard";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				Leaderboard.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (GuildLeaderboard != null && __isset.guildLeaderboard || forceIsSet) {
				field.Name = "guildLeaderboard";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 5;
				oprot.WriteFieldBegin(field);
				GuildLeaderboard.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (GuildEvent != null && __isset.guildEvent || forceIsSet) {
				field.Name = "guildEvent";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 6;
				oprot.WriteFieldBegin(field);
				GuildEvent.Write(oprot);
				oprot.WriteFieldEnd();
			}
			// The stop marker ends the struct. Read's loop breaks on it, so it must follow the
			// last field.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServerExtendedUserEvent(");
			bool firstPass = true;
			if (UserEvent != null && __isset.userEvent) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("UserEvent: ");
				sb.Append(UserEvent);
			}
			if (Progression != null && __isset.progression) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Progression: ");
				sb.Append(Progression);
			}
			if (__isset.totalGuildScore) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("TotalGuildScore: ");
				sb.Append(TotalGuildScore);
			}
			if (Leaderboard != null && __isset.leaderboard) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Leaderboard: ");
				sb.Append(Leaderboard);
			}
			if (GuildLeaderboard != null && __isset.guildLeaderboard) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("GuildLeaderboard: ");
				sb.Append(GuildLeaderboard);
			}
			if (GuildEvent != null && __isset.guildEvent) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("GuildEvent: ");
				sb.Append(GuildEvent);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
