/*
 * Carries a profile, an item list, a list of mastered card IDs and a list of experience entries
 * across a Thrift protocol as fields 1 to 4. Property setters raise the matching __isset flags.
 * Read restores each field through its setter and hands nested structs to their own Read. Write
 * sends only fields that are flagged and non-null unless forced. Field IDs, not positions, tie
 * Read to Write, so the order in which fields arrive doesn't matter.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The profile and inventory after a story encounter, with the cards mastered and experience gained.
	/// </summary>
	[System.Serializable]
	public class ServiceResponseEndGame : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private ServerProfile _profile;

		private List<ServerItem> _inventory;

		private List<int> _masteredCardIds;

		private List<ServerExpItem> _xpChanges;

		/// <summary>
		/// Presence flags, raised only by setters and by Read; nothing here lowers them once
		/// raised.
		/// </summary>
		public PRIDEREN.Service.ServiceResponseEndGame.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool profile;
			public bool inventory;
			public bool masteredCardIds;
			public bool xpChanges;
		}

		public ServerProfile Profile {
			get {
				return _profile;
			}
			set {
				__isset.profile = true;
				_profile = value;
			}
		}

		public List<ServerItem> Inventory {
			get {
				return _inventory;
			}
			set {
				__isset.inventory = true;
				_inventory = value;
			}
		}

		public List<int> MasteredCardIds {
			get {
				return _masteredCardIds;
			}
			set {
				__isset.masteredCardIds = true;
				_masteredCardIds = value;
			}
		}

		public List<ServerExpItem> XpChanges {
			get {
				return _xpChanges;
			}
			set {
				__isset.xpChanges = true;
				_xpChanges = value;
			}
		}

		public ServiceResponseEndGame() {
		}

		/// <summary>
		/// Reads until the Stop field. Each case checks the wire type before decoding, so a
		/// mismatched field is skipped instead of misread, and unknown IDs are skipped too.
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
						Profile = new ServerProfile();
						Profile.Read(iprot);
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.List) {
						// The list is replaced, not appended to, so a second field 2 in one stream
						// discards the first.
						Inventory = new List<ServerItem>();
						Thrift.Protocol.TList _list83 = iprot.ReadListBegin();
						for (int _i83 = 0; _i83 < _list83.Count; ++_i83) {
							ServerItem _elem83;
							_elem83 = new ServerItem();
							_elem83.Read(iprot);
							Inventory.Add(_elem83);
						}
						iprot.ReadListEnd();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == Thrift.Protocol.TType.List) {
						// Integer IDs are read as 32-bit values in stream order.
						MasteredCardIds = new List<int>();
						Thrift.Protocol.TList _list85 = iprot.ReadListBegin();
						for (int _i85 = 0; _i85 < _list85.Count; ++_i85) {
							int _elem85;
							_elem85 = iprot.ReadI32();
							MasteredCardIds.Add(_elem85);
						}
						iprot.ReadListEnd();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 4:
					if (field.Type == Thrift.Protocol.TType.List) {
						// Each ServerExpItem reads its own struct from the stream, leaving the
						// protocol at the next element.
						XpChanges = new List<ServerExpItem>();
						Thrift.Protocol.TList _list87 = iprot.ReadListBegin();
						for (int _i87 = 0; _i87 < _list87.Count; ++_i87) {
							ServerExpItem _elem87;
							_elem87 = new ServerExpItem();
							_elem87.Read(iprot);
							XpChanges.Add(_elem87);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceResponseEndGame");
			oprot.WriteStructBegin(struc);
			// The one TField is reused, and every block sets all three of name, type and ID before
			// writing it.
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// Precedence makes this (non-null and flagged) or forceIsSet.
			if (Profile != null && __isset.profile || forceIsSet) {
				field.Name = "profile";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				Profile.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (Inventory != null && __isset.inventory || forceIsSet) {
				field.Name = "inventory";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				// The count goes first, then each item's own Write. Example: three items give a
				// Struct list header with count 3, followed by three nested structs.
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Inventory.Count));
				foreach (ServerItem _iter83 in Inventory) {
					_iter83.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			// Example: MasteredCardIds set to an empty list is still written, as an I32 list
			// header with count 0 and no elements.
			if (MasteredCardIds != null && __isset.masteredCardIds || forceIsSet) {
				field.Name = "masteredCardIds";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.I32, MasteredCardIds.Count));
				foreach (int _iter85 in MasteredCardIds) {
					oprot.WriteI32(_iter85);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			// Written last as field 4; because Read matches by ID, moving this block would not
			// change decoding.
			if (XpChanges != null && __isset.xpChanges || forceIsSet) {
				field.Name = "xpChanges";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, XpChanges.Count));
				foreach (ServerExpItem _iter87 in XpChanges) {
					_iter87.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Builds a readable form of the flagged, non-null fields in field order, with firstPass
		/// placing a comma before every entry but the first.
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceResponseEndGame(");
			bool firstPass = true;
			if (Profile != null && __isset.profile) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Profile: ");
				sb.Append(Profile);
			}
			if (Inventory != null && __isset.inventory) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Inventory: ");
				sb.Append(Inventory);
			}
			if (MasteredCardIds != null && __isset.masteredCardIds) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("MasteredCardIds: ");
				sb.Append(MasteredCardIds);
			}
			if (XpChanges != null && __isset.xpChanges) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("XpChanges: ");
				sb.Append(XpChanges);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
