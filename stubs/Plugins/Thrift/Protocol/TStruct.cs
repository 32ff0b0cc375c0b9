// Replacement for the old synchronous Thrift library's TStruct.
namespace Thrift.Protocol
{
	public struct TStruct
	{
		public TStruct(string name) : this()
		{
			Name = name;
		}

		public string Name { get; set; }
	}
}
