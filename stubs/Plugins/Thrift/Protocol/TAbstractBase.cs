// Replacement for the old synchronous Thrift library's TAbstractBase, with the Write form the generated structs declare.
namespace Thrift.Protocol
{
	public interface TAbstractBase
	{
		void Write(TProtocol oprot, bool forceIsSet = false);
	}
}
