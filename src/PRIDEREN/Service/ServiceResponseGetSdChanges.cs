using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The static data changes since a version.
	/// </summary>
	[System.Serializable]
	public class ServiceResponseGetSdChanges : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private int _version;

		private List<string> _changes;

		public PRIDEREN.Service.ServiceResponseGetSdChanges.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool version;
			public bool changes;
		}

		public int Version {
			get {
				return _version;
			}
			set {
				__isset.version = true;
				_version = value;
			}
		}

		public List<string> Changes {
			get {
				return _changes;
			}
			set {
				__isset.changes = true;
				_changes = value;
			}
		}

		public ServiceResponseGetSdChanges() {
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
						Version = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.List) {
						Changes = new List<string>();
						Thrift.Protocol.TList _list38 = iprot.ReadListBegin();
						for (int _i38 = 0; _i38 < _list38.Count; ++_i38) {
							string _elem38;
							_elem38 = iprot.ReadString();
							Changes.Add(_elem38);
						}
						iprot.ReadListEnd();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceResponseGetSdChanges");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.version || forceIsSet) {
				field.Name = "version";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Version);
				oprot.WriteFieldEnd();
			}
			if (Changes != null && __isset.changes || forceIsSet) {
				field.Name = "changes";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, Changes.Count));
				foreach (string _iter38 in Changes) {
					oprot.WriteString(_iter38);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceResponseGetSdChanges(");
			bool firstPass = true;
			if (__isset.version) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Version: ");
				sb.Append(Version);
			}
			if (Changes != null && __isset.changes) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Changes: ");
				sb.Append(Changes);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
