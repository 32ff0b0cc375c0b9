/*
 * Carries the options for a craft call: format, color and rarity as enum values sent as 32-bit
 * integers, and a no-duplicates flag sent as a bool. Setters raise an isset flag for each field.
 * Write sends only flagged fields, and Read restores both the values and the flags, so a receiver
 * can tell an option left at its default from one explicitly set to that value.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// Crafts a booster.
	/// </summary>
	[System.Serializable]
	public class CraftRequest : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private PRIDEREN.Data.FormatType _format;

		private PRIDEREN.Data.ManaColor _color;

		private PRIDEREN.Data.Rarity _rarity;

		private bool _noDuplicates;

		/// <summary>
		/// These fields are value types with no null state, so the flags are the only record of
		/// whether an option was given.
		/// </summary>
		public PRIDEREN.Service.CraftRequest.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool format;
			public bool color;
			public bool rarity;
			public bool noDuplicates;
		}

		public PRIDEREN.Data.FormatType Format {
			get {
				return _format;
			}
			set {
				__isset.format = true;
				_format = value;
			}
		}

		public PRIDEREN.Data.ManaColor Color {
			get {
				return _color;
			}
			set {
				__isset.color = true;
				_color = value;
			}
		}

		public PRIDEREN.Data.Rarity Rarity {
			get {
				return _rarity;
			}
			set {
				__isset.rarity = true;
				_rarity = value;
			}
		}

		public bool NoDuplicates {
			get {
				return _noDuplicates;
			}
			set {
				__isset.noDuplicates = true;
				_noDuplicates = value;
			}
		}

		public CraftRequest() {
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
					if (field.Type == Thrift.Protocol.TType.I32) {
						// The int is cast to the enum without a range check, so a number that has
						// no named member is kept as is.
						Format = (PRIDEREN.Data.FormatType)iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.I32) {
						Color = (PRIDEREN.Data.ManaColor)iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == Thrift.Protocol.TType.I32) {
						Rarity = (PRIDEREN.Data.Rarity)iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 4:
					// Wire type Bool is required. A mismatched type is skipped, and NoDuplicates
					// keeps its previous value and flag.
					if (field.Type == Thrift.Protocol.TType.Bool) {
						NoDuplicates = iprot.ReadBool();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("CraftRequest");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// Each option is written on its flag alone. For example, Rarity set to default(Rarity)
			// is still sent when its flag is on, while an unset rarity is omitted even though it
			// also reads as that default.
			if (__isset.format || forceIsSet) {
				field.Name = "format";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				// The enum is sent as its underlying integer, which matches the ReadI32 and cast
				// in Read.
				oprot.WriteI32((int)Format);
				oprot.WriteFieldEnd();
			}
			if (__isset.color || forceIsSet) {
				field.Name = "color";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32((int)Color);
				oprot.WriteFieldEnd();
			}
			if (__isset.rarity || forceIsSet) {
				field.Name = "rarity";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32((int)Rarity);
				oprot.WriteFieldEnd();
			}
			if (__isset.noDuplicates || forceIsSet) {
				field.Name = "noDuplicates";
				field.Type = Thrift.Protocol.TType.Bool;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(NoDuplicates);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Only flagged options are listed, in field order. Enums print by member name through
		/// their own ToString, or as the bare number when the value is undefined.
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("CraftRequest(");
			bool firstPass = true;
			if (__isset.format) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Format: ");
				sb.Append(Format);
			}
			if (__isset.color) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Color: ");
				sb.Append(Color);
			}
			if (__isset.rarity) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Rarity: ");
				sb.Append(Rarity);
			}
			if (__isset.noDuplicates) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("NoDuplicates: ");
				sb.Append(NoDuplicates);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
