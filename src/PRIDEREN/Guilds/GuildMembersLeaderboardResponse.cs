/*
 * Carries a GuildEventInfo together with a list of GuildMemberLeaderboard entries and serialises
 * both with Thrift. Read builds the list element by element and hands each entry to
 * GuildMemberLeaderboard.Read. Write mirrors this: it writes a list header, then calls each
 * entry's Write. As in the other messages, the __isset flags set by the property setters decide
 * which fields Write and ToString include.
 */
using System.Collections.Generic;

namespace PRIDEREN.Guilds {
	[System.Serializable]
	public class GuildMembersLeaderboardResponse : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private PRIDEREN.Guilds.GuildEventInfo _info;

		private List<PRIDEREN.Guilds.GuildMemberLeaderboard> _members;

		public PRIDEREN.Guilds.GuildMembersLeaderboardResponse.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool info;

			public bool members;
		}

		public PRIDEREN.Guilds.GuildEventInfo Info {
			get {
				return _info;
			}
			set {
				__isset.info = true;
				_info = value;
			}
		}

		public List<PRIDEREN.Guilds.GuildMemberLeaderboard> Members {
			get {
				return _members;
			}
			set {
				__isset.members = true;
				_members = value;
			}
		}

		public GuildMembersLeaderboardResponse() {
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
					if (field.Type == Thrift.Protocol.TType.Struct) {
						Info = new PRIDEREN.Guilds.GuildEventInfo();
						Info.Read(iprot);
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.List) {
						// Each read of this field allocates a new list and discards any previous
						// one. The header's Count decides how many entries are read, so a count of
						// 0 leaves an empty list that is still flagged.
						Members = new List<PRIDEREN.Guilds.GuildMemberLeaderboard>();
						Thrift.Protocol.TList _list = iprot.ReadListBegin();
						for (int _i = 0; _i < _list.Count; ++_i) {
							PRIDEREN.Guilds.GuildMemberLeaderboard _elem;
							_elem = new PRIDEREN.Guilds.GuildMemberLeaderboard();
							// Each entry consumes its own fields up to its Stop marker, which
							// leaves the stream positioned at the next element.
							_elem.Read(iprot);
							Members.Add(_elem);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("GuildMembersLeaderboardResponse");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (Info != null && __isset.info || forceIsSet) {
				field.Name = "info";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				Info.Write(oprot);
				oprot.WriteFieldEnd();
			}
			// Unless forceIsSet holds, this needs both a non-null list and its flag. An empty list
			// is written as a header with count 0 and no elements.
			if (Members != null && __isset.members || forceIsSet) {
				field.Name = "members";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				{
					// Elements are declared as TType.Struct and written in list order, so reading
					// them back restores the same order.
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Members.Count));
					foreach (PRIDEREN.Guilds.GuildMemberLeaderboard _iter8 in Members) {
						_iter8.Write(oprot);
					}
					oprot.WriteListEnd();
				}
			oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("GuildMembersLeaderboardResponse(");
			bool firstPass = true;
			if (Info != null && __isset.info) {
				if (!firstPass) {
					sb.Append(", ");
				}

				firstPass = false;
				sb.Append("Info: ");
				sb.Append((Info == null) ? "<null>" : Info.ToString());
			}
			if (Members != null && __isset.members) {
				if (!firstPass) {
					sb.Append(", ");
				}

				firstPass = false;
				sb.Append("Members: ");
				sb.Append(Members);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
