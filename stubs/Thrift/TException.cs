// Stand-in for the Thrift runtime (Thrift): the base of the Thrift exceptions.
using System;

namespace Thrift
{
	public class TException : Exception
	{
		public TException()
		{
		}

		public TException(string message)
			: base(message)
		{
		}
	}
}
