// Replacement for the old synchronous Thrift library's TBase.
namespace Thrift.Protocol
{
	public interface TBase : TAbstractBase
	{
		void Read(TProtocol iprot);
	}
}
