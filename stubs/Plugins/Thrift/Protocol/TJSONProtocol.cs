// Replacement for the old synchronous Thrift library's TJSONProtocol: Thrift's JSON encoding
// ({"id":{"type":value}} structs, ["type",count,...] lists, ["key","value",count,{...}] maps).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Thrift.Transport;

namespace Thrift.Protocol
{
	public class TJSONProtocol : TProtocol
	{
		private static readonly string[] TypeNames = { null, null, "tf", "i8", "dbl", null, "i16", null, "i32", null, "i64", "str", "rec", "map", "set", "lst" };

		private readonly Stack<JSONBaseContext> contextStack = new Stack<JSONBaseContext>();
		private JSONBaseContext context;
		private readonly byte[] one = new byte[1];
		private bool hasPeek;
		private byte peeked;

		public TJSONProtocol(TTransport trans) : base(trans)
		{
			context = new JSONBaseContext(this);
		}

		private static TType GetTypeIDForTypeName(byte[] name)
		{
			string s = Encoding.UTF8.GetString(name);
			int i = Array.IndexOf(TypeNames, s);
			if (i < 0)
			{
				// An unknown type name throws a plain TException here, where Thrift's
				// TJSONProtocol throws a TProtocolException, so a handler that catches only
				// TProtocolException will miss it.
				throw new TException("Unrecognized type: " + s);
			}
			return (TType)i;
		}

		private void PushContext(JSONBaseContext c)
		{
			contextStack.Push(context);
			context = c;
		}

		private void PopContext()
		{
			context = contextStack.Pop();
		}

		private void WriteRaw(string s)
		{
			trans.Write(Encoding.UTF8.GetBytes(s));
		}

		private byte ReadRaw()
		{
			if (hasPeek)
			{
				hasPeek = false;
				return peeked;
			}
			trans.ReadAll(one, 0, 1);
			return one[0];
		}

		private byte Peek()
		{
			if (!hasPeek)
			{
				trans.ReadAll(one, 0, 1);
				peeked = one[0];
				hasPeek = true;
			}
			return peeked;
		}

		private void ReadSyntaxChar(char ch)
		{
			byte b = ReadRaw();
			if (b != ch)
			{
				// A wrong syntax character also throws a plain TException, where Thrift throws a
				// TProtocolException for invalid data.
				throw new TException("Unexpected character: " + (char)b + ", expected " + ch);
			}
		}

		// Writing

		private void WriteJSONString(byte[] b)
		{
			context.Write();
			var sb = new MemoryStream();
			sb.WriteByte((byte)'"');
			foreach (byte c in b)
			{
				string esc = null;
				switch (c)
				{
					case (byte)'"': esc = "\\\""; break;
					case (byte)'\\': esc = "\\\\"; break;
					case (byte)'\b': esc = "\\b"; break;
					case (byte)'\t': esc = "\\t"; break;
					case (byte)'\n': esc = "\\n"; break;
					case (byte)'\f': esc = "\\f"; break;
					case (byte)'\r': esc = "\\r"; break;
					default:
						if (c < 0x20)
						{
							esc = "\\u00" + c.ToString("x2");
						}
						break;
				}
				if (esc == null)
				{
					sb.WriteByte(c);
				}
				else
				{
					byte[] e = Encoding.ASCII.GetBytes(esc);
					sb.Write(e, 0, e.Length);
				}
			}
			sb.WriteByte((byte)'"');
			trans.Write(sb.ToArray());
		}

		private void WriteJSONString(string s)
		{
			WriteJSONString(Encoding.UTF8.GetBytes(s));
		}

		private void WriteJSONInteger(long num)
		{
			context.Write();
			string str = num.ToString(CultureInfo.InvariantCulture);
			WriteRaw(context.EscapeNumbers() ? "\"" + str + "\"" : str);
		}

		private void WriteJSONDouble(double num)
		{
			context.Write();
			string str = num.ToString("G17", CultureInfo.InvariantCulture);
			bool special = double.IsNaN(num) || double.IsInfinity(num);
			WriteRaw(special || context.EscapeNumbers() ? "\"" + str + "\"" : str);
		}

		private void WriteJSONObjectStart()
		{
			context.Write();
			WriteRaw("{");
			PushContext(new JSONPairContext(this));
		}

		private void WriteJSONObjectEnd()
		{
			PopContext();
			WriteRaw("}");
		}

		private void WriteJSONArrayStart()
		{
			context.Write();
			WriteRaw("[");
			PushContext(new JSONListContext(this));
		}

		private void WriteJSONArrayEnd()
		{
			PopContext();
			WriteRaw("]");
		}

		public override void WriteStructBegin(TStruct struc) { WriteJSONObjectStart(); }
		public override void WriteStructEnd() { WriteJSONObjectEnd(); }

