/*
 * Bundles the outcome of one match between a player and an opponent into a Thrift struct of
 * sixteen optional fields. They hold ids, win and abandon flags, team, round count, card and
 * planeswalker ids, levels, tier, nested GameStats and an event-finished flag. Every setter raises
 * the matching flag in __isset, and Read assigns through those setters. Write sends only flagged
 * fields under fixed IDs 1 to 16, and ToString prints the same subset. Reference-typed fields must
 * also be non-null to be written or printed, while ints and bools rely on the flag alone.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The statistics of an event match.
	/// </summary>
	[System.Serializable]
	public class ServiceSendEncounterStatistics : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private string _playerId;

		private string _opponentId;

		/// <summary>
		/// Like the other bools here, false is both the default and a value that can be sent, so
		/// only __isset tells them apart.
		/// </summary>
		private bool _isWinner;

		/// <summary>
		/// Carried as a plain 32-bit integer; this class checks no range.
		/// </summary>
		private int _playerTeam;

		/// <summary>
		/// Lists are held by reference and the getter returns that same list, so adding to it
		/// changes what Write sends without touching the flag.
		/// </summary>
		private List<string> _playerCardStaticIds;

		private List<string> _opponentCardStaticIds;

		private int _numRounds;

		private bool _abandoned;

		private string _playerPlaneswalkerStaticId;

		private string _opponentPlaneswalkerStaticId;

		private int _playerPlaneswalkerLevel;

		private int _opponentPlaneswalkerLevel;

		private int _playerTier;

		private GameStats _playerGameStats;

		private GameStats _opponentGameStats;

		private bool _isEventFinished;

		/// <summary>
		/// One flag per field, all false on construction, so a new instance writes an empty struct
		/// holding only the stop marker.
		/// </summary>
		public PRIDEREN.Service.ServiceSendEncounterStatistics.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool playerId;
			public bool opponentId;
			public bool isWinner;
			public bool playerTeam;
			public bool playerCardStaticIds;
			public bool opponentCardStaticIds;
			public bool numRounds;
			public bool abandoned;
			public bool playerPlaneswalkerStaticId;
			public bool opponentPlaneswalkerStaticId;
			public bool playerPlaneswalkerLevel;
			public bool opponentPlaneswalkerLevel;
			public bool playerTier;
			public bool playerGameStats;
			public bool opponentGameStats;
			public bool isEventFinished;
		}

		/// <summary>
		/// Every property follows this pattern: the setter raises its flag before storing, even for
		/// null or default values such as false or 0.
		/// </summary>
		public string PlayerId {
			get {
				return _playerId;
			}
			set {
				__isset.playerId = true;
				_playerId = value;
			}
		}

		public string OpponentId {
			get {
				return _opponentId;
			}
			set {
				__isset.opponentId = true;
				_opponentId = value;
			}
		}

		public bool IsWinner {
			get {
				return _isWinner;
			}
			set {
				__isset.isWinner = true;
				_isWinner = value;
			}
		}

		public int PlayerTeam {
			get {
				return _playerTeam;
			}
			set {
				__isset.playerTeam = true;
				_playerTeam = value;
			}
		}

		public List<string> PlayerCardStaticIds {
			get {
				return _playerCardStaticIds;
			}
			set {
				__isset.playerCardStaticIds = true;
				_playerCardStaticIds = value;
			}
		}

		public List<string> OpponentCardStaticIds {
			get {
				return _opponentCardStaticIds;
			}
			set {
				__isset.opponentCardStaticIds = true;
				_opponentCardStaticIds = value;
			}
		}

		/// <summary>
		/// NumRounds is stored as given; zero and negative values are accepted and sent.
		/// </summary>
		public int NumRounds {
			get {
				return _numRounds;
			}
			set {
				__isset.numRounds = true;
				_numRounds = value;
			}
		}

		public bool Abandoned {
			get {
				return _abandoned;
			}
			set {
				__isset.abandoned = true;
				_abandoned = value;
			}
		}

		public string PlayerPlaneswalkerStaticId {
			get {
				return _playerPlaneswalkerStaticId;
			}
			set {
				__isset.playerPlaneswalkerStaticId = true;
				_playerPlaneswalkerStaticId = value;
			}
		}

		public string OpponentPlaneswalkerStaticId {
			get {
				return _opponentPlaneswalkerStaticId;
			}
			set {
				__isset.opponentPlaneswalkerStaticId = true;
				_opponentPlaneswalkerStaticId = value;
			}
		}

		public int PlayerPlaneswalkerLevel {
			get {
				return _playerPlaneswalkerLevel;
			}
			set {
				__isset.playerPlaneswalkerLevel = true;
				_playerPlaneswalkerLevel = value;
			}
		}

		public int OpponentPlaneswalkerLevel {
			get {
				return _opponentPlaneswalkerLevel;
			}
			set {
				__isset.opponentPlaneswalkerLevel = true;
				_opponentPlaneswalkerLevel = value;
			}
		}

		public int PlayerTier {
			get {
				return _playerTier;
			}
			set {
				__isset.playerTier = true;
				_playerTier = value;
			}
		}

		public GameStats PlayerGameStats {
			get {
				return _playerGameStats;
			}
			set {
				__isset.playerGameStats = true;
				_playerGameStats = value;
			}
		}

		public GameStats OpponentGameStats {
			get {
				return _opponentGameStats;
			}
			set {
				__isset.opponentGameStats = true;
				_opponentGameStats = value;
			}
		}

		public bool IsEventFinished {
			get {
				return _isEventFinished;
			}
			set {
				__isset.isEventFinished = true;
				_isEventFinished = value;
			}
		}

		public ServiceSendEncounterStatistics() {
		}

		/// <summary>
		/// Reads field headers until TType.Stop. Each field is dispatched by its ID, so the order
		/// of fields in the stream does not matter. If an ID appears twice, the later value wins.
		/// </summary>
		public void Read(Thrift.Protocol.TProtocol iprot) {
			iprot.ReadStructBegin();
			while (true) {
				Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				if (Thrift.Protocol.TType.Stop == field.Type) {
					break;
				}
				// Each case also checks the wire type; a known ID with an unexpected type is
				// skipped and leaves that property and its flag untouched.
				switch (field.ID) {
				case 1:
					if (field.Type == Thrift.Protocol.TType.String) {
						PlayerId = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.String) {
						OpponentId = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == Thrift.Protocol.TType.Bool) {
						IsWinner = iprot.ReadBool();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 4:
					if (field.Type == Thrift.Protocol.TType.I32) {
						PlayerTeam = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 5:
					if (field.Type == Thrift.Protocol.TType.List) {
						// A fresh list is made before reading, so an earlier list is not appended
						// to. A list header with Count 0 still yields an empty, flagged list.
						PlayerCardStaticIds = new List<string>();
						// The header gives the element count, and exactly that many strings are
						// read, which keeps the stream aligned for the next field.
						Thrift.Protocol.TList _list114 = iprot.ReadListBegin();
						for (int _i114 = 0; _i114 < _list114.Count; ++_i114) {
							string _elem114;
							_elem114 = iprot.ReadString();
							PlayerCardStaticIds.Add(_elem114);
						}
						// ReadListEnd pairs with ReadListBegin, as protocols that frame lists
						// require.
						iprot.ReadListEnd();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 6:
					if (field.Type == Thrift.Protocol.TType.List) {
						// Works like field 5 for the opponent's card ids, with its own list and
						// flag.
						OpponentCardStaticIds = new List<string>();
						Thrift.Protocol.TList _list116 = iprot.ReadListBegin();
						for (int _i116 = 0; _i116 < _list116.Count; ++_i116) {
							string _elem116;
							_elem116 = iprot.ReadString();
							OpponentCardStaticIds.Add(_elem116);
						}
						iprot.ReadListEnd();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 7:
					if (field.Type == Thrift.Protocol.TType.I32) {
						NumRounds = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 8:
					if (field.Type == Thrift.Protocol.TType.Bool) {
						Abandoned = iprot.ReadBool();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 9:
					if (field.Type == Thrift.Protocol.TType.String) {
						PlayerPlaneswalkerStaticId = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 10:
					if (field.Type == Thrift.Protocol.TType.String) {
						OpponentPlaneswalkerStaticId = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 11:
					if (field.Type == Thrift.Protocol.TType.I32) {
						PlayerPlaneswalkerLevel = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 12:
					if (field.Type == Thrift.Protocol.TType.I32) {
						OpponentPlaneswalkerLevel = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 13:
					if (field.Type == Thrift.Protocol.TType.I32) {
						PlayerTier = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 14:
					if (field.Type == Thrift.Protocol.TType.Struct) {
						// The nested GameStats parses its own fields, up to its own stop marker,
						// before control returns here.
						PlayerGameStats = new GameStats();
						PlayerGameStats.Read(iprot);
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 15:
					if (field.Type == Thrift.Protocol.TType.Struct) {
						OpponentGameStats = new GameStats();
						OpponentGameStats.Read(iprot);
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 16:
					if (field.Type == Thrift.Protocol.TType.Bool) {
						IsEventFinished = iprot.ReadBool();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				// Unknown IDs are skipped by their type, so newer peers can add fields without
				// breaking this reader.
				default:
					Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					break;
				}
				// ReadFieldEnd runs after every field, skipped or not, keeping begin and end calls
				// paired.
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		/// <summary>
		/// Fields are written in ID order 1 to 16. Each block sets the shared TField's name, type
		/// and ID before emitting its header, so one TField object serves every field.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceSendEncounterStatistics");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// With forceIsSet the string is written whether or not it was flagged.
			if (PlayerId != null && __isset.playerId || forceIsSet) {
				field.Name = "playerId";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(PlayerId);
				oprot.WriteFieldEnd();
			}
			// No field is required: any subset of flagged fields, including none, produces a
			// struct that Read accepts.
			if (OpponentId != null && __isset.opponentId || forceIsSet) {
				field.Name = "opponentId";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(OpponentId);
				oprot.WriteFieldEnd();
			}
			// Bools and ints have no null case, so only the flag decides. An IsWinner left at
			// false and never assigned is omitted, while one assigned false is sent.
			if (__isset.isWinner || forceIsSet) {
				field.Name = "isWinner";
				field.Type = Thrift.Protocol.TType.Bool;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(IsWinner);
				oprot.WriteFieldEnd();
			}
			if (__isset.playerTeam || forceIsSet) {
				field.Name = "playerTeam";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(PlayerTeam);
				oprot.WriteFieldEnd();
			}
			if (PlayerCardStaticIds != null && __isset.playerCardStaticIds || forceIsSet) {
				field.Name = "playerCardStaticIds";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 5;
				oprot.WriteFieldBegin(field);
				// The list header carries element type String and the current Count; for a list of
				// 3 ids the header says 3, and three WriteString calls follow.
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, PlayerCardStaticIds.Count));
				// Elements are written in list order, and Read restores that order by adding them
				// back one by one.
				foreach (string _iter114 in PlayerCardStaticIds) {
					oprot.WriteString(_iter114);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			// Written like field 5 but under ID 6, with its own null and flag check.
			if (OpponentCardStaticIds != null && __isset.opponentCardStaticIds || forceIsSet) {
				field.Name = "opponentCardStaticIds";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 6;
				oprot.WriteFieldBegin(field);
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, OpponentCardStaticIds.Count));
				foreach (string _iter116 in OpponentCardStaticIds) {
					oprot.WriteString(_iter116);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			if (__isset.numRounds || forceIsSet) {
				field.Name = "numRounds";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 7;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(NumRounds);
				oprot.WriteFieldEnd();
			}
			// Abandoned and IsWinner are independent flags, and nothing here checks that they
			// agree.
			if (__isset.abandoned || forceIsSet) {
				field.Name = "abandoned";
				field.Type = Thrift.Protocol.TType.Bool;
				field.ID = 8;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(Abandoned);
				oprot.WriteFieldEnd();
			}
			if (PlayerPlaneswalkerStaticId != null && __isset.playerPlaneswalkerStaticId || forceIsSet) {
				field.Name = "playerPlaneswalkerStaticId";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 9;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(PlayerPlaneswalkerStaticId);
				oprot.WriteFieldEnd();
			}
			if (OpponentPlaneswalkerStaticId != null && __isset.opponentPlaneswalkerStaticId || forceIsSet) {
				field.Name = "opponentPlaneswalkerStaticId";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 10;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(OpponentPlaneswalkerStaticId);
				oprot.WriteFieldEnd();
			}
			if (__isset.playerPlaneswalkerLevel || forceIsSet) {
				field.Name = "playerPlaneswalkerLevel";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 11;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(PlayerPlaneswalkerLevel);
				oprot.WriteFieldEnd();
			}
			if (__isset.opponentPlaneswalkerLevel || forceIsSet) {
				field.Name = "opponentPlaneswalkerLevel";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 12;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(OpponentPlaneswalkerLevel);
				oprot.WriteFieldEnd();
			}
			if (__isset.playerTier || forceIsSet) {
				field.Name = "playerTier";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 13;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(PlayerTier);
				oprot.WriteFieldEnd();
			}
			// The nested struct writes its own fields and stop marker between this field's begin
			// and end calls.
			if (PlayerGameStats != null && __isset.playerGameStats || forceIsSet) {
				field.Name = "playerGameStats";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 14;
				oprot.WriteFieldBegin(field);
				PlayerGameStats.Write(oprot);
				oprot.WriteFieldEnd();
			}
			// Opponent stats go under ID 15, checked for null and flag like PlayerGameStats.
			if (OpponentGameStats != null && __isset.opponentGameStats || forceIsSet) {
				field.Name = "opponentGameStats";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 15;
				oprot.WriteFieldBegin(field);
				OpponentGameStats.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (__isset.isEventFinished || forceIsSet) {
				field.Name = "isEventFinished";
				field.Type = Thrift.Protocol.TType.Bool;
				field.ID = 16;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(IsEventFinished);
				oprot.WriteFieldEnd();
			}
			// The stop marker closes the field sequence that Read's loop waits for.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Builds the text from flagged fields only, in ID order, and firstPass keeps a comma from
		/// preceding the first entry. With only PlayerId "p1" and IsWinner false set, the result is
		/// "ServiceSendEncounterStatistics(PlayerId: p1, IsWinner: False)".
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceSendEncounterStatistics(");
			bool firstPass = true;
			if (PlayerId != null && __isset.playerId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("PlayerId: ");
				sb.Append(PlayerId);
			}
			if (OpponentId != null && __isset.opponentId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("OpponentId: ");
				sb.Append(OpponentId);
			}
			// Bools go through StringBuilder's bool overload and print as True or False.
			if (__isset.isWinner) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("IsWinner: ");
				sb.Append(IsWinner);
			}
			if (__isset.playerTeam) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("PlayerTeam: ");
				sb.Append(PlayerTeam);
			}
			// A list counts as present when it is non-null and flagged, even if it is empty.
			if (PlayerCardStaticIds != null && __isset.playerCardStaticIds) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("PlayerCardStaticIds: ");
				// StringBuilder.Append on a List calls the list's ToString, which gives its type
				// name rather than its elements.
				sb.Append(PlayerCardStaticIds);
			}
			if (OpponentCardStaticIds != null && __isset.opponentCardStaticIds) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("OpponentCardStaticIds: ");
				sb.Append(OpponentCardStaticIds);
			}
			if (__isset.numRounds) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("NumRounds: ");
				sb.Append(NumRounds);
			}
			if (__isset.abandoned) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Abandoned: ");
				sb.Append(Abandoned);
			}
			if (PlayerPlaneswalkerStaticId != null && __isset.playerPlaneswalkerStaticId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("PlayerPlaneswalkerStaticId: ");
				sb.Append(PlayerPlaneswalkerStaticId);
			}
			if (OpponentPlaneswalkerStaticId != null && __isset.opponentPlaneswalkerStaticId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("OpponentPlaneswalkerStaticId: ");
				sb.Append(OpponentPlaneswalkerStaticId);
			}
			if (__isset.playerPlaneswalkerLevel) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("PlayerPlaneswalkerLevel: ");
				sb.Append(PlayerPlaneswalkerLevel);
			}
			if (__isset.opponentPlaneswalkerLevel) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("OpponentPlaneswalkerLevel: ");
				sb.Append(OpponentPlaneswalkerLevel);
			}
			if (__isset.playerTier) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("PlayerTier: ");
				sb.Append(PlayerTier);
			}
			if (PlayerGameStats != null && __isset.playerGameStats) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("PlayerGameStats: ");
				// Nested stats contribute whatever text GameStats' ToString returns.
				sb.Append(PlayerGameStats);
			}
			if (OpponentGameStats != null && __isset.opponentGameStats) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("OpponentGameStats: ");
				sb.Append(OpponentGameStats);
			}
			// An IsEventFinished that was never assigned is absent from the text, which differs
			// from one printed as False.
			if (__isset.isEventFinished) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("IsEventFinished: ");
				sb.Append(IsEventFinished);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
