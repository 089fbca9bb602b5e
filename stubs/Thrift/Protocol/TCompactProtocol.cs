// Stand-in for the Thrift runtime (Thrift.Protocol): the compact wire format with varints and field id deltas.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using Thrift.Transport;

namespace Thrift.Protocol
{
	/// <summary>
	/// Integers are zigzag varints, doubles 8 bytes little-endian. A field header packs the id
	/// delta (1-15) with a 4-bit type, or carries the type alone and the id as a varint; a bool
	/// field keeps its value in that type. Collection headers pack small counts with the type.
	/// </summary>
	public class TCompactProtocol : TProtocol
	{
		// compact types
		private const byte STOP = 0;
		private const byte BOOLEAN_TRUE = 1;
		private const byte BOOLEAN_FALSE = 2;
		private const byte BYTE = 3;
		private const byte I16 = 4;
		private const byte I32 = 5;
		private const byte I64 = 6;
		private const byte DOUBLE = 7;
		private const byte BINARY = 8;
		private const byte LIST = 9;
		private const byte SET = 10;
		private const byte MAP = 11;
		private const byte STRUCT = 12;

		// indexed by TType
		private static readonly byte[] compactTypes = { STOP, STOP, BOOLEAN_TRUE, BYTE, DOUBLE, STOP, I16, STOP, I32, STOP, I64, BINARY, STRUCT, MAP, SET, LIST };
		// indexed by compact type
		private static readonly TType[] ttypes = { TType.Stop, TType.Bool, TType.Bool, TType.Byte, TType.I16, TType.I32, TType.I64, TType.Double, TType.String, TType.List, TType.Set, TType.Map, TType.Struct };

		private Stack<short> lastFieldStack = new Stack<short>();
		private short lastFieldId = 0;

		// a bool field's header waits for its value
		private TField? booleanField = null;
		// a bool field's value read with its header
		private bool? boolValue = null;

		private byte[] buf = new byte[10];

		public TCompactProtocol(TTransport trans)
			: base(trans)
		{
		}

		private void WriteRawByte(byte b)
		{
			buf[0] = b;
			trans.Write(buf, 0, 1);
		}

		private void WriteVarint32(uint n)
		{
			int i = 0;
			while ((n & ~0x7Fu) != 0)
			{
				buf[i++] = (byte)((n & 0x7F) | 0x80);
				n >>= 7;
			}
			buf[i++] = (byte)n;
			trans.Write(buf, 0, i);
		}

		private void WriteVarint64(ulong n)
		{
			int i = 0;
			while ((n & ~0x7FUL) != 0)
			{
				buf[i++] = (byte)((n & 0x7F) | 0x80);
				n >>= 7;
			}
			buf[i++] = (byte)n;
			trans.Write(buf, 0, i);
		}

		private void WriteCollectionBegin(TType elemType, int size)
		{
			if (size <= 14)
			{
				WriteRawByte((byte)(size << 4 | compactTypes[(int)elemType]));
			}
			else
			{
				WriteRawByte((byte)(0xF0 | compactTypes[(int)elemType]));
				WriteVarint32((uint)size);
			}
		}

		private void WriteFieldHeader(TField field, byte type)
		{
			if (field.ID > lastFieldId && field.ID - lastFieldId <= 15)
			{
				WriteRawByte((byte)((field.ID - lastFieldId) << 4 | type));
			}
			else
			{
				WriteRawByte(type);
				WriteI16(field.ID);
			}
			lastFieldId = field.ID;
		}

		public override void WriteStructBegin(TStruct struc)
		{
			lastFieldStack.Push(lastFieldId);
			lastFieldId = 0;
		}

		public override void WriteStructEnd()
		{
			lastFieldId = lastFieldStack.Pop();
		}

		public override void WriteFieldBegin(TField field)
		{
			if (field.Type == TType.Bool)
			{
				booleanField = field;
			}
			else
			{
				WriteFieldHeader(field, compactTypes[(int)field.Type]);
			}
		}

		public override void WriteFieldEnd()
		{
		}

		public override void WriteFieldStop()
		{
			WriteRawByte(STOP);
		}

		public override void WriteMapBegin(TMap map)
		{
			if (map.Count == 0)
			{
				WriteRawByte(0);
			}
			else
			{
				WriteVarint32((uint)map.Count);
				WriteRawByte((byte)(compactTypes[(int)map.KeyType] << 4 | compactTypes[(int)map.ValueType]));
			}
		}

		public override void WriteMapEnd()
		{
		}

		public override void WriteListBegin(TList list)
		{
			WriteCollectionBegin(list.ElementType, list.Count);
		}

		public override void WriteListEnd()
		{
		}

		public override void WriteSetBegin(TSet set)
		{
			WriteCollectionBegin(set.ElementType, set.Count);
		}

		public override void WriteSetEnd()
		{
		}

