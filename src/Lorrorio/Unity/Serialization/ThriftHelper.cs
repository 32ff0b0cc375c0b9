/*
 * Moves Thrift objects between bytes, files or Unity resources, using the chosen protocol type P.
 * Each method builds P by reflection around an in-memory transport, so P needs a public
 * constructor that takes that transport; it then calls the object's Write or Read.
 */
using Thrift.Protocol;
using Thrift.Transport;

using System.IO;
using Thrift;
using System;

namespace Lorrorio.Unity.Serialization
{
	public static class ThriftHelper
	{
		public static byte[] Serialize<P> (TBase thriftObject)
			where P: TProtocol
		{
			using (MemoryStream memoryStream = new MemoryStream ())
			{
				// The input side is null because this transport only writes into memoryStream.
				using (TStreamTransport transportFramd = new TStreamTransport (null, memoryStream))
				{
					using (P protocol = Activator.CreateInstance (typeof (P), transportFramd) as P)
					{
						thriftObject.Write (protocol, false);
						// The bytes are taken before the using blocks dispose the stream.
						byte[] rtrn = memoryStream.ToArray ();

						return rtrn;
					}
				}
			}
		}

		/// <summary>
		/// Extension on byte[] that creates a fresh T and fills it from the buffer.
		/// </summary>
		public static T DeserializeFromByteArray<T,P> (this byte[] bytes)
			where T: class, TBase, new ()
			where P: TProtocol
		{
			using (TMemoryBuffer trans = new TMemoryBuffer(bytes))
			{
				using (P protocol = Activator.CreateInstance (typeof (P), trans) as P)
				{
					T returnObject = new T ();
					returnObject.Read (protocol);

					return returnObject;
				}
			}
		}

		public static T DeserializeFromJSONFile<T> (string filePath)
			where T: class, TBase, new()
		{
			return DeserializeFromFile<T,TJSONProtocol > (filePath);
		}

		public static T DeserializeFromJSONResources<T> (string resourceName)
			where T: class, TBase, new()
		{
			return DeserializeFromResources<T,TJSONProtocol > (resourceName);
		}

		public static T DeserializeFromBinaryResources<T> (string resourceName)
			where T: class, TBase, new()
		{
			return DeserializeFromResources<T,TBinaryProtocol > (resourceName);
		}

		public static T DeserializeFromResources<T,P> (string resourceName)
			where T: class, TBase, new ()
			where P: TProtocol
		{
			// Resources.Load returns null for a missing name, and the as-cast gives null for
			// anything that is not a TextAsset, so either case throws NullReferenceException at
			// file.bytes.
			UnityEngine.TextAsset file = UnityEngine.Resources.Load (resourceName) as UnityEngine.TextAsset;
			using (TMemoryBuffer trans = new TMemoryBuffer(file.bytes))
			{
				using (P protocol = Activator.CreateInstance (typeof (P), trans) as P)
				{
					T returnObject = new T ();
					returnObject.Read (protocol);

					return returnObject;
				}
			}
		}

		public static T DeserializeFromFile<T,P> (string filePath)
			where T: class, TBase, new()
			where P: TProtocol
		{
			byte[] bytes = File.ReadAllBytes (filePath);
			using (TMemoryBuffer trans = new TMemoryBuffer(bytes))
			{
				using (P protocol = Activator.CreateInstance (typeof (P), trans) as P)
				{
					T returnObject = new T ();
					returnObject.Read (protocol);

					return returnObject;
				}
			}
		}
		/// <summary>
		/// Fills and returns the caller's instance rather than a new T.
		/// </summary>
		public static T DeserializeFromFile<T,P> (string filePath, T t)
			where T: class, TBase, new()
			where P: TProtocol
		{
			byte[] bytes = File.ReadAllBytes (filePath);
			using (TMemoryBuffer trans = new TMemoryBuffer(bytes))
			{
				using (P protocol = Activator.CreateInstance (typeof (P), trans) as P)
				{
					t.Read (protocol);

					return t;
				}
			}
		}

		public static void SaveAsJSONTo (string fullpath, TBase thriftObject, bool forceIsSet = false)
		{
			SaveTo<TJSONProtocol > (fullpath, thriftObject, forceIsSet);
		}

		/// <summary>
		/// forceIsSet goes straight to Write; Serialize passes false in that position.
		/// </summary>
		public static void SaveTo<P> (string fullpath, TBase thriftObject, bool forceIsSet = false)
			where P: TProtocol
		{
			using (MemoryStream memoryStream = new MemoryStream ())
			{
				using (TStreamTransport transportFramd = new TStreamTransport (null, memoryStream))
				{
					using (P protocol = Activator.CreateInstance (typeof (P), transportFramd) as P)
					{
						thriftObject.Write (protocol, forceIsSet);
						byte[] rtrn = memoryStream.ToArray ();

						File.WriteAllBytes (fullpath, rtrn);
					}
				}
			}
		}

		/// <summary>
		/// Deep-copies through binary encoding. One stream serves as both input and output, and
		/// rewinding it to 0 after Write lets Read consume what was written.
		/// </summary>
		public static void Copy<T> (T from, T to)
			where T: TBase
		{
			using (MemoryStream memoryStream = new MemoryStream ())
			{
				using (TStreamTransport transportFramd = new TStreamTransport (memoryStream, memoryStream))
				{
					using (TBinaryProtocol protocol = new TBinaryProtocol (transportFramd))
					{
						from.Write (protocol, false);
						memoryStream.Position = 0;
						to.Read (protocol);
					}
				}
			}
		}
	}
}
