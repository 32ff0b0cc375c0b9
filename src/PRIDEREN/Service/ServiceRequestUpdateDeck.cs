/*
 * Wraps one DeckInfo as Thrift field 1 of a deck update. The property setter marks presence. Read
 * replaces the deck with a new DeckInfo filled from the protocol, and Write emits it only when it
 * is flagged and non-null.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// A deck saved.
	/// </summary>
	[System.Serializable]
	public class ServiceRequestUpdateDeck : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private PRIDEREN.Data.DeckInfo _deck;

		public PRIDEREN.Service.ServiceRequestUpdateDeck.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool deck;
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

		public ServiceRequestUpdateDeck() {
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
					// Only a Struct-typed field 1 is read. Other types are skipped, and the
					// previous Deck and its flag stay as they were.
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceRequestUpdateDeck");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// forceIsSet overrides both tests here, but it is not passed on to Deck.Write.
			if (Deck != null && __isset.deck || forceIsSet) {
				field.Name = "deck";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				Deck.Write(oprot);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Shows ServiceRequestUpdateDeck() until a deck is present, and otherwise appends the deck
		/// through DeckInfo's ToString.
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceRequestUpdateDeck(");
			bool firstPass = true;
			if (Deck != null && __isset.deck) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Deck: ");
				sb.Append(Deck);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
