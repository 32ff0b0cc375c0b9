/*
 * Carries the player's state after a server-side change: profile, inventory items, objective
 * reward logs and an extended user event, moved over a Thrift protocol. Nested structs and list
 * elements read and write themselves through their own Read and Write, so this type only frames
 * them. Setters flag fields in __isset, and Write and ToString skip a field unless it is both
 * flagged and non-null. ProfileService.ApplyContext applies the profile and the inventory of such
 * a context.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The player's state after a change: profile, inventory, rewards logged and event.
	/// </summary>
	[System.Serializable]
	public class MagicContext : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private ServerProfile _profile;

		private List<ServerItem> _inventory;

		private List<ObjectiveRewardLog> _objectiveRewardLogList;

		private ServerExtendedUserEvent _extendedUserEvent;

		/// <summary>
		/// The property setters set these flags, including when Read assigns a new list or struct.
		/// Assigning null still sets a flag, but Write and ToString also need a non-null value.
		/// </summary>
		public PRIDEREN.Service.MagicContext.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool profile;
			public bool inventory;
			public bool objectiveRewardLogList;
			public bool extendedUserEvent;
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

		public List<ObjectiveRewardLog> ObjectiveRewardLogList {
			get {
				return _objectiveRewardLogList;
			}
			set {
				__isset.objectiveRewardLogList = true;
				_objectiveRewardLogList = value;
			}
		}

		public ServerExtendedUserEvent ExtendedUserEvent {
			get {
				return _extendedUserEvent;
			}
			set {
				__isset.extendedUserEvent = true;
				_extendedUserEvent = value;
			}
		}

		public MagicContext() {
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
					if (field.Type == Thrift.Protocol.TType.Struct) {
						// The new struct is assigned first, which sets its flag, and is then
						// filled in place from the stream.
						Profile = new ServerProfile();
						Profile.Read(iprot);
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.List) {
						// A fresh list replaces any earlier one, so reading into a used instance
						// does not append to its old inventory.
						Inventory = new List<ServerItem>();
						// The list header gives the element count, and exactly that many
						// ServerItem structs are read before ReadListEnd. An empty list yields an
						// empty, flagged Inventory rather than null.
						Thrift.Protocol.TList _list40 = iprot.ReadListBegin();
						for (int _i40 = 0; _i40 < _list40.Count; ++_i40) {
							ServerItem _elem40;
							_elem40 = new ServerItem();
							_elem40.Read(iprot);
							Inventory.Add(_elem40);
						}
						iprot.ReadListEnd();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == Thrift.Protocol.TType.List) {
						ObjectiveRewardLogList = new List<ObjectiveRewardLog>();
						Thrift.Protocol.TList _list42 = iprot.ReadListBegin();
						for (int _i42 = 0; _i42 < _list42.Count; ++_i42) {
							ObjectiveRewardLog _elem42;
							_elem42 = new ObjectiveRewardLog();
							_elem42.Read(iprot);
							ObjectiveRewardLogList.Add(_elem42);
						}
						iprot.ReadListEnd();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 4:
					if (field.Type == Thrift.Protocol.TType.Struct) {
						ExtendedUserEvent = new ServerExtendedUserEvent();
						ExtendedUserEvent.Read(iprot);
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
		/// Fields go out in id order 1 to 4, followed by the Stop marker.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("MagicContext");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// The profile is written only when it is non-null and flagged; forceIsSet bypasses
			// both checks.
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
				// The list header names the element type Struct and the count, which the reader on
				// the other side uses to know how many elements follow.
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Inventory.Count));
				foreach (ServerItem _iter40 in Inventory) {
					_iter40.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			if (ObjectiveRewardLogList != null && __isset.objectiveRewardLogList || forceIsSet) {
				field.Name = "objectiveRewardLogList";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, ObjectiveRewardLogList.Count));
				foreach (ObjectiveRewardLog _iter42 in ObjectiveRewardLogList) {
					_iter42.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			if (ExtendedUserEvent != null && __isset.extendedUserEvent || forceIsSet) {
				field.Name = "extendedUserEvent";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				ExtendedUserEvent.Write(oprot);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("MagicContext(");
			bool firstPass = true;
			if (Profile != null && __isset.profile) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Profile: ");
				// Appends the nested object's own ToString. The lists below print as List's
				// default text (its type name), not their elements.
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
			if (ObjectiveRewardLogList != null && __isset.objectiveRewardLogList) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("ObjectiveRewardLogList: ");
				sb.Append(ObjectiveRewardLogList);
			}
			if (ExtendedUserEvent != null && __isset.extendedUserEvent) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("ExtendedUserEvent: ");
				sb.Append(ExtendedUserEvent);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
