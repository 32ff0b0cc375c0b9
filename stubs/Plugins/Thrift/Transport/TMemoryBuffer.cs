// Replacement for the old synchronous Thrift library's TMemoryBuffer: a transport over bytes in memory.
using System.IO;

namespace Thrift.Transport
{
	public class TMemoryBuffer : TTransport
	{
		private readonly MemoryStream byteStream;

		public TMemoryBuffer()
		{
			byteStream = new MemoryStream();
		}

		public TMemoryBuffer(byte[] buf)
		{
			byteStream = new MemoryStream(buf);
		}

		public override bool IsOpen
		{
			get { return true; }
		}

		public override void Open()
		{
		}

		public override void Close()
		{
		}

		public override int Read(byte[] buf, int off, int len)
		{
			return byteStream.Read(buf, off, len);
		}

		public override void Write(byte[] buf, int off, int len)
		{
			byteStream.Write(buf, off, len);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				byteStream.Dispose();
			}
		}
	}
}
