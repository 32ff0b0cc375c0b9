/*
 * Holds one player's profile record and moves it to and from a Thrift protocol stream. Each
 * property setter marks a matching flag in __isset, and Read fills the object through those
 * setters, so after a read the flags show which fields arrived. Write and ToString check the same
 * flags to output only assigned fields, and the string and struct fields must also be non-null;
 * passing forceIsSet to Write drops the flag test. The field IDs 1 to 7 in Read must stay in step
 * with those in Write, or a value sent by one side is skipped by the other.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// A player's profile as the server keeps it; properties holds the profile's other values as JSON.
	/// </summary>
	[System.Serializable]
	public class ServerProfile : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private int _account_id;

		private string _display_name;

		private int _xp_points;

		private int _level;

		private int _start_level;

		/// <summary>
		/// Nested struct carried as field ID 6; Read builds a fresh instance and lets it parse its
		/// own fields from the same protocol.
		/// </summary>
		private PRIDEREN.Data.PlayerVipInfo _playerVipInfo;

		/// <summary>
		/// Kept as a raw string; nothing in this class parses or checks the JSON.
		/// </summary>
		private string _properties;

		/// <summary>
		/// Presence flags, one per field; they start false and nothing in this class clears them,
		/// so assigning 0 or null through a property still counts as set.
		/// </summary>
		public PRIDEREN.Service.ServerProfile.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool account_id;
			public bool display_name;
			public bool xp_points;
			public bool level;
			public bool start_level;
			public bool playerVipInfo;
			public bool properties;
		}

		public int Account_id {
			get {
				return _account_id;
			}
			set {
				__isset.account_id = true;
				_account_id = value;
			}
		}

		public string Display_name {
			get {
				return _display_name;
			}
			set {
				__isset.display_name = true;
				_display_name = value;
			}
		}

		public int Xp_points {
			get {
				return _xp_points;
			}
			set {
				__isset.xp_points = true;
				_xp_points = value;
			}
		}

		public int Level {
			get {
				return _level;
			}
			set {
				__isset.level = true;
				_level = value;
			}
		}

		public int Start_level {
			get {
				return _start_level;
			}
			set {
				__isset.start_level = true;
				_start_level = value;
			}
		}

		public PRIDEREN.Data.PlayerVipInfo PlayerVipInfo {
			get {
				return _playerVipInfo;
			}
			set {
				__isset.playerVipInfo = true;
				_playerVipInfo = value;
			}
		}

		public string Properties {
			get {
				return _properties;
			}
			set {
				__isset.properties = true;
				_properties = value;
			}
		}

		/// <summary>
		/// Leaves every flag false, so writing a fresh instance emits only the struct framing and
		/// the stop marker.
		/// </summary>
		public ServerProfile() {
		}

		/// <summary>
		/// Reads fields until the protocol reports a Stop field. An unknown ID, or a known ID whose
		/// wire type differs from the expected one, is skipped rather than failing, so data with
		/// extra or changed fields still loads. Flags already set on a reused instance stay set
		/// when a field is absent from the stream, and a repeated ID overwrites the earlier value.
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
						Account_id = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.String) {
						Display_name = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == Thrift.Protocol.TType.I32) {
						Xp_points = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 4:
					if (field.Type == Thrift.Protocol.TType.I32) {
						Level = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 5:
					if (field.Type == Thrift.Protocol.TType.I32) {
						Start_level = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 6:
					if (field.Type == Thrift.Protocol.TType.Struct) {
						// Assigned through the property before reading, so the flag is set and
						// Read fills the instance the property now holds.
						PlayerVipInfo = new PRIDEREN.Data.PlayerVipInfo();
						PlayerVipInfo.Read(iprot);
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 7:
					if (field.Type == Thrift.Protocol.TType.String) {
						Properties = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				default:
					Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					break;
				}
				// Runs after every field, whether it was read or skipped, so the protocol sits at
				// the next field header.
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		/// <summary>
		/// Writes fields in ascending ID order, reusing one TField whose name, type and ID are
		/// overwritten before each field. For example, with only Account_id = 5 and Level = 3
		/// assigned, the output holds fields 1 and 4 and then the stop marker.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServerProfile");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.account_id || forceIsSet) {
				field.Name = "account_id";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Account_id);
				oprot.WriteFieldEnd();
			}
			// && binds tighter than ||, so the field goes out when it is both flagged and
			// non-null, or whenever forceIsSet is true.
			if (Display_name != null && __isset.display_name || forceIsSet) {
				field.Name = "display_name";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Display_name);
				oprot.WriteFieldEnd();
			}
			if (__isset.xp_points || forceIsSet) {
				field.Name = "xp_points";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Xp_points);
				oprot.WriteFieldEnd();
			}
			if (__isset.level || forceIsSet) {
				field.Name = "level";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Level);
				oprot.WriteFieldEnd();
			}
			if (__isset.start_level || forceIsSet) {
				field.Name = "start_level";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 5;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Start_level);
				oprot.WriteFieldEnd();
			}
			if (PlayerVipInfo != null && __isset.playerVipInfo || forceIsSet) {
				field.Name = "playerVipInfo";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 6;
				oprot.WriteFieldBegin(field);
				PlayerVipInfo.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (Properties != null && __isset.properties || forceIsSet) {
				field.Name = "properties";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 7;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Properties);
				oprot.WriteFieldEnd();
			}
			// The stop marker is what ends the reading loop on the receiving side.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Lists assigned fields in ID order under their property names; firstPass puts ", " before
		/// every entry but the first. With Account_id = 5 and Level = 3 assigned the result is
		/// "ServerProfile(Account_id: 5, Level: 3)", and with nothing assigned it is
		/// "ServerProfile()".
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServerProfile(");
			bool firstPass = true;
			if (__isset.account_id) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Account_id: ");
				sb.Append(Account_id);
			}
			if (Display_name != null && __isset.display_name) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Display_name: ");
				sb.Append(Display_name);
			}
			if (__isset.xp_points) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Xp_points: ");
				sb.Append(Xp_points);
			}
			if (__isset.level) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Level: ");
				sb.Append(Level);
			}
			if (__isset.start_level) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Start_level: ");
				sb.Append(Start_level);
			}
			if (PlayerVipInfo != null && __isset.playerVipInfo) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("PlayerVipInfo: ");
				sb.Append(PlayerVipInfo);
			}
			if (Properties != null && __isset.properties) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Properties: ");
				sb.Append(Properties);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
