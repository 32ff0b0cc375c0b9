/*
 * Carries a leaderboard entry, two planeswalker records and a deck across a Thrift protocol as
 * struct fields 1 to 4. Every field is a nested struct, so Read constructs each one and lets its
 * own Read consume the bytes, and Write hands each to its own Write. Setters raise __isset flags.
 * Write sends only fields that are both flagged and non-null unless forceIsSet is given.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The opponent found for an event node.
	/// </summary>
	[System.Serializable]
	public class ServiceResponseEventMatch : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private ServerLeaderboardItem _leaderboardEntry;

		/// <summary>
		/// Fields 2 and 3 share the PRIDEREN.Data.PlaneswalkerInfo type; only their field IDs keep
		/// them apart on the wire.
		/// </summary>
		private PRIDEREN.Data.PlaneswalkerInfo _playerPlaneswalker;

		private PRIDEREN.Data.PlaneswalkerInfo _planeswalker;

		private PRIDEREN.Data.DeckInfo _deck;

		public PRIDEREN.Service.ServiceResponseEventMatch.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool leaderboardEntry;
			public bool playerPlaneswalker;
			public bool planeswalker;
			public bool deck;
		}

		public ServerLeaderboardItem LeaderboardEntry {
			get {
				return _leaderboardEntry;
			}
			set {
				__isset.leaderboardEntry = true;
				_leaderboardEntry = value;
			}
		}

		public PRIDEREN.Data.PlaneswalkerInfo PlayerPlaneswalker {
			get {
				return _playerPlaneswalker;
			}
			set {
				__isset.playerPlaneswalker = true;
				_playerPlaneswalker = value;
			}
		}

		public PRIDEREN.Data.PlaneswalkerInfo Planeswalker {
			get {
				return _planeswalker;
			}
			set {
				__isset.planeswalker = true;
				_planeswalker = value;
			}
		}

		public PRIDEREN.Data.DeckInfo Deck {
			get {
				return _deck;
			}
			set {
				__isset.deck = true;
				_deck = value;
			}
		}

		public ServiceResponseEventMatch() {
		}

		/// <summary>
		/// Reads until Stop. A field whose ID is known but whose type isn't Struct is skipped, as
		/// is any unknown ID.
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
					if (field.Type == Thrift.Protocol.TType.Struct) {
						LeaderboardEntry = new ServerLeaderboardItem();
						LeaderboardEntry.Read(iprot);
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.Struct) {
						// A new object is made for every occurrence, so decoding never merges into
						// an object a caller already holds.
						PlayerPlaneswalker = new PRIDEREN.Data.PlaneswalkerInfo();
						PlayerPlaneswalker.Read(iprot);
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == Thrift.Protocol.TType.Struct) {
						// Same type as field 2, so swapping the case IDs would silently exchange
						// the two records.
						Planeswalker = new PRIDEREN.Data.PlaneswalkerInfo();
						Planeswalker.Read(iprot);
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 4:
					if (field.Type == Thrift.Protocol.TType.Struct) {
						Deck = new PRIDEREN.Data.DeckInfo();
						Deck.Read(iprot);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceResponseEventMatch");
			oprot.WriteStructBegin(struc);
			// The single TField is reused, and each block sets name, type and ID before its
			// WriteFieldBegin.
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// Parsed as (LeaderboardEntry != null && flag) || forceIsSet.
			if (LeaderboardEntry != null && __isset.leaderboardEntry || forceIsSet) {
				field.Name = "leaderboardEntry";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				LeaderboardEntry.Write(oprot);
				oprot.WriteFieldEnd();
			}
			// Example: if only PlayerPlaneswalker was set, Write emits field 2 alone followed by
			// Stop, and Read on a fresh object leaves the other three null with their flags down.
			if (PlayerPlaneswalker != null && __isset.playerPlaneswalker || forceIsSet) {
				field.Name = "playerPlaneswalker";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				PlayerPlaneswalker.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (Planeswalker != null && __isset.planeswalker || forceIsSet) {
				field.Name = "planeswalker";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				Planeswalker.Write(oprot);
				oprot.WriteFieldEnd();
			}
			// The nested Write receives no forceIsSet, so forcing reaches only this struct's own
			// fields.
			if (Deck != null && __isset.deck || forceIsSet) {
				field.Name = "deck";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				Deck.Write(oprot);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Lists the set, non-null fields in ID order, each rendered through its own ToString, with
		/// a comma between entries.
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceResponseEventMatch(");
			bool firstPass = true;
			if (LeaderboardEntry != null && __isset.leaderboardEntry) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("LeaderboardEntry: ");
				sb.Append(LeaderboardEntry);
			}
			if (PlayerPlaneswalker != null && __isset.playerPlaneswalker) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("PlayerPlaneswalker: ");
				sb.Append(PlayerPlaneswalker);
			}
			if (Planeswalker != null && __isset.planeswalker) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Planeswalker: ");
				sb.Append(Planeswalker);
			}
			if (Deck != null && __isset.deck) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Deck: ");
				sb.Append(Deck);
			}
			// Closes the parenthesis even when no field was shown.
			sb.Append(")");
			return sb.ToString();
		}
	}
}
