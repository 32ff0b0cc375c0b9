// Replacement for the old synchronous Thrift library's TSet.
namespace Thrift.Protocol
{
	public struct TSet
	{
		public TSet(TType elementType, int count) : this()
		{
			ElementType = elementType;
			Count = count;
		}

		public TType ElementType { get; set; }
		public int Count { get; set; }
	}
}