		public override void WriteFieldBegin(TField field)
		{
			WriteJSONInteger(field.ID);
			WriteJSONObjectStart();
			// A type with no name in TypeNames gives null, so encoding it throws
			// ArgumentNullException instead of Thrift's TProtocolException, and a type code above
			// 15 throws IndexOutOfRangeException.
			WriteJSONString(TypeNames[(int)field.Type]);
		}

		public override void WriteFieldEnd() { WriteJSONObjectEnd(); }
		public override void WriteFieldStop() { }

		public override void WriteMapBegin(TMap map)
		{
			WriteJSONArrayStart();
			WriteJSONString(TypeNames[(int)map.KeyType]);
			WriteJSONString(TypeNames[(int)map.ValueType]);
			WriteJSONInteger(map.Count);
			WriteJSONObjectStart();
		}

		public override void WriteMapEnd()
		{
			WriteJSONObjectEnd();
			WriteJSONArrayEnd();
		}

		public override void WriteListBegin(TList list)
		{
			WriteJSONArrayStart();
			WriteJSONString(TypeNames[(int)list.ElementType]);
			WriteJSONInteger(list.Count);
		}

		public override void WriteListEnd() { WriteJSONArrayEnd(); }

		public override void WriteSetBegin(TSet set)
		{
			WriteJSONArrayStart();
			WriteJSONString(TypeNames[(int)set.ElementType]);
			WriteJSONInteger(set.Count);
		}

		public override void WriteSetEnd() { WriteJSONArrayEnd(); }
		public override void WriteBool(bool b) { WriteJSONInteger(b ? 1 : 0); }
		public override void WriteByte(sbyte b) { WriteJSONInteger(b); }
		public override void WriteI16(short i16) { WriteJSONInteger(i16); }
		public override void WriteI32(int i32) { WriteJSONInteger(i32); }
		public override void WriteI64(long i64) { WriteJSONInteger(i64); }
		public override void WriteDouble(double d) { WriteJSONDouble(d); }
		public override void WriteString(string s) { WriteJSONString(s); }

		public override void WriteBinary(byte[] b)
		{
			context.Write();
			// Base64 without padding, as Thrift writes it.
			WriteRaw("\"" + Convert.ToBase64String(b).TrimEnd('=') + "\"");
		}

		// Reading

		private byte[] ReadJSONString(bool skipContext)
		{
			if (!skipContext)
			{
				context.Read();
			}
			ReadSyntaxChar('"');
			var buffer = new MemoryStream();
			while (true)
			{
				byte ch = ReadRaw();
				if (ch == (byte)'"')
				{
					break;
				}
				if (ch != (byte)'\\')
				{
					buffer.WriteByte(ch);
					continue;
				}
				ch = ReadRaw();
				char c;
				switch ((char)ch)
				{
					case '"': c = '"'; break;
					case '\\': c = '\\'; break;
					case '/': c = '/'; break;
					case 'b': c = '\b'; break;
					case 'f': c = '\f'; break;
					case 'n': c = '\n'; break;
					case 'r': c = '\r'; break;
					case 't': c = '\t'; break;
					case 'u': c = ReadHexChar(); break;
					default: throw new TException("Expected control char");
				}
				string s = c.ToString();
				if (char.IsHighSurrogate(c))
				{
					ReadSyntaxChar('\\');
					ReadSyntaxChar('u');
					s += ReadHexChar();
				}
				byte[] u = Encoding.UTF8.GetBytes(s);
				buffer.Write(u, 0, u.Length);
			}
			return buffer.ToArray();
		}

		private char ReadHexChar()
		{
			var hex = new byte[4];
			for (int i = 0; i < 4; i++)
			{
				hex[i] = ReadRaw();
			}
			return (char)int.Parse(Encoding.ASCII.GetString(hex), NumberStyles.HexNumber);
		}

		private string ReadJSONNumericChars()
		{
			var sb = new StringBuilder();
			while (true)
			{
				char c = (char)Peek();
				if ("+-.0123456789Ee".IndexOf(c) < 0)
				{
					break;
				}
				sb.Append((char)ReadRaw());
			}
			return sb.ToString();
		}

		private long ReadJSONInteger()
		{
			context.Read();
			bool escape = context.EscapeNumbers();
			if (escape)
			{
				ReadSyntaxChar('"');
			}
			string str = ReadJSONNumericChars();
			if (escape)
			{
				ReadSyntaxChar('"');
			}
			// Malformed digits surface as long.Parse's own FormatException, where Thrift turns
			// that FormatException into a TProtocolException.
			return long.Parse(str, CultureInfo.InvariantCulture);
		}

