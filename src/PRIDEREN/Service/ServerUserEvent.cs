/*
 * Carries one player's event record across a Thrift protocol: event ID, reward claim, wins,
 * losses, streak, score, completed objective IDs, rank, room state, reward index and room size.
 * Property setters raise the matching __isset flag, Read assigns through those setters, and Write
 * and ToString check the flags, so only fields that were assigned or received are output. The
 * completed objectives travel as a Thrift list of strings under ID 7, and every other field is a
 * scalar. Field IDs 1 to 11 must match between Read, Write and the peer for a value to survive a
 * round trip.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// A player's standing in an event (first form), with the objectives it completed and its room.
	/// </summary>
	[System.Serializable]
	public class ServerUserEvent : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private int _eventId;

		private bool _isRewardClaimed;

		private int _wins;

		private int _loss;

		private int _winStreak;

		private int _score;

		/// <summary>
		/// Read always replaces this with a new list instead of appending to an existing one.
		/// </summary>
		private List<string> _completedObjectivesId;

		private int _rank;

		private bool _isRoomExpired;

		private int _eventRewardIndex;

		private int _numberOfPlayerInRoom;

		/// <summary>
		/// Presence flags, one per field, all false on a new instance. Assigning false or 0 through
		/// a setter still sets the flag, so Write then sends that value explicitly; nothing in this
		/// class clears a flag.
		/// </summary>
		public PRIDEREN.Service.ServerUserEvent.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool eventId;
			public bool isRewardClaimed;
			public bool wins;
			public bool loss;
			public bool winStreak;
			public bool score;
			public bool completedObjectivesId;
			public bool rank;
			public bool isRoomExpired;
			public bool eventRewardIndex;
			public bool numberOfPlayerInRoom;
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

		public bool IsRewardClaimed {
			get {
				return _isRewardClaimed;
			}
			set {
				__isset.isRewardClaimed = true;
				_isRewardClaimed = value;
			}
		}

		public int Wins {
			get {
				return _wins;
			}
			set {
				__isset.wins = true;
				_wins = value;
			}
		}

		public int Loss {
			get {
				return _loss;
			}
			set {
				__isset.loss = true;
				_loss = value;
			}
		}

		public int WinStreak {
			get {
				return _winStreak;
			}
			set {
				__isset.winStreak = true;
				_winStreak = value;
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

		/// <summary>
		/// The getter returns the stored list itself, so adding to it changes what Write sends
		/// without touching the flag; only assigning a list through the setter marks the field as
		/// set.
		/// </summary>
		public List<string> CompletedObjectivesId {
			get {
				return _completedObjectivesId;
			}
			set {
				__isset.completedObjectivesId = true;
				_completedObjectivesId = value;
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

		public bool IsRoomExpired {
			get {
				return _isRoomExpired;
			}
			set {
				__isset.isRoomExpired = true;
				_isRoomExpired = value;
			}
		}

		public int EventRewardIndex {
			get {
				return _eventRewardIndex;
			}
			set {
				__isset.eventRewardIndex = true;
				_eventRewardIndex = value;
			}
		}

		public int NumberOfPlayerInRoom {
			get {
				return _numberOfPlayerInRoom;
			}
			set {
				__isset.numberOfPlayerInRoom = true;
				_numberOfPlayerInRoom = value;
			}
		}

		/// <summary>
		/// Leaves every flag false, so a fresh instance writes only the struct framing and the stop
		/// marker.
		/// </summary>
		public ServerUserEvent() {
		}

		/// <summary>
		/// Reads fields until a Stop field arrives, dispatching on the field ID. A known ID with an
		/// unexpected wire type is skipped like an unknown ID, so the field keeps its old value and
		/// flag. A reused instance keeps values for fields absent from the stream.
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
						EventId = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.Bool) {
						IsRewardClaimed = iprot.ReadBool();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == Thrift.Protocol.TType.I32) {
						Wins = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 4:
					if (field.Type == Thrift.Protocol.TType.I32) {
						Loss = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 5:
					if (field.Type == Thrift.Protocol.TType.I32) {
						WinStreak = iprot.ReadI32();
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
					if (field.Type == Thrift.Protocol.TType.List) {
						// The list is assigned before any element is read, so the flag is set even
						// for a zero-length list, which Write later sends back as an empty list.
						CompletedObjectivesId = new List<string>();
						// The list header gives the element count; the loop reads exactly that
						// many strings before ReadListEnd closes the list.
						Thrift.Protocol.TList _list167 = iprot.ReadListBegin();
						for (int _i167 = 0; _i167 < _list167.Count; ++_i167) {
							string _elem167;
							_elem167 = iprot.ReadString();
							CompletedObjectivesId.Add(_elem167);
						}
						iprot.ReadListEnd();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 8:
					if (field.Type == Thrift.Protocol.TType.I32) {
						Rank = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 9:
					if (field.Type == Thrift.Protocol.TType.Bool) {
						IsRoomExpired = iprot.ReadBool();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 10:
					if (field.Type == Thrift.Protocol.TType.I32) {
						EventRewardIndex = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 11:
					if (field.Type == Thrift.Protocol.TType.I32) {
						NumberOfPlayerInRoom = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				// TProtocolUtil.Skip uses the wire type to consume a whole value, including nested
				// structs or lists, so an unknown field leaves the stream aligned.
				default:
					Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					break;
				}
				// Runs after every field, whether it was read or skipped, so the next
				// ReadFieldBegin starts at a field header.
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		/// <summary>
		/// Writes flagged fields in ascending ID order, reusing one TField whose name, type and ID
		/// are reset each time. For example, with EventId = 12, Wins = 3 and CompletedObjectivesId
		/// = {"a", "b"} assigned, the output holds field 1, field 3, then field 7 with a list
		/// header of type String and count 2 followed by the two strings, and finally the stop
		/// marker.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServerUserEvent");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.eventId || forceIsSet) {
				field.Name = "eventId";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(EventId);
				oprot.WriteFieldEnd();
			}
			if (__isset.isRewardClaimed || forceIsSet) {
				field.Name = "isRewardClaimed";
				field.Type = Thrift.Protocol.TType.Bool;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(IsRewardClaimed);
				oprot.WriteFieldEnd();
			}
			if (__isset.wins || forceIsSet) {
				field.Name = "wins";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Wins);
				oprot.WriteFieldEnd();
			}
			if (__isset.loss || forceIsSet) {
				field.Name = "loss";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Loss);
				oprot.WriteFieldEnd();
			}
			if (__isset.winStreak || forceIsSet) {
				field.Name = "winStreak";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 5;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(WinStreak);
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
			// The header's count is taken from the list at this moment and must equal the number
			// of strings written after it, or the reader's loop falls out of step with the stream.
			if (CompletedObjectivesId != null && __isset.completedObjectivesId || forceIsSet) {
				field.Name = "completedObjectivesId";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 7;
				oprot.WriteFieldBegin(field);
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, CompletedObjectivesId.Count));
				foreach (string _iter167 in CompletedObjectivesId) {
					oprot.WriteString(_iter167);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			if (__isset.rank || forceIsSet) {
				field.Name = "rank";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 8;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Rank);
				oprot.WriteFieldEnd();
			}
			if (__isset.isRoomExpired || forceIsSet) {
				field.Name = "isRoomExpired";
				field.Type = Thrift.Protocol.TType.Bool;
				field.ID = 9;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(IsRoomExpired);
				oprot.WriteFieldEnd();
			}
			if (__isset.eventRewardIndex || forceIsSet) {
				field.Name = "eventRewardIndex";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 10;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(EventRewardIndex);
				oprot.WriteFieldEnd();
			}
			if (__isset.numberOfPlayerInRoom || forceIsSet) {
				field.Name = "numberOfPlayerInRoom";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 11;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(NumberOfPlayerInRoom);
				oprot.WriteFieldEnd();
			}
			// The stop marker ends the reader's field loop; without it the reader would read past
			// this struct.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Builds a one-line dump of the flagged fields in ID order; firstPass keeps ", " off the
		/// front. With EventId = 12 and IsRewardClaimed = false assigned the result is
		/// "ServerUserEvent(EventId: 12, IsRewardClaimed: False)".
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServerUserEvent(");
			bool firstPass = true;
			if (__isset.eventId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("EventId: ");
				sb.Append(EventId);
			}
			if (__isset.isRewardClaimed) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("IsRewardClaimed: ");
				sb.Append(IsRewardClaimed);
			}
			if (__isset.wins) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Wins: ");
				sb.Append(Wins);
			}
			if (__isset.loss) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Loss: ");
				sb.Append(Loss);
			}
			if (__isset.winStreak) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("WinStreak: ");
				sb.Append(WinStreak);
			}
			if (__isset.score) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Score: ");
				sb.Append(Score);
			}
			if (CompletedObjectivesId != null && __isset.completedObjectivesId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("CompletedObjectivesId: ");
				sb.Append(CompletedObjectivesId);
			}
			if (__isset.rank) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Rank: ");
				sb.Append(Rank);
			}
			if (__isset.isRoomExpired) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("IsRoomExpired: ");
				sb.Append(IsRoomExpired);
			}
			if (__isset.eventRewardIndex) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("EventRewardIndex: ");
				sb.Append(EventRewardIndex);
			}
			if (__isset.numberOfPlayerInRoom) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("NumberOfPlayerInRoom: ");
				sb.Append(NumberOfPlayerInRoom);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
