// Stand-in for MsgPack.BoxingPacker of the old MessagePack library (src/MsgPack/TypePrefixes.cs is
// from it), which no registry serves. The NuGet package MessagePack 2.5.307 does the coding.
// Pack writes the old spec: strings and byte arrays as raw (FixRaw, Raw16, Raw32), never str8 or bin.
// Unpack gives arrays as object[], maps as Dictionary<object,object>, raw, str and bin as byte[],
// integers boxed as the type their prefix names, Float as float, Double as double, bools and nil.
using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using MessagePack;

namespace MsgPack
{
	public class BoxingPacker
	{
		public byte[] Pack(object o)
		{
			ArrayBufferWriter<byte> buffer = new ArrayBufferWriter<byte>();
			MessagePackWriter writer = new MessagePackWriter(buffer);
			writer.OldSpec = true;
			Pack(ref writer, o);
			writer.Flush();
			return buffer.WrittenSpan.ToArray();
		}

		public object Unpack(byte[] buf)
		{
			MessagePackReader reader = new MessagePackReader(buf);
			return Unpack(ref reader);
		}

		static void Pack(ref MessagePackWriter writer, object o)
		{
			if (o == null)
			{
				writer.WriteNil();
				return;
			}
			switch (Type.GetTypeCode(o.GetType()))
			{
			case TypeCode.Boolean:
				writer.Write((bool)o);
				return;
			case TypeCode.SByte:
			case TypeCode.Int16:
			case TypeCode.Int32:
			case TypeCode.Int64:
				writer.Write(Convert.ToInt64(o));
				return;
			case TypeCode.Byte:
			case TypeCode.UInt16:
			case TypeCode.UInt32:
			case TypeCode.UInt64:
				writer.Write(Convert.ToUInt64(o));
				return;
			case TypeCode.Single:
				writer.Write((float)o);
				return;
			case TypeCode.Double:
				writer.Write((double)o);
				return;
			case TypeCode.String:
				writer.WriteString(Encoding.UTF8.GetBytes((string)o));
				return;
			}
			byte[] raw = o as byte[];
			if (raw != null)
			{
				// OldSpec turns the bin header into a raw one.
				writer.Write(raw);
				return;
			}
			IDictionary map = o as IDictionary;
			if (map != null)
			{
				writer.WriteMapHeader(map.Count);
				foreach (DictionaryEntry e in map)
				{
					Pack(ref writer, e.Key);
					Pack(ref writer, e.Value);
				}
				return;
			}
			ICollection array = o as ICollection;
			if (array != null)
			{
				writer.WriteArrayHeader(array.Count);
				foreach (object e in array)
				{
					Pack(ref writer, e);
				}
				return;
			}
			throw new ArgumentException("BoxingPacker can't pack " + o.GetType());
		}

		static object Unpack(ref MessagePackReader reader)
		{
			switch (reader.NextMessagePackType)
			{
			case MessagePackType.Nil:
				reader.ReadNil();
				return null;
			case MessagePackType.Boolean:
				return reader.ReadBoolean();
			case MessagePackType.Integer:
				switch (reader.NextCode)
				{
				case MessagePackCode.UInt8:  return reader.ReadByte();
				case MessagePackCode.UInt16: return reader.ReadUInt16();
				case MessagePackCode.UInt32: return reader.ReadUInt32();
				case MessagePackCode.UInt64: return reader.ReadUInt64();
				case MessagePackCode.Int8:   return reader.ReadSByte();
				case MessagePackCode.Int16:  return reader.ReadInt16();
				case MessagePackCode.Int64:  return reader.ReadInt64();
				default:                     return reader.ReadInt32();	// Int32 and the fix numbers
				}
			case MessagePackType.Float:
				if (reader.NextCode == MessagePackCode.Float32)
				{
					return reader.ReadSingle();
				}
				return reader.ReadDouble();
			case MessagePackType.String:
				return reader.ReadStringSequence().Value.ToArray();
			case MessagePackType.Binary:
				return reader.ReadBytes().Value.ToArray();
			case MessagePackType.Array:
			{
				object[] array = new object[reader.ReadArrayHeader()];
				for (int i = 0; i < array.Length; i++)
				{
					array[i] = Unpack(ref reader);
				}
				return array;
			}
			case MessagePackType.Map:
			{
				int count = reader.ReadMapHeader();
				Dictionary<object, object> map = new Dictionary<object, object>(count);
				for (int i = 0; i < count; i++)
				{
					object key = Unpack(ref reader);
					map[key] = Unpack(ref reader);
				}
				return map;
			}
			}
			throw new FormatException("BoxingPacker can't unpack the prefix 0x" + reader.NextCode.ToString("X2"));
		}
	}
}
