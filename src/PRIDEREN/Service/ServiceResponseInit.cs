/*
 * Holds the three-part reply to a login (account, profile, inventory) and serializes it with a
 * Thrift protocol. Each part has its own flag in __isset, raised by its property setter, so Write
 * and ToString can tell an assigned part from one left at its default. Read dispatches on field
 * IDs 1 to 3, handing nested structs to ServerAccount and ServerProfile and rebuilding the
 * inventory from ServerItem elements. Write emits the parts in ID order.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// Answer to a login: the account, its profile and its inventory.
	/// </summary>
	[System.Serializable]
	public class ServiceResponseInit : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private ServerAccount _account;

		private ServerProfile _profile;

		private List<ServerItem> _inventory;

		public PRIDEREN.Service.ServiceResponseInit.Isset __isset;

		/// <summary>
		/// Flags start false because the struct is a value type, so a fresh instance sends no
		/// fields at all until properties are assigned.
		/// </summary>
		[System.Serializable]
		public struct Isset {
			public bool account;
			public bool profile;
			public bool inventory;
		}

		public ServerAccount Account {
			get {
				return _account;
			}
			set {
				__isset.account = true;
				_account = value;
			}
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

		public ServiceResponseInit() {
		}

		public void Read(Thrift.Protocol.TProtocol iprot) {
			iprot.ReadStructBegin();
			while (true) {
				Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				if (Thrift.Protocol.TType.Stop == field.Type) {
					break;
				}
				// Fields may arrive in any order and any may be missing; a missing one leaves its
				// property and flag untouched, and a repeated ID overwrites the earlier value.
				switch (field.ID) {
				case 1:
					if (field.Type == Thrift.Protocol.TType.Struct) {
						Account = new ServerAccount();
						Account.Read(iprot);
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.Struct) {
						Profile = new ServerProfile();
						Profile.Read(iprot);
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == Thrift.Protocol.TType.List) {
						// The list is created before its elements are read; for a wire list of
						// count 3, three ServerItem instances are each read in turn and appended
						// in arrival order.
						Inventory = new List<ServerItem>();
						Thrift.Protocol.TList _list17 = iprot.ReadListBegin();
						for (int _i17 = 0; _i17 < _list17.Count; ++_i17) {
							ServerItem _elem17;
							_elem17 = new ServerItem();
							_elem17.Read(iprot);
							Inventory.Add(_elem17);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceResponseInit");
			oprot.WriteStructBegin(struc);
			// One TField instance is reused for every field; each block sets Name, Type and ID
			// before WriteFieldBegin, so a new block must set all three.
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (Account != null && __isset.account || forceIsSet) {
				field.Name = "account";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				Account.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (Profile != null && __isset.profile || forceIsSet) {
				field.Name = "profile";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				Profile.Write(oprot);
				oprot.WriteFieldEnd();
			}
			// Inventory is written as a list header of Struct elements with its count, then each
			// ServerItem writes itself; a reader relies on that count matching the items that
			// follow.
			if (Inventory != null && __isset.inventory || forceIsSet) {
				field.Name = "inventory";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Inventory.Count));
				foreach (ServerItem _iter17 in Inventory) {
					_iter17.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceResponseInit(");
			bool firstPass = true;
			if (Account != null && __isset.account) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Account: ");
				sb.Append(Account);
			}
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
