/*
 * Defines a struct without fields. Read consumes and discards whatever fields arrive up to the
 * Stop marker, Write emits only the struct markers and Stop, and ToString returns "LogEntry()".
 */
namespace PRIDEREN.Guilds {
	[System.Serializable]
	public class LogEntry : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {

		public LogEntry() {
		}

		public void Read(Thrift.Protocol.TProtocol iprot) {
			iprot.ReadStructBegin();
			while (true) {
				Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				if (Thrift.Protocol.TType.Stop == field.Type) {
					break;
				}
				// Skip uses the wire type to know how much to consume, which keeps the reader in
				// step even across unknown nested structs or lists.
				Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("LogEntry");
			oprot.WriteStructBegin(struc);
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("LogEntry(");
			sb.Append(")");
			return sb.ToString();
		}
	}
}
