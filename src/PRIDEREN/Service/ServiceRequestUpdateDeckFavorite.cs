/*
 * Pairs a DeckInfo struct with a favorite deck id string as Thrift fields 1 and 2. Setters raise
 * the presence flags. Read constructs a new DeckInfo for field 1 and takes field 2 as a string.
 * Write and ToString emit each field only when it is flagged and non-null, so either field may be
 * sent without the other.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// A deck marked favourite.
	/// </summary>
	[System.Serializable]
	public class ServiceRequestUpdateDeckFavorite : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private PRIDEREN.Data.DeckInfo _deck;

		private string _favoriteDeckId;

		public PRIDEREN.Service.ServiceRequestUpdateDeckFavorite.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool deck;
			public bool favoriteDeckId;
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

		public string FavoriteDeckId {
			get {
				return _favoriteDeckId;
			}
			set {
				__isset.favoriteDeckId = true;
				_favoriteDeckId = value;
			}
		}

		public ServiceRequestUpdateDeckFavorite() {
		}

		/// <summary>
		/// Loops until Stop. Field 1 must be a Struct and field 2 a String, and anything else is
		/// skipped. A repeated field 1 replaces Deck with a second new instance.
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
						Deck = new PRIDEREN.Data.DeckInfo();
						Deck.Read(iprot);
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.String) {
						FavoriteDeckId = iprot.ReadString();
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
		/// Deck is written first through its own Write, without the force argument, then the id.
		/// The stop marker closes the struct.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceRequestUpdateDeckFavorite");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (Deck != null && __isset.deck || forceIsSet) {
				field.Name = "deck";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				Deck.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (FavoriteDeckId != null && __isset.favoriteDeckId || forceIsSet) {
				field.Name = "favoriteDeckId";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(FavoriteDeckId);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// With both fields present, the result reads ServiceRequestUpdateDeckFavorite(Deck: …,
		/// FavoriteDeckId: d2), where the deck part comes from DeckInfo's ToString.
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceRequestUpdateDeckFavorite(");
			bool firstPass = true;
			if (Deck != null && __isset.deck) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Deck: ");
				sb.Append(Deck);
			}
			if (FavoriteDeckId != null && __isset.favoriteDeckId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("FavoriteDeckId: ");
				sb.Append(FavoriteDeckId);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
