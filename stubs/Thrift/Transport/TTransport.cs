// Stand-in for the Thrift runtime (Thrift.Transport): the byte transports under the protocols.
using System.IO;

namespace Thrift.Transport
{
	public abstract class TTransport
	{
		public abstract int Read(byte[] buf, int off, int len);

		public abstract void Write(byte[] buf, int off, int len);

		/// <summary>
		/// Reads exactly len bytes; running out of input throws EndOfStreamException.
		/// </summary>
		public int ReadAll(byte[] buf, int off, int len)
		{
			int got = 0;
			while (got < len)
			{
				int ret = Read(buf, off + got, len - got);
				if (ret <= 0)
				{
					throw new EndOfStreamException("Cannot read, remote side has closed");
				}
				got += ret;
			}
			return got;
		}
	}

	/// <summary>
	/// Reads from one stream and writes to another; either may be null when only one way is used.
	/// </summary>
	public class TStreamTransport : TTransport
	{
		protected Stream inputStream;
		protected Stream outputStream;

		public TStreamTransport(Stream inputStream, Stream outputStream)
		{
			this.inputStream = inputStream;
			this.outputStream = outputStream;
		}

		public override int Read(byte[] buf, int off, int len)
		{
			return inputStream.Read(buf, off, len);
		}

		public override void Write(byte[] buf, int off, int len)
		{
			outputStream.Write(buf, off, len);
		}
	}
}
