/*
 * Carries a guild's new name (field 1), privacy flag (field 2), icon id (field 3) and a token id
 * string (field 4) over a Thrift protocol. Each setter turns on its __isset flag. Read fills the
 * properties through the setters and skips unknown or mistyped fields; Write emits set fields in
 * ID order and then the stop field; ToString lists the same set fields. Because each field is
 * flagged on its own, a request can carry only some of the four. Read then leaves an omitted
 * field's flag off, so it can be told apart from a field sent with a default value.
 */
using System.Collections.Generic;

namespace PRIDEREN.Guilds {
	/// <summary>
	/// New name, visibility and icon of a guild, paid with an edit token.
	/// </summary>
	[System.Serializable]
	public class ModifyGuildRequest : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private string _name;

		private bool _isPrivate;

		private string _iconId;

		private string _tokenId;

		public PRIDEREN.Guilds.ModifyGuildRequest.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool name;
			public bool isPrivate;
			public bool iconId;
			public bool tokenId;
		}

		public string Name {
			get {
				return _name;
			}
			set {
				__isset.name = true;
				_name = value;
			}
		}

		public bool IsPrivate {
			get {
				return _isPrivate;
			}
			set {
				__isset.isPrivate = true;
				_isPrivate = value;
			}
		}

		public string IconId {
			get {
				return _iconId;
			}
			set {
				__isset.iconId = true;
				_iconId = value;
			}
		}

		public string TokenId {
			get {
				return _tokenId;
			}
			set {
				__isset.tokenId = true;
				_tokenId = value;
			}
		}

		public ModifyGuildRequest() {
		}

		/// <summary>
		/// Fields are handled in stream order, not ID order. A duplicated ID overwrites the earlier
		/// value, and fields absent from the stream keep what the instance held before.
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
						Name = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.Bool) {
						IsPrivate = iprot.ReadBool();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == Thrift.Protocol.TType.String) {
						IconId = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 4:
					if (field.Type == Thrift.Protocol.TType.String) {
						TokenId = iprot.ReadString();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ModifyGuildRequest");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (Name != null && __isset.name || forceIsSet) {
				field.Name = "name";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Name);
				oprot.WriteFieldEnd();
			}
			// IsPrivate is written when flagged, even if it is false. When it is not flagged it is
			// omitted, and Read on the receiving instance leaves its flag off.
			if (__isset.isPrivate || forceIsSet) {
				field.Name = "isPrivate";
				field.Type = Thrift.Protocol.TType.Bool;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(IsPrivate);
				oprot.WriteFieldEnd();
			}
			if (IconId != null && __isset.iconId || forceIsSet) {
				field.Name = "iconId";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(IconId);
				oprot.WriteFieldEnd();
			}
			// TokenId follows the other strings: it is written when non-null and flagged, or when
			// forced.
			if (TokenId != null && __isset.tokenId || forceIsSet) {
				field.Name = "tokenId";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(TokenId);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// With Name G and TokenId t set, this returns ModifyGuildRequest(Name: G, TokenId: t). The
		/// ", " separator appears only before entries after the first.
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("ModifyGuildRequest(");
			bool firstPass = true;
			if (Name != null && __isset.name) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Name: ");
				sb.Append(Name);
			}
			if (__isset.isPrivate) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("IsPrivate: ");
				sb.Append(IsPrivate);
			}
			if (IconId != null && __isset.iconId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("IconId: ");
				sb.Append(IconId);
			}
			if (TokenId != null && __isset.tokenId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("TokenId: ");
				sb.Append(TokenId);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
