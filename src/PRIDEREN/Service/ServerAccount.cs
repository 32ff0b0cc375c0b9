/*
 * Carries an account id, a session token, an identifier and a new-account flag, and reads or
 * writes them as a Thrift struct. Each setter marks its field in __isset. Read assigns through
 * those setters, Write emits only the marked fields (or all of them with forceIsSet), and ToString
 * prints the marked ones. Fields 1 to 4 have fixed IDs and wire types that Read and Write must
 * share.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The account the server logged in, with its session token.
	/// </summary>
	[System.Serializable]
	public class ServerAccount : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private int _account_id;

		private string _token;

		private string _identifier;

		private bool _is_new;

		/// <summary>
		/// Presence flags, none set after the constructor. Setting Is_new to false still marks it,
		/// so that false is sent by Write.
		/// </summary>
		public PRIDEREN.Service.ServerAccount.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool account_id;
			public bool token;
			public bool identifier;
			public bool is_new;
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

		public string Token {
			get {
				return _token;
			}
			set {
				__isset.token = true;
				_token = value;
			}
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

		public bool Is_new {
			get {
				return _is_new;
			}
			set {
				__isset.is_new = true;
				_is_new = value;
			}
		}

		public ServerAccount() {
		}

		/// <summary>
		/// Loops field by field until Stop. An ID with the wrong wire type is skipped; for example,
		/// Account_id sent as a string leaves Account_id at 0 with its flag false. Unrecognised IDs
		/// are skipped the same way.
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
						Token = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == Thrift.Protocol.TType.String) {
						Identifier = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 4:
					if (field.Type == Thrift.Protocol.TType.Bool) {
						Is_new = iprot.ReadBool();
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
		/// Writes fields 1 to 4 in ID order, then Stop. With forceIsSet every field is written,
		/// including ones never assigned.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServerAccount");
			oprot.WriteStructBegin(struc);
			// This single TField is reused, and each block resets its Name, Type and ID.
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.account_id || forceIsSet) {
				field.Name = "account_id";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Account_id);
				oprot.WriteFieldEnd();
			}
			// Since && binds before ||, the token needs both a non-null value and its flag unless
			// forceIsSet is true. The identifier check below works the same way.
			if (Token != null && __isset.token || forceIsSet) {
				field.Name = "token";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Token);
				oprot.WriteFieldEnd();
			}
			if (Identifier != null && __isset.identifier || forceIsSet) {
				field.Name = "identifier";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Identifier);
				oprot.WriteFieldEnd();
			}
			if (__isset.is_new || forceIsSet) {
				field.Name = "is_new";
				field.Type = Thrift.Protocol.TType.Bool;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(Is_new);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Prints the marked fields only, joined by ", ". A token or identifier that is flagged but
		/// null is left out. With only Account_id = 7 and Is_new = true the result is
		/// "ServerAccount(Account_id: 7, Is_new: True)".
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServerAccount(");
			bool firstPass = true;
			if (__isset.account_id) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Account_id: ");
				sb.Append(Account_id);
			}
			if (Token != null && __isset.token) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Token: ");
				sb.Append(Token);
			}
			if (Identifier != null && __isset.identifier) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Identifier: ");
				sb.Append(Identifier);
			}
			if (__isset.is_new) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Is_new: ");
				sb.Append(Is_new);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
