namespace MsgPack
{
	/// <summary>
	/// These are MessagePack marker bytes. For the fixed-size forms, the low bits of the marker
	/// byte also hold a value or length.
	/// </summary>
	public enum TypePrefixes : byte
	{
		PositiveFixNum = 0x00, //.. 0x7F  (01111111)
		/// <summary>
		/// The low 4 bits give the entry count, so 0x83 is a map with 3 entries.
		/// </summary>
		FixMap = 0x80, //.. 0x8F 2**4
		FixArray = 0x90, //.. 0x9F 2**4 N = 0 to 15
		/// <summary>
		/// The low 5 bits give the byte length, so 0xA5 introduces 5 raw bytes.
		/// </summary>
		FixRaw = 0xA0, //.. 0xBF // 2**5  N = 0 to 31

		/// <summary>
		/// 0xC1 is left unassigned between Nil and False.
		/// </summary>
		Nil = 0xC0,
		False = 0xC2,
		True = 0xC3,

		Float = 0xCA,
		Double  = 0xCB,

		UInt8  = 0xCC,
		UInt16 = 0xCD,
		UInt32 = 0xCE,
		UInt64 = 0xCF,

		Int8  = 0xD0,
		Int16 = 0xD1, 
		Int32 = 0xD2, 
		Int64 = 0xD3,

		Raw16 = 0xDA, 
		Raw32 = 0xDB, 		
		Array16 = 0xDC, 
		Array32 = 0xDD,
		Map16 = 0xDE,
		Map32 = 0xDF,
		
		NegativeFixNum = 0xE0, // 2**5  N = 0 to 31  0xFF - N;
	}
}
