/*
 * Reports three version strings and a mandatory-update flag as a four-field Thrift struct. Read
 * assigns whichever fields arrive through the setters, which raise the matching __isset flags.
 * Write sends the three strings under IDs 1 to 3 only when they are non-null and flagged, and
 * sends the bool under ID 4 when it is flagged. ToString prints the same subset. The strings are
 * carried as received: nothing here parses, compares or validates them.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The versions the server expects of the client and its data.
	/// </summary>
	[System.Serializable]
	public class VersionResponse : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private string _latest_client_version;

		private string _latest_data_version;

		private string _current_server_version;

		/// <summary>
		/// false is both the default and a sendable value, so only __isset.mandatory_update shows
		/// whether this field was actually received.
		/// </summary>
		private bool _mandatory_update;

		/// <summary>
		/// Callers can test these flags to tell a missing field from an empty or false one, which
		/// the getters alone cannot do.
		/// </summary>
		public PRIDEREN.Service.VersionResponse.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool latest_client_version;
			public bool latest_data_version;
			public bool current_server_version;
			public bool mandatory_update;
		}

		public string Latest_client_version {
			get {
				return _latest_client_version;
			}
			set {
				__isset.latest_client_version = true;
				_latest_client_version = value;
			}
		}

		public string Latest_data_version {
			get {
				return _latest_data_version;
			}
			set {
				__isset.latest_data_version = true;
				_latest_data_version = value;
			}
		}

		public string Current_server_version {
			get {
				return _current_server_version;
			}
			set {
				__isset.current_server_version = true;
				_current_server_version = value;
			}
		}

		public bool Mandatory_update {
			get {
				return _mandatory_update;
			}
			set {
				__isset.mandatory_update = true;
				_mandatory_update = value;
			}
		}

		public VersionResponse() {
		}

		public void Read(Thrift.Protocol.TProtocol iprot) {
			iprot.ReadStructBegin();
			while (true) {
				Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				if (Thrift.Protocol.TType.Stop == field.Type) {
					break;
				}
				// Fields are matched by ID, so they may arrive in any order, and a repeated ID
				// overwrites the earlier value.
				switch (field.ID) {
				case 1:
					// A string field arriving with another wire type is skipped, leaving the
					// property null and its flag false.
					if (field.Type == Thrift.Protocol.TType.String) {
						Latest_client_version = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.String) {
						Latest_data_version = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == Thrift.Protocol.TType.String) {
						Current_server_version = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 4:
					// Without a Bool-typed field 4, Mandatory_update stays false and unflagged.
					if (field.Type == Thrift.Protocol.TType.Bool) {
						Mandatory_update = iprot.ReadBool();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				default:
					Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					break;
				}
				// This runs for every field, including skipped ones, so begin and end calls stay
				// paired.
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("VersionResponse");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// An empty string is non-null, so once assigned it is still written.
			if (Latest_client_version != null && __isset.latest_client_version || forceIsSet) {
				field.Name = "latest_client_version";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Latest_client_version);
				oprot.WriteFieldEnd();
			}
			if (Latest_data_version != null && __isset.latest_data_version || forceIsSet) {
				field.Name = "latest_data_version";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Latest_data_version);
				oprot.WriteFieldEnd();
			}
			if (Current_server_version != null && __isset.current_server_version || forceIsSet) {
				field.Name = "current_server_version";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Current_server_version);
				oprot.WriteFieldEnd();
			}
			// With forceIsSet, every field block runs regardless of its flag.
			if (__isset.mandatory_update || forceIsSet) {
				field.Name = "mandatory_update";
				field.Type = Thrift.Protocol.TType.Bool;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(Mandatory_update);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// For example, with Latest_client_version "a" and Mandatory_update true assigned, the
		/// result is "VersionResponse(Latest_client_version: a, Mandatory_update: True)".
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("VersionResponse(");
			bool firstPass = true;
			if (Latest_client_version != null && __isset.latest_client_version) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Latest_client_version: ");
				sb.Append(Latest_client_version);
			}
			if (Latest_data_version != null && __isset.latest_data_version) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Latest_data_version: ");
				sb.Append(Latest_data_version);
			}
			if (Current_server_version != null && __isset.current_server_version) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Current_server_version: ");
				sb.Append(Current_server_version);
			}
			if (__isset.mandatory_update) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Mandatory_update: ");
				sb.Append(Mandatory_update);
			}
			// The closing parenthesis is added even when nothing was flagged, giving
			// "VersionResponse()".
			sb.Append(")");
			return sb.ToString();
		}
	}
}
