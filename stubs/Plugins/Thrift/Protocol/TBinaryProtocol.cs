// Replacement for the old synchronous Thrift library's TBinaryProtocol: Thrift's binary encoding, big-endian.
using System;
using Thrift.Transport;

namespace Thrift.Protocol
{
	public class TBinaryProtocol : TProtocol
	{
		private readonly byte[] buf = new byte[8];

		public TBinaryProtocol(TTransport trans) : base(trans)
		{
		}

		public override void WriteStructBegin(TStruct struc) { }
		public override void WriteStructEnd() { }

		public override void WriteFieldBegin(TField field)
		{
			WriteByte((sbyte)field.Type);
			WriteI16(field.ID);
		}

		public override void WriteFieldEnd() { }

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

		public override void WriteMapEnd() { }

		public override void WriteListBegin(TList list)
		{
			WriteByte((sbyte)list.ElementType);
			WriteI32(list.Count);
		}

		public override void WriteListEnd() { }

		public override void WriteSetBegin(TSet set)
		{
			WriteByte((sbyte)set.ElementType);
			WriteI32(set.Count);
		}

		public override void WriteSetEnd() { }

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
			WriteBigEndian(i16, 2);
		}

		public override void WriteI32(int i32)
		{
			WriteBigEndian(i32, 4);
		}

		public override void WriteI64(long i64)
		{
			WriteBigEndian(i64, 8);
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

		private void WriteBigEndian(long value, int size)
		{
			for (int i = 0; i < size; i++)
			{
				buf[i] = (byte)(value >> (8 * (size - 1 - i)));
			}
			trans.Write(buf, 0, size);
		}

		private long ReadBigEndian(int size)
		{
			trans.ReadAll(buf, 0, size);
			long value = 0;
			for (int i = 0; i < size; i++)
			{
				value = (value << 8) | buf[i];
			}
			return value;
		}

		public override TStruct ReadStructBegin()
		{
			return new TStruct();
		}

		public override void ReadStructEnd() { }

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

		public override void ReadFieldEnd() { }

		public override TMap ReadMapBegin()
		{
			TType keyType = (TType)ReadByte();
			TType valueType = (TType)ReadByte();
			return new TMap(keyType, valueType, ReadI32());
		}

		public override void ReadMapEnd() { }

		public override TList ReadListBegin()
		{
			TType elementType = (TType)ReadByte();
			return new TList(elementType, ReadI32());
		}

		public override void ReadListEnd() { }

		public override TSet ReadSetBegin()
		{
			TType elementType = (TType)ReadByte();
			return new TSet(elementType, ReadI32());
		}

		public override void ReadSetEnd() { }

		public override bool ReadBool()
		{
			return ReadByte() == 1;
		}

		public override sbyte ReadByte()
		{
			return (sbyte)ReadBigEndian(1);
		}

		public override short ReadI16()
		{
			return (short)ReadBigEndian(2);
		}

		public override int ReadI32()
		{
			return (int)ReadBigEndian(4);
		}

		public override long ReadI64()
		{
			return ReadBigEndian(8);
		}

		public override double ReadDouble()
		{
			return BitConverter.Int64BitsToDouble(ReadI64());
		}

		public override byte[] ReadBinary()
		{
			int size = ReadI32();
			byte[] b = new byte[size];
			trans.ReadAll(b, 0, size);
			return b;
		}
	}
}