		public override void WriteBool(bool b)
		{
			if (booleanField != null)
			{
				WriteFieldHeader(booleanField.Value, b ? BOOLEAN_TRUE : BOOLEAN_FALSE);
				booleanField = null;
			}
			else
			{
				WriteRawByte(b ? BOOLEAN_TRUE : BOOLEAN_FALSE);
			}
		}

		public override void WriteByte(sbyte b)
		{
			WriteRawByte((byte)b);
		}

		public override void WriteI16(short i16)
		{
			WriteI32(i16);
		}

		public override void WriteI32(int i32)
		{
			WriteVarint32((uint)((i32 << 1) ^ (i32 >> 31)));
		}

		public override void WriteI64(long i64)
		{
			WriteVarint64((ulong)((i64 << 1) ^ (i64 >> 63)));
		}

		public override void WriteDouble(double d)
		{
			BinaryPrimitives.WriteInt64LittleEndian(buf, BitConverter.DoubleToInt64Bits(d));
			trans.Write(buf, 0, 8);
		}

		public override void WriteBinary(byte[] b)
		{
			WriteVarint32((uint)b.Length);
			trans.Write(b, 0, b.Length);
		}

		private byte ReadRawByte()
		{
			trans.ReadAll(buf, 0, 1);
			return buf[0];
		}

		private ulong ReadVarint64()
		{
			int shift = 0;
			ulong result = 0;
			while (true)
			{
				byte b = ReadRawByte();
				result |= (ulong)(b & 0x7F) << shift;
				if ((b & 0x80) == 0)
				{
					return result;
				}
				shift += 7;
			}
		}

		private TType GetTType(int type)
		{
			if (type >= ttypes.Length)
			{
				throw new TProtocolException(TProtocolException.INVALID_DATA, "Unknown compact type " + type);
			}
			return ttypes[type];
		}

		private int ReadCollectionBegin(out TType elemType)
		{
			byte sizeAndType = ReadRawByte();
			int size = sizeAndType >> 4 & 0x0F;
			if (size == 15)
			{
				size = (int)ReadVarint64();
			}
			elemType = GetTType(sizeAndType & 0x0F);
			return size;
		}

		public override TStruct ReadStructBegin()
		{
			lastFieldStack.Push(lastFieldId);
			lastFieldId = 0;
			return new TStruct();
		}

		public override void ReadStructEnd()
		{
			lastFieldId = lastFieldStack.Pop();
		}

		public override TField ReadFieldBegin()
		{
			byte type = ReadRawByte();
			TField field = new TField();
			if (type == STOP)
			{
				field.Type = TType.Stop;
				return field;
			}
			int delta = type >> 4 & 0x0F;
			field.ID = delta == 0 ? ReadI16() : (short)(lastFieldId + delta);
			field.Type = GetTType(type & 0x0F);
			if (field.Type == TType.Bool)
			{
				boolValue = (type & 0x0F) == BOOLEAN_TRUE;
			}
			lastFieldId = field.ID;
			return field;
		}

		public override void ReadFieldEnd()
		{
		}

		public override TMap ReadMapBegin()
		{
			int size = (int)ReadVarint64();
			byte keyAndValueType = size == 0 ? (byte)0 : ReadRawByte();
			return new TMap(GetTType(keyAndValueType >> 4), GetTType(keyAndValueType & 0x0F), size);
		}

		public override void ReadMapEnd()
		{
		}

		public override TList ReadListBegin()
		{
			TType elemType;
			int size = ReadCollectionBegin(out elemType);
			return new TList(elemType, size);
		}

		public override void ReadListEnd()
		{
		}

		public override TSet ReadSetBegin()
		{
			TType elemType;
			int size = ReadCollectionBegin(out elemType);
			return new TSet(elemType, size);
		}

		public override void ReadSetEnd()
		{
		}

		public override bool ReadBool()
		{
			if (boolValue != null)
			{
				bool result = boolValue.Value;
				boolValue = null;
				return result;
			}
			return ReadRawByte() == BOOLEAN_TRUE;
		}

		public override sbyte ReadByte()
		{
			return (sbyte)ReadRawByte();
		}

		public override short ReadI16()
		{
			return (short)ReadI32();
		}

		public override int ReadI32()
		{
			uint n = (uint)ReadVarint64();
			return (int)(n >> 1) ^ -(int)(n & 1);
		}

		public override long ReadI64()
		{
			ulong n = ReadVarint64();
			return (long)(n >> 1) ^ -(long)(n & 1);
		}

		public override double ReadDouble()
		{
			trans.ReadAll(buf, 0, 8);
			return BitConverter.Int64BitsToDouble(BinaryPrimitives.ReadInt64LittleEndian(buf));
		}

		public override byte[] ReadBinary()
		{
			byte[] b = new byte[(int)ReadVarint64()];
			trans.ReadAll(b, 0, b.Length);
			return b;
		}
	}
}
