// Game-server stand-in: writes what the client's MsgPack.BoxingPacker and MsgPackHelper.Uncompress
// read. MessagePack of the old spec (strings as raw: fixraw/raw16/raw32, no str8 or bin), framed as
// one flag byte and then every byte XOR 0x9A, zlib (RFC 1950) compressed unless the flag is 0x9A.
using System;
using System.Buffers;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Text;
using MessagePack;

namespace GameServer.Wire
{
	internal static class MsgPack
	{
		public static byte[] Pack(object value)
		{
			var buffer = new ArrayBufferWriter<byte>();
			var writer = new MessagePackWriter(buffer);
			writer.OldSpec = true;
			Write(ref writer, value);
			writer.Flush();
			return buffer.WrittenSpan.ToArray();
		}

		static void Write(ref MessagePackWriter writer, object value)
		{
			switch (value) {
			case null: throw new ArgumentException("the client reads no nil");
			case string s: writer.WriteString(Encoding.UTF8.GetBytes(s)); return;
			case byte[] raw: writer.WriteString(raw); return;
			case bool b: writer.Write(b ? 1 : 0); return;
			case ulong u: writer.Write(u); return;
			case uint u: writer.Write((ulong)u); return;
			case int or long or short or byte or sbyte or ushort: writer.Write(Convert.ToInt64(value)); return;
			case float f: writer.Write(f); return;
			case double d: writer.Write(d); return;
			case Rec rec: Write(ref writer, rec.ToWire()); return;
			case ICollection list:
				writer.WriteArrayHeader(list.Count);
				foreach (object item in list) {
					Write(ref writer, item);
				}
				return;
			}
			throw new ArgumentException("can't pack " + value.GetType());
		}

		/// <summary>
		/// The framing of MsgPackHelper.Uncompress: flag 0 (compressed), then zlib XOR 0x9A.
		/// </summary>
		public static byte[] Frame(byte[] packed)
		{
			var zipped = new MemoryStream();
			using (var z = new ZLibStream(zipped, CompressionLevel.Fastest, true)) {
				z.Write(packed, 0, packed.Length);
			}
			byte[] body = zipped.ToArray();
			byte[] ret = new byte[body.Length + 1];
			ret[0] = 0;
			for (int i = 0; i < body.Length; i++) {
				ret[i + 1] = (byte)(body[i] ^ 0x9A);
			}
			return ret;
		}
	}
}
