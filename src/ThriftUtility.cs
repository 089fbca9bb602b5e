using System.IO;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Request and response bodies travel in Thrift's binary protocol.
/// </summary>
public static class ThriftUtility
{
	public static byte[] SerializeBinary(TAbstractBase msg)
	{
		MemoryStream stream = new MemoryStream();
		TProtocol protocol = new TBinaryProtocol(new TStreamTransport(null, stream));
		msg.Write(protocol);
		return stream.ToArray();
	}

	/// <summary>
	/// Throws when the bytes end before the struct does.
	/// </summary>
	public static T DeserializeBinary<T>(byte[] bytes) where T : TBase, new()
	{
		MemoryStream stream = new MemoryStream(bytes);
		TProtocol protocol = new TBinaryProtocol(new TStreamTransport(stream, null));
		T msg = new T();
		msg.Read(protocol);
		return msg;
	}
}
