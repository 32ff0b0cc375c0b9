// Replacement for the old synchronous Thrift library's TList.
namespace Thrift.Protocol
{
	public struct TList
	{
		public TList(TType elementType, int count) : this()
		{
			ElementType = elementType;
			Count = count;
		}

		public TType ElementType { get; set; }
		public int Count { get; set; }
	}
}
