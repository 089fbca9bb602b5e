// Stand-in for the Thrift runtime (Thrift.Protocol): the binary wire format, big-endian and fixed-width.
using System;
using System.Buffers.Binary;
using Thrift.Transport;

namespace Thrift.Protocol
{
	/// <summary>
	/// Field headers are the type byte and the 16-bit id; collections carry their type bytes and a
	/// 32-bit count; strings a 32-bit length. No message calls are made, so no version header.
	/// </summary>
	public class TBinaryProtocol : TProtocol
	{
		private byte[] buf = new byte[8];

		/// <summary>
		/// Takes only the transport. The Thrift TBinaryProtocol also offers strictRead and
		/// strictWrite flags, but they govern only message headers, which this stub never writes or
		/// reads.
		/// </summary>
		public TBinaryProtocol(TTransport trans)
			: base(trans)
		{
		}

		public override void WriteStructBegin(TStruct struc)
		{
		}

		public override void WriteStructEnd()
		{
		}

		public override void WriteFieldBegin(TField field)
		{
			WriteByte((sbyte)field.Type);
			WriteI16(field.ID);
		}

		public override void WriteFieldEnd()
		{
		}

		public override void WriteFieldStop()
		{
			WriteByte((sbyte)TType.Stop);
		}

		public override void WriteMapBegin(TMap map)
		{
			WriteByte((sbyte)map.KeyType);
			WriteByte((sbyte)map.ValueType);
			WriteI32(map.Count);
		}

		public override void WriteMapEnd()
		{
		}

		public override void WriteListBegin(TList list)
		{
			WriteByte((sbyte)list.ElementType);
			WriteI32(list.Count);
		}

		public override void WriteListEnd()
		{
		}

		public override void WriteSetBegin(TSet set)
		{
			WriteByte((sbyte)set.ElementType);
			WriteI32(set.Count);
		}

		public override void WriteSetEnd()
		{
		}

		public override void WriteBool(bool b)
		{
			WriteByte(b ? (sbyte)1 : (sbyte)0);
		}

		public override void WriteByte(sbyte b)
		{
			buf[0] = (byte)b;
			trans.Write(buf, 0, 1);
		}

		public override void WriteI16(short i16)
		{
			BinaryPrimitives.WriteInt16BigEndian(buf, i16);
			trans.Write(buf, 0, 2);
		}

		public override void WriteI32(int i32)
		{
			BinaryPrimitives.WriteInt32BigEndian(buf, i32);
			trans.Write(buf, 0, 4);
		}

		public override void WriteI64(long i64)
		{
			BinaryPrimitives.WriteInt64BigEndian(buf, i64);
			trans.Write(buf, 0, 8);
		}

		public override void WriteDouble(double d)
		{
			WriteI64(BitConverter.DoubleToInt64Bits(d));
		}

		public override void WriteBinary(byte[] b)
		{
			WriteI32(b.Length);
			trans.Write(b, 0, b.Length);
		}

		public override TStruct ReadStructBegin()
		{
			return new TStruct();
		}

		public override void ReadStructEnd()
		{
		}

		public override TField ReadFieldBegin()
		{
			TField field = new TField();
			field.Type = (TType)ReadByte();
			if (field.Type != TType.Stop)
			{
				field.ID = ReadI16();
			}
			return field;
		}

		public override void ReadFieldEnd()
		{
		}

		public override TMap ReadMapBegin()
		{
			TType keyType = (TType)ReadByte();
			TType valueType = (TType)ReadByte();
			return new TMap(keyType, valueType, ReadI32());
		}

		public override void ReadMapEnd()
		{
		}

		public override TList ReadListBegin()
		{
			TType elementType = (TType)ReadByte();
			return new TList(elementType, ReadI32());
		}

		public override void ReadListEnd()
		{
		}

		public override TSet ReadSetBegin()
		{
			TType elementType = (TType)ReadByte();
			return new TSet(elementType, ReadI32());
		}

		public override void ReadSetEnd()
		{
		}

		public override bool ReadBool()
		{
			return ReadByte() == 1;
		}

		public override sbyte ReadByte()
		{
			trans.ReadAll(buf, 0, 1);
			return (sbyte)buf[0];
		}

		public override short ReadI16()
		{
			trans.ReadAll(buf, 0, 2);
			return BinaryPrimitives.ReadInt16BigEndian(buf);
		}

		public override int ReadI32()
		{
			trans.ReadAll(buf, 0, 4);
			return BinaryPrimitives.ReadInt32BigEndian(buf);
		}

		public override long ReadI64()
		{
			trans.ReadAll(buf, 0, 8);
			return BinaryPrimitives.ReadInt64BigEndian(buf);
		}

		public override double ReadDouble()
		{
			return BitConverter.Int64BitsToDouble(ReadI64());
		}

		public override byte[] ReadBinary()
		{
			byte[] b = new byte[ReadI32()];
			trans.ReadAll(b, 0, b.Length);
			return b;
		}
	}
}
