/*
 * A request with no fields of its own. Read skips every incoming field until the Stop marker,
 * Write emits an empty struct holding just the Stop marker, and ToString always returns
 * "JoinGuildRequest()".
 */
namespace PRIDEREN.Guilds {
	[System.Serializable]
	public class JoinGuildRequest : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {

		public JoinGuildRequest() {
		}

		public void Read(Thrift.Protocol.TProtocol iprot) {
			iprot.ReadStructBegin();
			while (true) {
				Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				if (Thrift.Protocol.TType.Stop == field.Type) {
					break;
				}
				// Any field sent, whatever its ID, is consumed and dropped.
				Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("JoinGuildRequest");
			oprot.WriteStructBegin(struc);
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("JoinGuildRequest(");
			sb.Append(")");
			return sb.ToString();
		}
	}
}
