/*
 * Holds the profile and item list returned after duplicate cards are converted, and moves them
 * across a Thrift protocol. Each setter raises its __isset flag. Read fills the fields by ID
 * through those setters and passes the profile and every item to their own Read. Write sends only
 * fields that are both flagged and non-null, passing each back to its nested Write.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The profile and inventory after the duplicates are converted.
	/// </summary>
	[System.Serializable]
	public class ServiceResponseConvertDuplicateCards : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private ServerProfile _profile;

		private List<ServerItem> _inventory;

		public PRIDEREN.Service.ServiceResponseConvertDuplicateCards.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool profile;
			public bool inventory;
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

		public ServiceResponseConvertDuplicateCards() {
		}

		/// <summary>
		/// Loops until the Stop field. Mismatched types and unknown IDs are skipped so the stream
		/// stays aligned, and the nested Read calls consume each struct's bytes in place.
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
						// Items are decoded in stream order and appended, so the list keeps the
						// sender's order; an empty list still counts as set.
						Inventory = new List<ServerItem>();
						Thrift.Protocol.TList _list69 = iprot.ReadListBegin();
						for (int _i69 = 0; _i69 < _list69.Count; ++_i69) {
							ServerItem _elem69;
							_elem69 = new ServerItem();
							_elem69.Read(iprot);
							Inventory.Add(_elem69);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceResponseConvertDuplicateCards");
			oprot.WriteStructBegin(struc);
			// One TField is reused: each block overwrites its name, type and ID before
			// WriteFieldBegin.
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// Nested structs are written with the default forceIsSet, so forcing applies only to
			// this level.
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
				// The list header gives the element type Struct and the count up front, and a
				// reader loops that many times calling ServerItem.Read.
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Inventory.Count));
				foreach (ServerItem _iter69 in Inventory) {
					_iter69.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceResponseConvertDuplicateCards(");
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
			sb.Append(")");
			return sb.ToString();
		}
	}
}
