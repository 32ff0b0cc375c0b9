/*
 * Holds a platform string and a Facebook token for a migration request and serializes them as
 * Thrift fields 1 and 2. Setters mark presence and Read assigns through them. Write and ToString
 * skip any field that is unset or null, so a request may carry either field, both, or neither.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// Moves the account to Facebook.
	/// </summary>
	[System.Serializable]
	public class ServiceRequestMigrate : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private string _platform;

		private string _facebook_token;

		/// <summary>
		/// Flags start false and are raised by the property setters; nothing here clears them.
		/// </summary>
		public PRIDEREN.Service.ServiceRequestMigrate.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool platform;
			public bool facebook_token;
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

		public ServiceRequestMigrate() {
		}

		/// <summary>
		/// Reading stops at the Stop field. Platform and token are taken only when String typed. A
		/// mismatched type or an unknown ID is skipped, and the matching property keeps its prior
		/// value.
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
						Platform = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.String) {
						Facebook_token = iprot.ReadString();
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
		/// With neither field set, the output is an empty struct followed by the stop marker.
		/// forceIsSet writes both fields regardless of their flags.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceRequestMigrate");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (Platform != null && __isset.platform || forceIsSet) {
				field.Name = "platform";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Platform);
				oprot.WriteFieldEnd();
			}
			if (Facebook_token != null && __isset.facebook_token || forceIsSet) {
				field.Name = "facebook_token";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Facebook_token);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Prints ServiceRequestMigrate() when nothing is present, and otherwise only the fields
		/// that are flagged and non-null.
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceRequestMigrate(");
			bool firstPass = true;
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
			sb.Append(")");
			return sb.ToString();
		}
	}
}
