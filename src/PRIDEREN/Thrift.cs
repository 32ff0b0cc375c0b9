/*
 * Defines a service's response messages as Thrift structs that read themselves from, and write
 * themselves to, a TProtocol. Each class pairs private backing fields with properties whose
 * setters also raise a flag in a nested Isset struct. Read decodes fields by numeric ID until a
 * Stop marker and assigns them through those properties, so decoded fields are flagged. Write
 * emits a field only when it is non-null and flagged, unless forceIsSet is passed. Nested
 * profiles, items, decks and events handle their own Read and Write on the same protocol.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PRIDEREN
{
	namespace Service
	{
		/// <summary>
		/// Response carrying a profile as field 1 and an inventory list as field 2; either may be
		/// absent after Read.
		/// </summary>
		[Serializable]
		public class ServiceResponseRetrieveProfile : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase
		{
			private ServerProfile _profile;
			private List<ServerItem> _inventory;

			/// <summary>
			/// Records which fields were assigned; Write and ToString check these flags as well as
			/// the null checks.
			/// </summary>
			[Serializable]
			public struct Isset
			{
				public bool profile;
				public bool inventory;
			}

			/// <summary>
			/// Public, so callers can clear a flag to drop a field from Write (absent forceIsSet)
			/// without nulling the value.
			/// </summary>
			public Isset __isset;

			public ServiceResponseRetrieveProfile()
			{
			}

			public ServerProfile Profile
			{
				get
				{
					return _profile;
				}
				// Assigning even null raises the flag; Write still skips a null value unless
				// forceIsSet is passed.
				set
				{
					__isset.profile = true;
					this._profile = value;
				}
			}

			public List<ServerItem> Inventory
			{
				get
				{
					return _inventory;
				}
				set
				{
					__isset.inventory = true;
					this._inventory = value;
				}
			}

			/// <summary>
			/// Decodes fields in whatever order they arrive until a Stop field. Fields missing from
			/// the input leave their current values and flags untouched, so a reused instance keeps
			/// earlier values for them.
			/// </summary>
			public void Read (Thrift.Protocol.TProtocol iprot)
			{
				iprot.ReadStructBegin();
				while (true)
				{
					Thrift.Protocol.TField field = iprot.ReadFieldBegin();
					// The Stop marker written by Write ends the struct; this break is the loop's
					// only exit.
					if (field.Type == Thrift.Protocol.TType.Stop) { 
						break;
					}
					switch (field.ID)
					{
						// Field 1 must have struct wire type; any other type is skipped rather
						// than failing, leaving Profile unchanged.
						case 1:
							if (field.Type == Thrift.Protocol.TType.Struct)
							{
								// Assigning through the property sets __isset.profile before the
								// nested read fills the new object.
								Profile = new ServerProfile();
								Profile.Read(iprot);
							} else { 
								Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
							}
							break;
						case 2:
							if (field.Type == Thrift.Protocol.TType.List)
							{
								{
									// A new list replaces any earlier one, so a repeated field 2
									// keeps only its last occurrence. The header's Count drives
									// the loop: a header of 3 reads exactly three ServerItem
									// structs in order.
									Inventory = new List<ServerItem>();
									Thrift.Protocol.TList _list58 = iprot.ReadListBegin();
									for( int _i59 = 0; _i59 < _list58.Count; ++_i59)
									{
										ServerItem _elem60;
										_elem60 = new ServerItem();
										_elem60.Read(iprot);
										Inventory.Add(_elem60);
									}
									iprot.ReadListEnd();
								}
							} else { 
								Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
							}
							break;
						// Unknown field IDs are skipped whole, so messages carrying extra fields
						// still decode.
						default: 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
							break;
					}
					iprot.ReadFieldEnd();
				}
				iprot.ReadStructEnd();
			}

			/// <summary>
			/// Writes the struct header, then each eligible field with its name, wire type and ID,
			/// then the Stop marker. The condition parses as (value != null &amp;&amp; flag) ||
			/// forceIsSet, so forceIsSet writes the field whatever the flag or value. Example: with
			/// Profile set and Inventory never assigned, only field 1 is written, then Stop.
			/// </summary>
			public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
				Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceResponseRetrieveProfile");
				oprot.WriteStructBegin(struc);
				// One TField is reused; each block overwrites Name, Type and ID before
				// WriteFieldBegin.
				Thrift.Protocol.TField field = new Thrift.Protocol.TField();
				if (Profile != null && __isset.profile || forceIsSet)
				{
					field.Name = "profile";
					field.Type = Thrift.Protocol.TType.Struct;
					field.ID = 1;
					oprot.WriteFieldBegin(field);
					Profile.Write(oprot);
					oprot.WriteFieldEnd();
				}
				if (Inventory != null && __isset.inventory || forceIsSet)
				{
					field.Name = "inventory";
					field.Type = Thrift.Protocol.TType.List;
					field.ID = 2;
					oprot.WriteFieldBegin(field);
					{
						// The list header declares struct elements and the current count, and Read
						// consumes exactly that many, so the list must not change while it is
						// written.
						oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Inventory.Count));

						foreach (var _iter61 in Inventory)
						{
							_iter61.Write(oprot);
						}
						oprot.WriteListEnd();
					}
					oprot.WriteFieldEnd();
				}
				// Must come before WriteStructEnd: Read stops only when it meets this marker.
				oprot.WriteFieldStop();
				oprot.WriteStructEnd();
			}

			/// <summary>
			/// Lists only fields that are non-null and flagged, putting ", " before every field but
			/// the first; with nothing set the result is "ServiceResponseRetrieveProfile()".
			/// </summary>
			public override string ToString() {
				var __sb = new StringBuilder("ServiceResponseRetrieveProfile(");
				bool __first = true;
				if (Profile != null && __isset.profile) {
					if(!__first) { __sb.Append(", "); }
					__first = false;
					__sb.Append("Profile: ");
					__sb.Append(Profile== null ? "<null>" : Profile.ToString());
				}
				if (Inventory != null && __isset.inventory) {
					if(!__first) { __sb.Append(", "); }
					__first = false;
					__sb.Append("Inventory: ");
					// Appends the List's own ToString, which gives its type name rather than the
					// items.
					__sb.Append(Inventory);
				}
				__sb.Append(")");
				return __sb.ToString();
			}

		}

		/// <summary>
		/// Response holding only an inventory list, sent here as field 1 rather than field 2 as in
		/// ServiceResponseRetrieveProfile; IDs are fixed per message type and must match the peer.
		/// </summary>
		[Serializable]
		public class ServiceResponseSaveProfile : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase
		{
			private List<ServerItem> _inventory;

			[Serializable]
			public struct Isset
			{
				public bool inventory;
			}

			public Isset __isset;

			public ServiceResponseSaveProfile()
			{
			}

			public List<ServerItem> Inventory
			{
				get
				{
					return _inventory;
				}
				set
				{
					// As with the other setters, the flag is raised even when the assigned value
					// is null.
					__isset.inventory = true;
					this._inventory = value;
				}
			}
			/// <summary>
			/// Same loop as ServiceResponseRetrieveProfile.Read, but expects the list under ID 1; a
			/// struct arriving under ID 1 fails the type check and is skipped.
			/// </summary>
			public void Read (Thrift.Protocol.TProtocol iprot)
			{
				iprot.ReadStructBegin();
				while (true)
				{
					Thrift.Protocol.TField field = iprot.ReadFieldBegin();
					if (field.Type == Thrift.Protocol.TType.Stop) { 
						break;
					}
					switch (field.ID)
					{
						case 1:
							if (field.Type == Thrift.Protocol.TType.List)
							{
								{
									// Replaces any previous list; the header's element count fixes
									// how many ServerItem structs are consumed.
									Inventory = new List<ServerItem>();
									Thrift.Protocol.TList _list80 = iprot.ReadListBegin();
									for( int _i81 = 0; _i81 < _list80.Count; ++_i81)
									{
										ServerItem _elem82;
										_elem82 = new ServerItem();
										_elem82.Read(iprot);
										Inventory.Add(_elem82);
									}
									iprot.ReadListEnd();
								}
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
			/// Writes field 1 as a list of structs when it is set and flagged, or when forceIsSet
			/// is true, then the Stop marker.
			/// </summary>
			public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
				Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceResponseSaveProfile");
				oprot.WriteStructBegin(struc);
				Thrift.Protocol.TField field = new Thrift.Protocol.TField();
				if (Inventory != null && __isset.inventory || forceIsSet)
				{
					field.Name = "inventory";
					field.Type = Thrift.Protocol.TType.List;
					field.ID = 1;
					oprot.WriteFieldBegin(field);
					{
						oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Inventory.Count));

						foreach (var _iter83 in Inventory)
						{
							_iter83.Write(oprot);
						}
						oprot.WriteListEnd();
					}
					oprot.WriteFieldEnd();
				}
				oprot.WriteFieldStop();
				oprot.WriteStructEnd();
			}

			public override string ToString() {
				var __sb = new StringBuilder("ServiceResponseSaveProfile(");
				bool __first = true;
				// As in ServiceResponseRetrieveProfile, the list renders as its type name.
				if (Inventory != null && __isset.inventory) {
					if(!__first) { __sb.Append(", "); }
					__first = false;
					__sb.Append("Inventory: ");
					__sb.Append(Inventory);
				}
				__sb.Append(")");
				return __sb.ToString();
			}

		}

		/// <summary>
		/// Response carrying a profile (ID 1) and a single planeswalker item (ID 2), each a nested
		/// struct.
		/// </summary>
		[Serializable]
		public class ServiceResponseStartBattle : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase
		{
			private ServerProfile _profile;
			private ServerItem _planeswalker;

			[Serializable]
			public struct Isset
			{
				public bool profile;
				public bool planeswalker;
			}

			public Isset __isset;

			public ServiceResponseStartBattle()
			{
			}

			public ServerProfile Profile
			{
				get
				{
					return _profile;
				}
				set
				{
					__isset.profile = true;
					this._profile = value;
				}
			}

			public ServerItem Planeswalker
			{
				get
				{
					return _planeswalker;
				}
				set
				{
					__isset.planeswalker = true;
					this._planeswalker = value;
				}
			}

			/// <summary>
			/// Both IDs accept only struct wire type; the matching property is replaced by a new
			/// object, which then reads its own fields from the same protocol.
			/// </summary>
			public void Read (Thrift.Protocol.TProtocol iprot)
			{
				iprot.ReadStructBegin();
				while (true)
				{
					Thrift.Protocol.TField field = iprot.ReadFieldBegin();
					if (field.Type == Thrift.Protocol.TType.Stop) { 
						break;
					}
					switch (field.ID)
					{
						case 1:
							if (field.Type == Thrift.Protocol.TType.Struct)
							{
								Profile = new ServerProfile();
								Profile.Read(iprot);
							} else { 
								Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
							}
							break;
						case 2:
							if (field.Type == Thrift.Protocol.TType.Struct)
							{
								Planeswalker = new ServerItem();
								Planeswalker.Read(iprot);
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
			/// Fields go out in ID order, 1 then 2, each only when non-null and flagged unless
			/// forceIsSet is true.
			/// </summary>
			public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
				Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceResponseStartBattle");
				oprot.WriteStructBegin(struc);
				Thrift.Protocol.TField field = new Thrift.Protocol.TField();
				if (Profile != null && __isset.profile || forceIsSet)
				{
					field.Name = "profile";
					field.Type = Thrift.Protocol.TType.Struct;
					field.ID = 1;
					oprot.WriteFieldBegin(field);
					Profile.Write(oprot);
					oprot.WriteFieldEnd();
				}
				if (Planeswalker != null && __isset.planeswalker || forceIsSet)
				{
					field.Name = "planeswalker";
					field.Type = Thrift.Protocol.TType.Struct;
					field.ID = 2;
					oprot.WriteFieldBegin(field);
					Planeswalker.Write(oprot);
					oprot.WriteFieldEnd();
				}
				oprot.WriteFieldStop();
				oprot.WriteStructEnd();
			}

			/// <summary>
			/// Example: with only Planeswalker set, the output is
			/// "ServiceResponseStartBattle(Planeswalker: ...)" with no leading separator, because
			/// __first is still true when that field is reached.
			/// </summary>
			public override string ToString() {
				var __sb = new StringBuilder("ServiceResponseStartBattle(");
				bool __first = true;
				if (Profile != null && __isset.profile) {
					if(!__first) { __sb.Append(", "); }
					__first = false;
					__sb.Append("Profile: ");
					__sb.Append(Profile== null ? "<null>" : Profile.ToString());
				}
				if (Planeswalker != null && __isset.planeswalker) {
					if(!__first) { __sb.Append(", "); }
					__first = false;
					__sb.Append("Planeswalker: ");
					__sb.Append(Planeswalker== null ? "<null>" : Planeswalker.ToString());
				}
				__sb.Append(")");
				return __sb.ToString();
			}

		}

		/// <summary>
		/// Same fields, IDs and wire types as ServiceResponseStartBattle; only the struct name
		/// given to the header differs.
		/// </summary>
		[Serializable]
		public class ServiceResponseStartGame : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase
		{
			private ServerProfile _profile;
			private ServerItem _planeswalker;

			[Serializable]
			public struct Isset
			{
				public bool profile;
				public bool planeswalker;
			}

			public Isset __isset;

			public ServiceResponseStartGame()
			{
			}

			public ServerProfile Profile
			{
				get
				{
					return _profile;
				}
				set
				{
					__isset.profile = true;
					this._profile = value;
				}
			}

			public ServerItem Planeswalker
			{
				get
				{
					return _planeswalker;
				}
				set
				{
					__isset.planeswalker = true;
					this._planeswalker = value;
				}
			}

			/// <summary>
			/// Decodes the profile under ID 1 and the planeswalker under ID 2, skipping any field
			/// whose ID or wire type does not match.
			/// </summary>
			public void Read (Thrift.Protocol.TProtocol iprot)
			{
				iprot.ReadStructBegin();
				while (true)
				{
					Thrift.Protocol.TField field = iprot.ReadFieldBegin();
					if (field.Type == Thrift.Protocol.TType.Stop) { 
						break;
					}
					switch (field.ID)
					{
						case 1:
							if (field.Type == Thrift.Protocol.TType.Struct)
							{
								Profile = new ServerProfile();
								Profile.Read(iprot);
							} else { 
								Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
							}
							break;
						case 2:
							if (field.Type == Thrift.Protocol.TType.Struct)
							{
								Planeswalker = new ServerItem();
								Planeswalker.Read(iprot);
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
				// The struct name is passed to the protocol; whether it reaches the wire depends
				// on the protocol in use.
				Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceResponseStartGame");
				oprot.WriteStructBegin(struc);
				Thrift.Protocol.TField field = new Thrift.Protocol.TField();
				if (Profile != null && __isset.profile || forceIsSet)
				{
					field.Name = "profile";
					field.Type = Thrift.Protocol.TType.Struct;
					field.ID = 1;
					oprot.WriteFieldBegin(field);
					Profile.Write(oprot);
					oprot.WriteFieldEnd();
				}
				if (Planeswalker != null && __isset.planeswalker || forceIsSet)
				{
					field.Name = "planeswalker";
					field.Type = Thrift.Protocol.TType.Struct;
					field.ID = 2;
					oprot.WriteFieldBegin(field);
					Planeswalker.Write(oprot);
					oprot.WriteFieldEnd();
				}
				oprot.WriteFieldStop();
				oprot.WriteStructEnd();
			}

			public override string ToString() {
				var __sb = new StringBuilder("ServiceResponseStartGame(");
				bool __first = true;
				if (Profile != null && __isset.profile) {
					if(!__first) { __sb.Append(", "); }
					__first = false;
					__sb.Append("Profile: ");
					__sb.Append(Profile== null ? "<null>" : Profile.ToString());
				}
				if (Planeswalker != null && __isset.planeswalker) {
					if(!__first) { __sb.Append(", "); }
					__first = false;
					__sb.Append("Planeswalker: ");
					__sb.Append(Planeswalker== null ? "<null>" : Planeswalker.ToString());
				}
				__sb.Append(")");
				return __sb.ToString();
			}

		}

		/// <summary>
		/// Response whose single field 1 is a deck description from the PRIDEREN.Data namespace.
		/// </summary>
		[Serializable]
		public class ServiceResponseUpdateDeck : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase
		{
			private PRIDEREN.Data.DeckInfo _deck;

			[Serializable]
			public struct Isset
			{
				public bool deck;
			}

			public Isset __isset;

			public ServiceResponseUpdateDeck()
			{
			}

			public PRIDEREN.Data.DeckInfo Deck
			{
				get
				{
					return _deck;
				}
				set
				{
					__isset.deck = true;
					this._deck = value;
				}
			}

			/// <summary>
			/// Reads field 1 as a nested DeckInfo struct; other IDs or wire types are skipped,
			/// leaving Deck and its flag as they were.
			/// </summary>
			public void Read (Thrift.Protocol.TProtocol iprot)
			{
				iprot.ReadStructBegin();
				while (true)
				{
					Thrift.Protocol.TField field = iprot.ReadFieldBegin();
					if (field.Type == Thrift.Protocol.TType.Stop) { 
						break;
					}
					switch (field.ID)
					{
						case 1:
							if (field.Type == Thrift.Protocol.TType.Struct)
							{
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

			/// <summary>
			/// Writes the deck as field 1 when it is present and flagged, then the Stop marker that
			/// ends Read's loop.
			/// </summary>
			public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
				Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceResponseUpdateDeck");
				oprot.WriteStructBegin(struc);
				Thrift.Protocol.TField field = new Thrift.Protocol.TField();
				if (Deck != null && __isset.deck || forceIsSet)
				{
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

			public override string ToString() {
				var __sb = new StringBuilder("ServiceResponseUpdateDeck(");
				bool __first = true;
				if (Deck != null && __isset.deck) {
					if(!__first) { __sb.Append(", "); }
					__first = false;
					__sb.Append("Deck: ");
					__sb.Append(Deck== null ? "<null>" : Deck.ToString());
				}
				__sb.Append(")");
				return __sb.ToString();
			}

		}

		/// <summary>
		/// Response whose single field 1 is a ServerUserEventV2 struct.
		/// </summary>
		[Serializable]
		public class ServiceResponseUpdateTeam : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase
		{
			private ServerUserEventV2 _userEvent;

			[Serializable]
			public struct Isset
			{
				public bool userEvent;
			}

			public Isset __isset;

			public ServiceResponseUpdateTeam()
			{
			}

			public ServerUserEventV2 UserEvent
			{
				get
				{
					return _userEvent;
				}
				set
				{
					__isset.userEvent = true;
					this._userEvent = value;
				}
			}

			/// <summary>
			/// Same single-field decoding as ServiceResponseUpdateDeck.Read, but creates a
			/// ServerUserEventV2 for ID 1.
			/// </summary>
			public void Read (Thrift.Protocol.TProtocol iprot)
			{
				iprot.ReadStructBegin();
				while (true)
				{
					Thrift.Protocol.TField field = iprot.ReadFieldBegin();
					if (field.Type == Thrift.Protocol.TType.Stop) { 
						break;
					}
					switch (field.ID)
					{
						case 1:
							if (field.Type == Thrift.Protocol.TType.Struct)
							{
								UserEvent = new ServerUserEventV2();
								UserEvent.Read(iprot);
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
			/// Only userEvent can be written; with nothing set, the output is the struct header
			/// followed directly by Stop, which Read decodes as an empty response.
			/// </summary>
			public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
				Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceResponseUpdateTeam");
				oprot.WriteStructBegin(struc);
				Thrift.Protocol.TField field = new Thrift.Protocol.TField();
				if (UserEvent != null && __isset.userEvent || forceIsSet)
				{
					field.Name = "userEvent";
					field.Type = Thrift.Protocol.TType.Struct;
					field.ID = 1;
					oprot.WriteFieldBegin(field);
					UserEvent.Write(oprot);
					oprot.WriteFieldEnd();
				}
				oprot.WriteFieldStop();
				oprot.WriteStructEnd();
			}

			/// <summary>
			/// Renders "ServiceResponseUpdateTeam(UserEvent: ...)" when the event is set and
			/// flagged, otherwise "ServiceResponseUpdateTeam()".
			/// </summary>
			public override string ToString() {
				var __sb = new StringBuilder("ServiceResponseUpdateTeam(");
				bool __first = true;
				if (UserEvent != null && __isset.userEvent) {
					if(!__first) { __sb.Append(", "); }
					__first = false;
					__sb.Append("UserEvent: ");
					__sb.Append(UserEvent== null ? "<null>" : UserEvent.ToString());
				}
				__sb.Append(")");
				return __sb.ToString();
			}

		}

	}
}
