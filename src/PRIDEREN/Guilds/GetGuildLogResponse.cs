using System.Collections.Generic;

namespace PRIDEREN.Guilds {
	/// <summary>
	/// A page of a guild's log.
	/// </summary>
	[System.Serializable]
	public class GetGuildLogResponse : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private List<PRIDEREN.Guilds.LogEntry> _logs;

		public PRIDEREN.Guilds.GetGuildLogResponse.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool logs;
		}

		public List<PRIDEREN.Guilds.LogEntry> Logs {
			get {
				return _logs;
			}
			set {
				__isset.logs = true;
				_logs = value;
			}
		}

		public GetGuildLogResponse() {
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
					if (field.Type == Thrift.Protocol.TType.List) {
						Logs = new List<PRIDEREN.Guilds.LogEntry>();
						Thrift.Protocol.TList _list251 = iprot.ReadListBegin();
						for (int _i251 = 0; _i251 < _list251.Count; ++_i251) {
							PRIDEREN.Guilds.LogEntry _elem251;
							_elem251 = new PRIDEREN.Guilds.LogEntry();
							_elem251.Read(iprot);
							Logs.Add(_elem251);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("GetGuildLogResponse");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (Logs != null && __isset.logs || forceIsSet) {
				field.Name = "logs";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Logs.Count));
				foreach (PRIDEREN.Guilds.LogEntry _iter251 in Logs) {
					_iter251.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("GetGuildLogResponse(");
			bool firstPass = true;
			if (Logs != null && __isset.logs) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Logs: ");
				sb.Append(Logs);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
