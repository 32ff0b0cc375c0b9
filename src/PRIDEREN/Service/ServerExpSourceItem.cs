/*
 * Wraps a single ServerExpSourceData as struct field 1 so it can sit in ServerExpItem's list. Read
 * builds a new ServerExpSourceData and lets it consume the nested struct from the same protocol.
 * Write passes the protocol to that object's Write between field begin and field end.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// One item that gained experience.
	/// </summary>
	[System.Serializable]
	public class ServerExpSourceItem : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private ServerExpSourceData _sourceData;

		public PRIDEREN.Service.ServerExpSourceItem.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool sourceData;
		}

		public ServerExpSourceData SourceData {
			get {
				return _sourceData;
			}
			set {
				__isset.sourceData = true;
				_sourceData = value;
			}
		}

		public ServerExpSourceItem() {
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
					if (field.Type == Thrift.Protocol.TType.Struct) {
						// The object is assigned before its Read, so the flag is on as soon as
						// field 1 is seen. A repeated field 1 replaces the earlier object.
						SourceData = new ServerExpSourceData();
						SourceData.Read(iprot);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServerExpSourceItem");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (SourceData != null && __isset.sourceData || forceIsSet) {
				field.Name = "sourceData";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				// The nested struct is written under its own flags, because forceIsSet is not
				// passed on.
				SourceData.Write(oprot);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServerExpSourceItem(");
			bool firstPass = true;
			if (SourceData != null && __isset.sourceData) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("SourceData: ");
				// Appending calls ServerExpSourceData.ToString, which nests the output, for
				// example ServerExpSourceItem(SourceData: ServerExpSourceData(Xp_received: 10)).
				sb.Append(SourceData);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
