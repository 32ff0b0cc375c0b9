/*
 * Extension helpers that serialize Thrift objects to bytes with the binary protocol and read bytes
 * back into an existing instance. The read methods fill and return the same object passed in,
 * disposing the protocol and then the memory buffer once reading is done.
 */
using Lorrorio.Unity.Serialization;
using Thrift.Protocol;
using Thrift.Transport;
using UnityEngine;

namespace PRIDEREN.Service
{
	public static class TBaseExtension
	{
		public static byte[] ToByteArray(this TBase t)
		{
			return ThriftHelper.Serialize<TBinaryProtocol>(t);
		}

	    public static T FromByteArray<T>(this T t, byte[] bytes) where T : class, TBase, new()
		{
            using (TMemoryBuffer memory = new TMemoryBuffer(bytes))
            {
                using (TBinaryProtocol protocol = new TBinaryProtocol(memory))
                {
                    t.Read(protocol);
                    return t;
                }
            }
		}

		public static TBase FromByteArrayGeneric(TBase t, byte[] bytes)
		{
            using (TMemoryBuffer memory = new TMemoryBuffer(bytes))
            {
                using (TBinaryProtocol protocol = new TBinaryProtocol(memory))
                {
                    t.Read(protocol);
                    return t;
                }
            }
		}
	}
}