		private double ReadJSONDouble()
		{
			context.Read();
			// Any quoted number is accepted here, and so is an unquoted number in a key position.
			// Thrift rejects a quoted ordinary number outside keys, allowing only the NaN and
			// infinity forms there, and it requires quotes around numbers used as keys.
			if (Peek() == (byte)'"')
			{
				return double.Parse(Encoding.UTF8.GetString(ReadJSONString(true)), CultureInfo.InvariantCulture);
			}
			return double.Parse(ReadJSONNumericChars(), CultureInfo.InvariantCulture);
		}

		private void ReadJSONObjectStart()
		{
			context.Read();
			ReadSyntaxChar('{');
			PushContext(new JSONPairContext(this));
		}

		private void ReadJSONObjectEnd()
		{
			ReadSyntaxChar('}');
			PopContext();
		}

		private void ReadJSONArrayStart()
		{
			context.Read();
			ReadSyntaxChar('[');
			PushContext(new JSONListContext(this));
		}

		private void ReadJSONArrayEnd()
		{
			ReadSyntaxChar(']');
			PopContext();
		}

		public override TStruct ReadStructBegin()
		{
			ReadJSONObjectStart();
			return new TStruct();
		}

		public override void ReadStructEnd() { ReadJSONObjectEnd(); }

		public override TField ReadFieldBegin()
		{
			TField field = new TField();
			if (Peek() == (byte)'}')
			{
				field.Type = TType.Stop;
			}
			else
			{
				field.ID = (short)ReadJSONInteger();
				ReadJSONObjectStart();
				field.Type = GetTypeIDForTypeName(ReadJSONString(false));
			}
			return field;
		}

		public override void ReadFieldEnd() { ReadJSONObjectEnd(); }

		public override TMap ReadMapBegin()
		{
			ReadJSONArrayStart();
			TType keyType = GetTypeIDForTypeName(ReadJSONString(false));
			TType valueType = GetTypeIDForTypeName(ReadJSONString(false));
			int count = (int)ReadJSONInteger();
			ReadJSONObjectStart();
			return new TMap(keyType, valueType, count);
		}

		public override void ReadMapEnd()
		{
			ReadJSONObjectEnd();
			ReadJSONArrayEnd();
		}

		public override TList ReadListBegin()
		{
			ReadJSONArrayStart();
			TType elementType = GetTypeIDForTypeName(ReadJSONString(false));
			return new TList(elementType, (int)ReadJSONInteger());
		}

		public override void ReadListEnd() { ReadJSONArrayEnd(); }

		public override TSet ReadSetBegin()
		{
			ReadJSONArrayStart();
			TType elementType = GetTypeIDForTypeName(ReadJSONString(false));
			return new TSet(elementType, (int)ReadJSONInteger());
		}

		public override void ReadSetEnd() { ReadJSONArrayEnd(); }
		public override bool ReadBool() { return ReadJSONInteger() != 0; }
		public override sbyte ReadByte() { return (sbyte)ReadJSONInteger(); }
		public override short ReadI16() { return (short)ReadJSONInteger(); }
		public override int ReadI32() { return (int)ReadJSONInteger(); }
		public override long ReadI64() { return ReadJSONInteger(); }
		public override double ReadDouble() { return ReadJSONDouble(); }

		public override string ReadString()
		{
			return Encoding.UTF8.GetString(ReadJSONString(false));
		}

		public override byte[] ReadBinary()
		{
			string base64 = Encoding.ASCII.GetString(ReadJSONString(false)).TrimEnd('=');
			return Convert.FromBase64String(base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '='));
		}

		// The separators between values: none at the top, commas in a list, and colon/comma by turns in an object.
		private class JSONBaseContext
		{
			protected readonly TJSONProtocol proto;

			public JSONBaseContext(TJSONProtocol proto)
			{
				this.proto = proto;
			}

			public virtual void Write() { }
			public virtual void Read() { }
			public virtual bool EscapeNumbers() { return false; }
		}

		private class JSONListContext : JSONBaseContext
		{
			private bool first = true;

			public JSONListContext(TJSONProtocol proto) : base(proto) { }

			public override void Write()
			{
				if (first) { first = false; } else { proto.WriteRaw(","); }
			}

			public override void Read()
			{
				if (first) { first = false; } else { proto.ReadSyntaxChar(','); }
			}
		}

		private class JSONPairContext : JSONBaseContext
		{
			private bool first = true;
			private bool colon = true;

			public JSONPairContext(TJSONProtocol proto) : base(proto) { }

			public override void Write()
			{
				if (first) { first = false; colon = true; }
				else { proto.WriteRaw(colon ? ":" : ","); colon = !colon; }
			}

			public override void Read()
			{
				if (first) { first = false; colon = true; }
				else { proto.ReadSyntaxChar(colon ? ':' : ','); colon = !colon; }
			}

			// Keys (the value before each colon) are strings in JSON, so numbers there are quoted.
			public override bool EscapeNumbers() { return colon; }
		}
	}
}
