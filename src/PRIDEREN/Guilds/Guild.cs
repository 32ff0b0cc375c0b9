/*
 * Describes a guild with nine Thrift fields numbered 1 to 9: id, name, privacy flag, icon id,
 * member list, score, rank, a creation string and a leader-changed flag. Setters record presence
 * in __isset, Read fills the properties through those setters, Write emits set fields in ID order,
 * and ToString lists the same fields. The reply and leaderboard structs here embed Guild and call
 * its Read and Write, so its field IDs and wire types must stay in step with the peer that reads
 * them. Members are GuildMember structs, read and written by GuildMember's own methods.
 */
using System.Collections.Generic;

namespace PRIDEREN.Guilds {
	/// <summary>
	/// A guild and its members.
	/// </summary>
	[System.Serializable]
	public class Guild : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private int _id;

		private string _name;

		private bool _isPrivate;

		private string _iconId;

		private List<PRIDEREN.Guilds.GuildMember> _members;

		private int _score;

		private int _rank;

		private string _createdAt;

		private bool _hasLeaderChanged;

		/// <summary>
		/// Presence flags. A value field such as Score counts as sent only through its flag,
		/// because 0 and false are ordinary values. Setting a reference field to null still turns
		/// its flag on.
		/// </summary>
		public PRIDEREN.Guilds.Guild.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool id;
			public bool name;
			public bool isPrivate;
			public bool iconId;
			public bool members;
			public bool score;
			public bool rank;
			public bool createdAt;
			public bool hasLeaderChanged;
		}

		public int Id {
			get {
				return _id;
			}
			set {
				__isset.id = true;
				_id = value;
			}
		}

		public string Name {
			get {
				return _name;
			}
			set {
				__isset.name = true;
				_name = value;
			}
		}

		public bool IsPrivate {
			get {
				return _isPrivate;
			}
			set {
				__isset.isPrivate = true;
				_isPrivate = value;
			}
		}

		public string IconId {
			get {
				return _iconId;
			}
			set {
				__isset.iconId = true;
				_iconId = value;
			}
		}

		/// <summary>
		/// The setter stores the caller's list reference, so later changes to that list show up in
		/// Write and ToString.
		/// </summary>
		public List<PRIDEREN.Guilds.GuildMember> Members {
			get {
				return _members;
			}
			set {
				__isset.members = true;
				_members = value;
			}
		}

		public int Score {
			get {
				return _score;
			}
			set {
				__isset.score = true;
				_score = value;
			}
		}

		public int Rank {
			get {
				return _rank;
			}
			set {
				__isset.rank = true;
				_rank = value;
			}
		}

		public string CreatedAt {
			get {
				return _createdAt;
			}
			set {
				__isset.createdAt = true;
				_createdAt = value;
			}
		}

		public bool HasLeaderChanged {
			get {
				return _hasLeaderChanged;
			}
			set {
				__isset.hasLeaderChanged = true;
				_hasLeaderChanged = value;
			}
		}

		/// <summary>
		/// Every flag starts false, so a new Guild writes as an empty struct holding only the stop
		/// field.
		/// </summary>
		public Guild() {
		}

		/// <summary>
		/// Loops field by field until the stop marker. Each case checks the wire type before
		/// reading, so a field sent with another type, or an ID above 9, is skipped without
		/// touching any property. Nothing is cleared first, so calling Read on a used instance
		/// keeps the fields the stream omits.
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
						Id = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.String) {
						Name = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == Thrift.Protocol.TType.Bool) {
						IsPrivate = iprot.ReadBool();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 4:
					if (field.Type == Thrift.Protocol.TType.String) {
						IconId = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 5:
					// Each field 5 builds a new list and reads as many GuildMember structs as the
					// header count. For example, a header of 3 reads three members in sequence. A
					// second field 5 replaces the first list.
					if (field.Type == Thrift.Protocol.TType.List) {
						Members = new List<PRIDEREN.Guilds.GuildMember>();
						Thrift.Protocol.TList _list239 = iprot.ReadListBegin();
						for (int _i239 = 0; _i239 < _list239.Count; ++_i239) {
							PRIDEREN.Guilds.GuildMember _elem239;
							_elem239 = new PRIDEREN.Guilds.GuildMember();
							_elem239.Read(iprot);
							Members.Add(_elem239);
						}
						iprot.ReadListEnd();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 6:
					if (field.Type == Thrift.Protocol.TType.I32) {
						Score = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 7:
					if (field.Type == Thrift.Protocol.TType.I32) {
						Rank = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 8:
					if (field.Type == Thrift.Protocol.TType.String) {
						CreatedAt = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 9:
					if (field.Type == Thrift.Protocol.TType.Bool) {
						HasLeaderChanged = iprot.ReadBool();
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
		/// Writes set fields in ascending ID order and reuses one TField object, overwriting its
		/// name, type and ID before each WriteFieldBegin.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("Guild");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// Value fields need only their flag: an Id set to 0 is written as 0, while an unset Id
			// is left out.
			if (__isset.id || forceIsSet) {
				field.Name = "id";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Id);
				oprot.WriteFieldEnd();
			}
			if (Name != null && __isset.name || forceIsSet) {
				field.Name = "name";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Name);
				oprot.WriteFieldEnd();
			}
			if (__isset.isPrivate || forceIsSet) {
				field.Name = "isPrivate";
				field.Type = Thrift.Protocol.TType.Bool;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(IsPrivate);
				oprot.WriteFieldEnd();
			}
			if (IconId != null && __isset.iconId || forceIsSet) {
				field.Name = "iconId";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(IconId);
				oprot.WriteFieldEnd();
			}
			// The list header records struct elements and Members.Count, then each member writes
			// itself. A set but empty list goes out with count 0. forceIsSet needs Members to be
			// non-null, since Count is read.
			if (Members != null && __isset.members || forceIsSet) {
				field.Name = "members";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 5;
				oprot.WriteFieldBegin(field);
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Members.Count));
				foreach (PRIDEREN.Guilds.GuildMember _iter239 in Members) {
					_iter239.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			if (__isset.score || forceIsSet) {
				field.Name = "score";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 6;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Score);
				oprot.WriteFieldEnd();
			}
			if (__isset.rank || forceIsSet) {
				field.Name = "rank";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 7;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Rank);
				oprot.WriteFieldEnd();
			}
			// CreatedAt is sent as a plain string, and this code does not parse or check its
			// contents.
			if (CreatedAt != null && __isset.createdAt || forceIsSet) {
				field.Name = "createdAt";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 8;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(CreatedAt);
				oprot.WriteFieldEnd();
			}
			if (__isset.hasLeaderChanged || forceIsSet) {
				field.Name = "hasLeaderChanged";
				field.Type = Thrift.Protocol.TType.Bool;
				field.ID = 9;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(HasLeaderChanged);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// With only Id 7, Name A and Score 0 set, this builds Guild(Id: 7, Name: A, Score: 0).
		/// firstPass puts a comma before every entry except the first, bools print as True or
		/// False, and forceIsSet plays no part here.
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("Guild(");
			bool firstPass = true;
			if (__isset.id) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Id: ");
				sb.Append(Id);
			}
			if (Name != null && __isset.name) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Name: ");
				sb.Append(Name);
			}
			if (__isset.isPrivate) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("IsPrivate: ");
				sb.Append(IsPrivate);
			}
			if (IconId != null && __isset.iconId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("IconId: ");
				sb.Append(IconId);
			}
			if (Members != null && __isset.members) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Members: ");
				sb.Append(Members);
			}
			if (__isset.score) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Score: ");
				sb.Append(Score);
			}
			if (__isset.rank) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Rank: ");
				sb.Append(Rank);
			}
			if (CreatedAt != null && __isset.createdAt) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("CreatedAt: ");
				sb.Append(CreatedAt);
			}
			if (__isset.hasLeaderChanged) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("HasLeaderChanged: ");
				sb.Append(HasLeaderChanged);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
