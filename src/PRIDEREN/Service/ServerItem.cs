/*
 * Describes one inventory entry using four strings: an id, a type, a static id and a properties
 * string. Read fills them from fields 1 to 4 when each arrives as a string and skips anything
 * else. Write sends each under the same ID only if it was assigned and is non-null, and ToString
 * prints the same present fields. Because every field is a string, both null and never-set keep a
 * field off the wire, so a reader cannot tell them apart.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// One inventory item: its type (card, planeswalker, deck, ...), static id and its info as JSON.
	/// </summary>
	[System.Serializable]
	public class ServerItem : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private string _id;

		private string _type;

		private string _static_id;

		private string _properties;

		/// <summary>
		/// A flag turns on whenever its setter runs, even with null. Write and ToString also
		/// require a non-null string before using the field.
		/// </summary>
		public PRIDEREN.Service.ServerItem.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool id;
			public bool type;
			public bool static_id;
			public bool properties;
		}

		public string Id {
			get {
				return _id;
			}
			set {
				__isset.id = true;
				_id = value;
			}
		}

		public string Type {
			get {
				return _type;
			}
			set {
				__isset.type = true;
				_type = value;
			}
		}

		public string Static_id {
			get {
				return _static_id;
			}
			set {
				__isset.static_id = true;
				_static_id = value;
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

		public ServerItem() {
		}

		public void Read(Thrift.Protocol.TProtocol iprot) {
			iprot.ReadStructBegin();
			while (true) {
				Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				if (Thrift.Protocol.TType.Stop == field.Type) {
					break;
				}
				// IDs 1 to 4 all expect String, and a mismatched type is skipped. For example,
				// field 2 arriving as I32 is skipped, and Type stays null with its flag off.
				switch (field.ID) {
				case 1:
					if (field.Type == Thrift.Protocol.TType.String) {
						Id = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.String) {
						Type = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == Thrift.Protocol.TType.String) {
						Static_id = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 4:
					if (field.Type == Thrift.Protocol.TType.String) {
						// Properties keeps the raw string as read; nothing here parses it.
						Properties = iprot.ReadString();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServerItem");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// For example, with Id set to "a" and Type assigned null, both flags are true, but
			// only field 1 is written because Type fails the null check.
			if (Id != null && __isset.id || forceIsSet) {
				field.Name = "id";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Id);
				oprot.WriteFieldEnd();
			}
			if (Type != null && __isset.type || forceIsSet) {
				field.Name = "type";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Type);
				oprot.WriteFieldEnd();
			}
			if (Static_id != null && __isset.static_id || forceIsSet) {
				field.Name = "static_id";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Static_id);
				oprot.WriteFieldEnd();
			}
			if (Properties != null && __isset.properties || forceIsSet) {
				field.Name = "properties";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Properties);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Fields print in the same order Write uses, joined with ", " after the first. For
		/// example, Id "a" and Static_id "b" give ServerItem(Id: a, Static_id: b).
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServerItem(");
			bool firstPass = true;
			if (Id != null && __isset.id) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Id: ");
				sb.Append(Id);
			}
			if (Type != null && __isset.type) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Type: ");
				sb.Append(Type);
			}
			if (Static_id != null && __isset.static_id) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Static_id: ");
				sb.Append(Static_id);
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
