/*
 * Carries an identifier and a password string across a Thrift protocol as fields 1 and 2. Setting
 * either property raises its __isset flag. Write sends only flagged, non-null strings unless
 * forced. Read restores them through the setters, so the flags follow the stream.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// Guest credentials made by the server.
	/// </summary>
	[System.Serializable]
	public class ServiceResponseGenerateCredential : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private string _identifier;

		private string _password;

		/// <summary>
		/// Flags go up in the setters and are never lowered here, so assigning null keeps a flag
		/// raised while Write and ToString skip the value.
		/// </summary>
		public PRIDEREN.Service.ServiceResponseGenerateCredential.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool identifier;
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

		public string Password {
			get {
				return _password;
			}
			set {
				__isset.password = true;
				_password = value;
			}
		}

		public ServiceResponseGenerateCredential() {
		}

		/// <summary>
		/// Loops until Stop, decoding fields 1 and 2 only when they are typed String; other types
		/// and IDs are skipped so later fields still line up.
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
						Password = iprot.ReadString();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceResponseGenerateCredential");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// Parsed as (Identifier != null && flag) || forceIsSet. The two strings are written
			// independently, so either may appear without the other.
			if (Identifier != null && __isset.identifier || forceIsSet) {
				field.Name = "identifier";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Identifier);
				oprot.WriteFieldEnd();
			}
			if (Password != null && __isset.password || forceIsSet) {
				field.Name = "password";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Password);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Includes each flagged, non-null string as plain text in field order, with a comma before
		/// every entry but the first.
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceResponseGenerateCredential(");
			bool firstPass = true;
			if (Identifier != null && __isset.identifier) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Identifier: ");
				sb.Append(Identifier);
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
