// Replacement for the old synchronous Thrift library's TField.
namespace Thrift.Protocol
{
	public struct TField
	{
		public TField(string name, TType type, short id) : this()
		{
			Name = name;
			Type = type;
			ID = id;
		}

		public string Name { get; set; }
		public TType Type { get; set; }
		public short ID { get; set; }
	}
}
