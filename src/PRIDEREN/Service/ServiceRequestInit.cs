/*
 * Carries the five strings of a sign-in request and converts them to and from a Thrift protocol
 * under field IDs 1 to 5. The five strings are identifier, platform, Facebook token, application
 * id and password. Setters record presence in __isset, and Read goes through the setters, so only
 * fields that arrived with the String type become present. Write and ToString then include just
 * the present, non-null fields in ID order, unless Write is told to force all five.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// Login or token request: guest id and password, or Facebook id and token.
	/// </summary>
	[System.Serializable]
	public class ServiceRequestInit : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private string _identifier;

		private string _platform;

		private string _facebook_token;

		private string _application_id;

		private string _password;

		/// <summary>
		/// One presence flag per field, all false on a new instance. Read and the setters only ever
		/// turn flags on. Reusing an instance for a second Read therefore keeps earlier values for
		/// any fields the second message lacks.
		/// </summary>
		public PRIDEREN.Service.ServiceRequestInit.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool identifier;
			public bool platform;
			public bool facebook_token;
			public bool application_id;
			public bool password;
		}

		public string Identifier {
			get {
				return _identifier;
			}
			set {
				__isset.identifier = true;
				_identifier = value;
			}
		}

		public string Platform {
			get {
				return _platform;
			}
			set {
				__isset.platform = true;
				_platform = value;
			}
		}

		public string Facebook_token {
			get {
				return _facebook_token;
			}
			set {
				__isset.facebook_token = true;
				_facebook_token = value;
			}
		}

		public string Application_id {
			get {
				return _application_id;
			}
			set {
				__isset.application_id = true;
				_application_id = value;
			}
		}

		public string Password {
			get {
				return _password;
			}
			set {
				__isset.password = true;
				_password = value;
			}
		}

		public ServiceRequestInit() {
		}

		/// <summary>
		/// Each loop iteration reads one field header and dispatches on its numeric ID, not its
		/// name. A field with a known ID but a type other than String is skipped like an unknown
		/// one. A mismatched field thus leaves its property as it was and unflagged instead of
		/// stopping the read.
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
					if (field.Type == Thrift.Protocol.TType.String) {
						Identifier = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.String) {
						Platform = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == Thrift.Protocol.TType.String) {
						Facebook_token = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 4:
					if (field.Type == Thrift.Protocol.TType.String) {
						Application_id = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 5:
					if (field.Type == Thrift.Protocol.TType.String) {
						Password = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				// IDs outside 1 to 5 are skipped, so a message carrying extra fields still reads
				// through to its Stop marker.
				default:
					Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					break;
				}
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		/// <summary>
		/// The single TField is refilled with name, type and ID before each WriteFieldBegin. Fields
		/// go out in ID order 1 to 5. With forceIsSet all five are written even if they were never
		/// assigned.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceRequestInit");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// Because && binds tighter than ||, forceIsSet overrides both tests. Without it, a
			// field assigned null has its flag raised but is still left out.
			if (Identifier != null && __isset.identifier || forceIsSet) {
				field.Name = "identifier";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Identifier);
				oprot.WriteFieldEnd();
			}
			if (Platform != null && __isset.platform || forceIsSet) {
				field.Name = "platform";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Platform);
				oprot.WriteFieldEnd();
			}
			if (Facebook_token != null && __isset.facebook_token || forceIsSet) {
				field.Name = "facebook_token";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Facebook_token);
				oprot.WriteFieldEnd();
			}
			if (Application_id != null && __isset.application_id || forceIsSet) {
				field.Name = "application_id";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Application_id);
				oprot.WriteFieldEnd();
			}
			if (Password != null && __isset.password || forceIsSet) {
				field.Name = "password";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 5;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Password);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Builds a one-line description, with firstPass keeping the separator off the front. With
		/// Identifier "g1" and Platform "p" set, it gives ServiceRequestInit(Identifier: g1,
		/// Platform: p).
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceRequestInit(");
			bool firstPass = true;
			if (Identifier != null && __isset.identifier) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Identifier: ");
				sb.Append(Identifier);
			}
			if (Platform != null && __isset.platform) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Platform: ");
				sb.Append(Platform);
			}
			if (Facebook_token != null && __isset.facebook_token) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Facebook_token: ");
				sb.Append(Facebook_token);
			}
			if (Application_id != null && __isset.application_id) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Application_id: ");
				sb.Append(Application_id);
			}
			if (Password != null && __isset.password) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Password: ");
				sb.Append(Password);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
