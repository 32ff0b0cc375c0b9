/*
 * Describes a server event with seventeen optional fields, including 64-bit date values and a list
 * of SegmentData, and converts it to and from a Thrift struct. Every setter raises the matching
 * __isset flag. Read assigns through those setters, Write sends only flagged fields unless
 * forceIsSet is given, and ToString prints the same flagged fields. The segment list is read and
 * written by letting each SegmentData element handle its own fields, so this class only frames the
 * list. Field IDs 1 to 17 and their wire types must stay identical between Read and Write.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// An event running on the server.
	/// </summary>
	[System.Serializable]
	public class ServerEvent : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private int _id;

		private string _staticId;

		/// <summary>
		/// The start, end and opt-in dates, like the two extra dates, are plain long values.
		/// Nothing here converts them or fixes a unit, so writer and reader must agree on one.
		/// </summary>
		private long _startDate;

		private long _endDate;

		private long _optInDate;

		private int _nbUsers;

		private int _guildScoreReached;

		private int _guildScoreEnd;

		private bool _showInActivityHUB;

		private int _activityHUBPriority;

		private bool _payToJoin;

		private int _cost;

		private string _currency;

		private long _extraDate1;

		private long _extraDate2;

		private int _updateInterval;

		/// <summary>
		/// Null until it is assigned or read. Read replaces it with a new list instead of adding to
		/// an existing one.
		/// </summary>
		private List<PRIDEREN.Data.SegmentData> _visibleSegments;

		/// <summary>
		/// Presence flags for all seventeen fields. Assigning through a property raises a flag even
		/// for 0, false or null. For the string and list fields, a null value is still left out of
		/// Write and ToString.
		/// </summary>
		public PRIDEREN.Service.ServerEvent.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool id;
			public bool staticId;
			public bool startDate;
			public bool endDate;
			public bool optInDate;
			public bool nbUsers;
			public bool guildScoreReached;
			public bool guildScoreEnd;
			public bool showInActivityHUB;
			public bool activityHUBPriority;
			public bool payToJoin;
			public bool cost;
			public bool currency;
			public bool extraDate1;
			public bool extraDate2;
			public bool updateInterval;
			public bool visibleSegments;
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

		public string StaticId {
			get {
				return _staticId;
			}
			set {
				__isset.staticId = true;
				_staticId = value;
			}
		}

		public long StartDate {
			get {
				return _startDate;
			}
			set {
				__isset.startDate = true;
				_startDate = value;
			}
		}

		public long EndDate {
			get {
				return _endDate;
			}
			set {
				__isset.endDate = true;
				_endDate = value;
			}
		}

		public long OptInDate {
			get {
				return _optInDate;
			}
			set {
				__isset.optInDate = true;
				_optInDate = value;
			}
		}

		public int NbUsers {
			get {
				return _nbUsers;
			}
			set {
				__isset.nbUsers = true;
				_nbUsers = value;
			}
		}

		public int GuildScoreReached {
			get {
				return _guildScoreReached;
			}
			set {
				__isset.guildScoreReached = true;
				_guildScoreReached = value;
			}
		}

		public int GuildScoreEnd {
			get {
				return _guildScoreEnd;
			}
			set {
				__isset.guildScoreEnd = true;
				_guildScoreEnd = value;
			}
		}

		public bool ShowInActivityHUB {
			get {
				return _showInActivityHUB;
			}
			set {
				__isset.showInActivityHUB = true;
				_showInActivityHUB = value;
			}
		}

		public int ActivityHUBPriority {
			get {
				return _activityHUBPriority;
			}
			set {
				__isset.activityHUBPriority = true;
				_activityHUBPriority = value;
			}
		}

		public bool PayToJoin {
			get {
				return _payToJoin;
			}
			set {
				__isset.payToJoin = true;
				_payToJoin = value;
			}
		}

		public int Cost {
			get {
				return _cost;
			}
			set {
				__isset.cost = true;
				_cost = value;
			}
		}

		public string Currency {
			get {
				return _currency;
			}
			set {
				__isset.currency = true;
				_currency = value;
			}
		}

		public long ExtraDate1 {
			get {
				return _extraDate1;
			}
			set {
				__isset.extraDate1 = true;
				_extraDate1 = value;
			}
		}

		public long ExtraDate2 {
			get {
				return _extraDate2;
			}
			set {
				__isset.extraDate2 = true;
				_extraDate2 = value;
			}
		}

		public int UpdateInterval {
			get {
				return _updateInterval;
			}
			set {
				__isset.updateInterval = true;
				_updateInterval = value;
			}
		}

		/// <summary>
		/// Returns the stored list, not a copy. Items added to it after assignment are therefore
		/// included by the next Write, and the flag stays as it was.
		/// </summary>
		public List<PRIDEREN.Data.SegmentData> VisibleSegments {
			get {
				return _visibleSegments;
			}
			set {
				__isset.visibleSegments = true;
				_visibleSegments = value;
			}
		}

		/// <summary>
		/// Leaves every field at its default and every flag false, so nothing is written until
		/// properties are assigned or Read fills them.
		/// </summary>
		public ServerEvent() {
		}

		/// <summary>
		/// Reads fields in whatever order they arrive until Stop. Each case checks the wire type
		/// first and skips the value on a mismatch; for example, StartDate sent as I32 is skipped,
		/// and StartDate stays 0 and unflagged. Skipping consumes the value's bytes, so the next
		/// ReadFieldBegin starts at the following field header.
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
						StaticId = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == Thrift.Protocol.TType.I64) {
						StartDate = iprot.ReadI64();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 4:
					if (field.Type == Thrift.Protocol.TType.I64) {
						EndDate = iprot.ReadI64();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 5:
					if (field.Type == Thrift.Protocol.TType.I64) {
						OptInDate = iprot.ReadI64();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 6:
					if (field.Type == Thrift.Protocol.TType.I32) {
						NbUsers = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 7:
					if (field.Type == Thrift.Protocol.TType.I32) {
						GuildScoreReached = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 8:
					if (field.Type == Thrift.Protocol.TType.I32) {
						GuildScoreEnd = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 9:
					if (field.Type == Thrift.Protocol.TType.Bool) {
						ShowInActivityHUB = iprot.ReadBool();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 10:
					if (field.Type == Thrift.Protocol.TType.I32) {
						ActivityHUBPriority = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 11:
					if (field.Type == Thrift.Protocol.TType.Bool) {
						PayToJoin = iprot.ReadBool();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 12:
					if (field.Type == Thrift.Protocol.TType.I32) {
						Cost = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 13:
					if (field.Type == Thrift.Protocol.TType.String) {
						Currency = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 14:
					if (field.Type == Thrift.Protocol.TType.I64) {
						ExtraDate1 = iprot.ReadI64();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 15:
					if (field.Type == Thrift.Protocol.TType.I64) {
						ExtraDate2 = iprot.ReadI64();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 16:
					if (field.Type == Thrift.Protocol.TType.I32) {
						UpdateInterval = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 17:
					if (field.Type == Thrift.Protocol.TType.List) {
						// A fresh list is assigned before reading. A list field that appears twice
						// therefore keeps only the second list's items. An empty list with Count 0
						// still leaves VisibleSegments non-null and flagged.
						VisibleSegments = new List<PRIDEREN.Data.SegmentData>();
						// The list header supplies the element count. The loop reads exactly that
						// many elements, each new SegmentData parsing itself from the current
						// stream position, and ReadListEnd then closes the list.
						Thrift.Protocol.TList _list149 = iprot.ReadListBegin();
						for (int _i149 = 0; _i149 < _list149.Count; ++_i149) {
							PRIDEREN.Data.SegmentData _elem149;
							_elem149 = new PRIDEREN.Data.SegmentData();
							_elem149.Read(iprot);
							VisibleSegments.Add(_elem149);
						}
						iprot.ReadListEnd();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				// Unknown IDs are skipped whole, so a sender with fields beyond 17 stays readable
				// and those values are dropped.
				default:
					Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					break;
				}
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		/// <summary>
		/// Emits the flagged fields in ID order 1 to 17, followed by Stop. One TField is reused,
		/// with each block resetting Name, Type and ID before WriteFieldBegin. With forceIsSet true
		/// every field is written whether or not it was set, and value fields go out as 0 or false.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServerEvent");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.id || forceIsSet) {
				field.Name = "id";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Id);
				oprot.WriteFieldEnd();
			}
			// String and list fields need a non-null value as well as their flag. Because && binds
			// tighter than ||, forceIsSet overrides both checks, here and for Currency and
			// VisibleSegments.
			if (StaticId != null && __isset.staticId || forceIsSet) {
				field.Name = "staticId";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(StaticId);
				oprot.WriteFieldEnd();
			}
			if (__isset.startDate || forceIsSet) {
				field.Name = "startDate";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(StartDate);
				oprot.WriteFieldEnd();
			}
			if (__isset.endDate || forceIsSet) {
				field.Name = "endDate";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(EndDate);
				oprot.WriteFieldEnd();
			}
			if (__isset.optInDate || forceIsSet) {
				field.Name = "optInDate";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 5;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(OptInDate);
				oprot.WriteFieldEnd();
			}
			if (__isset.nbUsers || forceIsSet) {
				field.Name = "nbUsers";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 6;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(NbUsers);
				oprot.WriteFieldEnd();
			}
			if (__isset.guildScoreReached || forceIsSet) {
				field.Name = "guildScoreReached";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 7;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(GuildScoreReached);
				oprot.WriteFieldEnd();
			}
			if (__isset.guildScoreEnd || forceIsSet) {
				field.Name = "guildScoreEnd";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 8;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(GuildScoreEnd);
				oprot.WriteFieldEnd();
			}
			if (__isset.showInActivityHUB || forceIsSet) {
				field.Name = "showInActivityHUB";
				field.Type = Thrift.Protocol.TType.Bool;
				field.ID = 9;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(ShowInActivityHUB);
				oprot.WriteFieldEnd();
			}
			if (__isset.activityHUBPriority || forceIsSet) {
				field.Name = "activityHUBPriority";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 10;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(ActivityHUBPriority);
				oprot.WriteFieldEnd();
			}
			if (__isset.payToJoin || forceIsSet) {
				field.Name = "payToJoin";
				field.Type = Thrift.Protocol.TType.Bool;
				field.ID = 11;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(PayToJoin);
				oprot.WriteFieldEnd();
			}
			if (__isset.cost || forceIsSet) {
				field.Name = "cost";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 12;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Cost);
				oprot.WriteFieldEnd();
			}
			if (Currency != null && __isset.currency || forceIsSet) {
				field.Name = "currency";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 13;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Currency);
				oprot.WriteFieldEnd();
			}
			if (__isset.extraDate1 || forceIsSet) {
				field.Name = "extraDate1";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 14;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(ExtraDate1);
				oprot.WriteFieldEnd();
			}
			if (__isset.extraDate2 || forceIsSet) {
				field.Name = "extraDate2";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 15;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(ExtraDate2);
				oprot.WriteFieldEnd();
			}
			if (__isset.updateInterval || forceIsSet) {
				field.Name = "updateInterval";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 16;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(UpdateInterval);
				oprot.WriteFieldEnd();
			}
			// The list is written only when it is both assigned and non-null, unless forceIsSet is
			// true. An empty but non-null list is still written, as a header with count 0.
			if (VisibleSegments != null && __isset.visibleSegments || forceIsSet) {
				field.Name = "visibleSegments";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 17;
				oprot.WriteFieldBegin(field);
				// The header records the element type as Struct and the count from
				// VisibleSegments.Count. For example, three segments produce a Struct header with
				// count 3 followed by three nested structs, which is what the loop in Read
				// expects.
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, VisibleSegments.Count));
				// Each segment serialises its own fields, so their layout is decided by
				// SegmentData and not here.
				foreach (PRIDEREN.Data.SegmentData _iter149 in VisibleSegments) {
					_iter149.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			// The Stop marker ends the receiving side's field loop. Without it, a reader would
			// take the next bytes as another field header.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Prints the flagged fields in ID order, joined by ", ", with firstPass suppressing the
		/// leading comma. A null StaticId, Currency or VisibleSegments is omitted even when
		/// flagged. For example, Id = 3 and PayToJoin = true give "ServerEvent(Id: 3, PayToJoin:
		/// True)".
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServerEvent(");
			bool firstPass = true;
			if (__isset.id) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Id: ");
				sb.Append(Id);
			}
			if (StaticId != null && __isset.staticId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("StaticId: ");
				sb.Append(StaticId);
			}
			if (__isset.startDate) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("StartDate: ");
				sb.Append(StartDate);
			}
			if (__isset.endDate) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("EndDate: ");
				sb.Append(EndDate);
			}
			if (__isset.optInDate) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("OptInDate: ");
				sb.Append(OptInDate);
			}
			if (__isset.nbUsers) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("NbUsers: ");
				sb.Append(NbUsers);
			}
			if (__isset.guildScoreReached) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("GuildScoreReached: ");
				sb.Append(GuildScoreReached);
			}
			if (__isset.guildScoreEnd) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("GuildScoreEnd: ");
				sb.Append(GuildScoreEnd);
			}
			if (__isset.showInActivityHUB) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("ShowInActivityHUB: ");
				sb.Append(ShowInActivityHUB);
			}
			if (__isset.activityHUBPriority) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("ActivityHUBPriority: ");
				sb.Append(ActivityHUBPriority);
			}
			if (__isset.payToJoin) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("PayToJoin: ");
				sb.Append(PayToJoin);
			}
			if (__isset.cost) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Cost: ");
				sb.Append(Cost);
			}
			if (Currency != null && __isset.currency) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Currency: ");
				sb.Append(Currency);
			}
			if (__isset.extraDate1) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("ExtraDate1: ");
				sb.Append(ExtraDate1);
			}
			if (__isset.extraDate2) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("ExtraDate2: ");
				sb.Append(ExtraDate2);
			}
			if (__isset.updateInterval) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("UpdateInterval: ");
				sb.Append(UpdateInterval);
			}
			// As in Write, the list needs both a non-null value and its flag to appear.
			if (VisibleSegments != null && __isset.visibleSegments) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("VisibleSegments: ");
				sb.Append(VisibleSegments);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
