// Stand-in for the Thrift runtime (Thrift.Protocol): the wire types, headers, Skip and the protocol exception.
namespace Thrift.Protocol
{
	/// <summary>
	/// The standard numbering: the binary protocol writes these values as they are.
	/// </summary>
	public enum TType : byte
	{
		Stop = 0,
		Void = 1,
		Bool = 2,
		Byte = 3,
		Double = 4,
		I16 = 6,
		I32 = 8,
		I64 = 10,
		String = 11,
		Struct = 12,
		Map = 13,
		Set = 14,
		List = 15
	}

	public struct TStruct
	{
		public TStruct(string name)
			: this()
		{
			Name = name;
		}

		public string Name { get; set; }
	}

	/// <summary>
	/// Unlike the Thrift TField, this stub has no constructor taking name, type and id, so a field
	/// is built by setting its properties one by one.
	/// </summary>
	public struct TField
	{
		public string Name { get; set; }
		public TType Type { get; set; }
		public short ID { get; set; }
	}

	public struct TList
	{
		public TList(TType elementType, int count)
			: this()
		{
			ElementType = elementType;
			Count = count;
		}

		public TType ElementType { get; set; }
		public int Count { get; set; }
	}

	public struct TSet
	{
		public TSet(TType elementType, int count)
			: this()
		{
			ElementType = elementType;
			Count = count;
		}

		public TType ElementType { get; set; }
		public int Count { get; set; }
	}

	public struct TMap
	{
		public TMap(TType keyType, TType valueType, int count)
			: this()
		{
			KeyType = keyType;
			ValueType = valueType;
			Count = count;
		}

		public TType KeyType { get; set; }
		public TType ValueType { get; set; }
		public int Count { get; set; }
	}

	public class TProtocolException : TException
	{
		/// <summary>
		/// This stub defines only INVALID_DATA. The Thrift TProtocolException also names other
		/// kinds, such as NEGATIVE_SIZE and BAD_VERSION.
		/// </summary>
		public const int INVALID_DATA = 1;

		protected int type_;

		public TProtocolException(int type)
		{
			type_ = type;
		}

		public TProtocolException(int type, string message)
			: base(message)
		{
			type_ = type;
		}

		public int Type
		{
			get { return type_; }
		}
	}

	public static class TProtocolUtil
	{
		/// <summary>
		/// Reads past one value of the given type, nested values included, and drops it.
		/// </summary>
		public static void Skip(TProtocol prot, TType type)
		{
			switch (type)
			{
				case TType.Bool:
					prot.ReadBool();
					break;
				case TType.Byte:
					prot.ReadByte();
					break;
				case TType.I16:
					prot.ReadI16();
					break;
				case TType.I32:
					prot.ReadI32();
					break;
				case TType.I64:
					prot.ReadI64();
					break;
				case TType.Double:
					prot.ReadDouble();
					break;
				case TType.String:
					prot.ReadBinary();
					break;
				case TType.Struct:
					prot.ReadStructBegin();
					while (true)
					{
						TField field = prot.ReadFieldBegin();
						if (field.Type == TType.Stop)
						{
							break;
						}
						Skip(prot, field.Type);
						prot.ReadFieldEnd();
					}
					prot.ReadStructEnd();
					break;
				case TType.Map:
					TMap map = prot.ReadMapBegin();
					for (int i = 0; i < map.Count; i++)
					{
						Skip(prot, map.KeyType);
						Skip(prot, map.ValueType);
					}
					prot.ReadMapEnd();
					break;
				case TType.Set:
					TSet set = prot.ReadSetBegin();
					for (int i = 0; i < set.Count; i++)
					{
						Skip(prot, set.ElementType);
					}
					prot.ReadSetEnd();
					break;
				case TType.List:
					TList list = prot.ReadListBegin();
					for (int i = 0; i < list.Count; i++)
					{
						Skip(prot, list.ElementType);
					}
					prot.ReadListEnd();
					break;
				default:
					throw new TProtocolException(TProtocolException.INVALID_DATA, "Unknown type " + type);
			}
		}
	}
}
