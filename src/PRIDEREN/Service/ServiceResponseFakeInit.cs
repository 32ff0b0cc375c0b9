/*
 * Carries two strings, created_at and disabled_at, across a Thrift protocol as fields 1 and 2.
 * Setters raise __isset flags that Write consults. Read fills both strings through the same
 * setters, so a decoded object flags exactly the strings present in the stream.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// Whether an account exists, without logging in: its creation and disable dates.
	/// </summary>
	[System.Serializable]
	public class ServiceResponseFakeInit : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		/// <summary>
		/// Both values stay as the strings received; nothing here parses or checks their format.
		/// </summary>
		private string _created_at;

		private string _disabled_at;

		public PRIDEREN.Service.ServiceResponseFakeInit.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool created_at;
			public bool disabled_at;
		}

		public string Created_at {
			get {
				return _created_at;
			}
			set {
				__isset.created_at = true;
				_created_at = value;
			}
		}

		public string Disabled_at {
			get {
				return _disabled_at;
			}
			set {
				__isset.disabled_at = true;
				_disabled_at = value;
			}
		}

		public ServiceResponseFakeInit() {
		}

		/// <summary>
		/// Reads until Stop. A field 1 or 2 that isn't of type String is skipped, leaving that
		/// property and its flag as they were.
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
						Created_at = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.String) {
						Disabled_at = iprot.ReadString();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceResponseFakeInit");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// Binds as (non-null and flagged) or forceIsSet; an empty string is non-null and so is
			// still written.
			if (Created_at != null && __isset.created_at || forceIsSet) {
				field.Name = "created_at";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Created_at);
				oprot.WriteFieldEnd();
			}
			// Example: with only Disabled_at set, Write emits field 2 and Stop, and Read on a
			// fresh object leaves Created_at null with its flag down.
			if (Disabled_at != null && __isset.disabled_at || forceIsSet) {
				field.Name = "disabled_at";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Disabled_at);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Shows only flagged, non-null values; a string that was set and then cleared to null is
		/// left out even though its flag stays raised.
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceResponseFakeInit(");
			bool firstPass = true;
			if (Created_at != null && __isset.created_at) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Created_at: ");
				sb.Append(Created_at);
			}
			if (Disabled_at != null && __isset.disabled_at) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Disabled_at: ");
				sb.Append(Disabled_at);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
