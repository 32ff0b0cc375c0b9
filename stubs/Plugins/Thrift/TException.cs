// Replacement for the old synchronous Thrift library's TException (the served ApacheThrift package is async only).
using System;

namespace Thrift
{
	public class TException : Exception
	{
		public TException()
		{
		}

		public TException(string message) : base(message)
		{
		}
	}
}
