/*
 * Turns server payloads into typed client records. MsgPackHelper first undoes the byte transform
 * and optional zlib compression in Uncompress, then unpacks MessagePack into a boxed object array.
 * Each record's Parse reads that array by fixed position. RocUnitList and RocUnitTribeTotalList
 * hold nested arrays that ParseArrayList builds one element at a time. RocVersion can also
 * round-trip its fields through a JSON string with Pack and Unpack. The shop record adds price and
 * availability checks on its parsed counts and dates.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Ionic.Zlib;
using MsgPack;

namespace MIRORIA.Net
{
	public class RocTicketShopInfo : IMsgPack
	{
		public RocTicketShopInfo()
		{
		}

		/// <summary>
		/// Picks the first-purchase price while IsFirstPrice holds. For example, with FirstCount 1
		/// and BuyCount 0 this returns FirstTicketCount; once BuyCount reaches 1 it returns
		/// TicketCount.
		/// </summary>
		public int          NowPrice {get{ return IsFirstPrice() ? FirstTicketCount : TicketCount; }}
		/// <summary>
		/// Copies every parsed field from ro except ClassCode and LimitLevel, which keep this
		/// instance's values. ro must be non-null.
		/// </summary>
		public void UpdateFrom( RocTicketShopInfo ro )
		{
			ShopItemId = ro.ShopItemId;
			GetItemTemplateId00 = ro.GetItemTemplateId00;
			GetItemCount00 = ro.GetItemCount00;
			GetItemTemplateId01 = ro.GetItemTemplateId01;
			GetItemCount01 = ro.GetItemCount01;
			GetItemTemplateId02 = ro.GetItemTemplateId02;
			GetItemCount02 = ro.GetItemCount02;
			GainItemTemplateId00 = ro.GainItemTemplateId00;
			GainItemCount00 = ro.GainItemCount00;
			GainItemTemplateId01 = ro.GainItemTemplateId01;
			GainItemCount01 = ro.GainItemCount01;

			TicketId = ro.TicketId;
			TicketCount = ro.TicketCount;
			FirstTicketCount = ro.FirstTicketCount;
			NewEndDate = ro.NewEndDate;
			SaleFlag = ro.SaleFlag;
			StartDate = ro.StartDate;
			EndDate = ro.EndDate;
			ViewPriority = ro.ViewPriority;
			Title = ro.Title;
			Message = ro.Message;
			Message2 = ro.Message2;
			RestCount = ro.RestCount;
			BuyCount = ro.BuyCount;
			FirstCount = ro.FirstCount;
		}
		/// <summary>
		/// A FirstCount of 0 turns the first-purchase price off entirely. Otherwise it applies to
		/// the first FirstCount purchases: with FirstCount 3 it holds for BuyCount 0, 1 and 2.
		/// </summary>
		public bool  IsFirstPrice()
		{
			if( FirstCount == 0 ) return false;
			return BuyCount < FirstCount;
		}
		/// <summary>
		/// True only when the first-purchase price applies and that price is zero or below, so the
		/// item costs nothing right now.
		/// </summary>
		public bool  IsFirstPriceless()
		{
			if( IsFirstPrice() == false ) return false;
			if( FirstTicketCount > 0 ) return false;
			return true;
		}
		/// <summary>
		/// Checks the sale window against the server clock. A zero StartDate or EndDate leaves that
		/// side of the window open, and the window includes both of its end seconds.
		/// </summary>
		public bool  IsDate()
		{
			if( StartDate != 0 && (ulong)StartDate > ElbeRix.Unity.MCSystem.GetUnixServerTime() ) return false;
			if( EndDate != 0 && (ulong)EndDate < ElbeRix.Unity.MCSystem.GetUnixServerTime() ) return false;
			return true;
		}

		/// <summary>
		/// Same window test as IsDate, but against the caller's time. It also fails once RestCount
		/// is 0. A negative RestCount passes, because only exactly 0 is rejected.
		/// </summary>
		public bool IsValid( ulong time )
		{
			if( RestCount == 0 ) return false;
			if( StartDate > 0 && time < (ulong)StartDate ) return false;
			if( EndDate > 0 && time > (ulong)EndDate ) return false;
			return true;
		}

		public int ClassCode { get; protected set; }
		public int ShopItemId { get; protected set; }
		public int GetItemTemplateId00 { get; protected set; }
		public int GetItemCount00 { get; protected set; }
		public int GetItemTemplateId01 { get; protected set; }
		public int GetItemCount01 { get; protected set; }
		public int GetItemTemplateId02 { get; protected set; }
		public int GetItemCount02 { get; protected set; }
		public int GainItemTemplateId00 { get; protected set; }
		public int GainItemCount00 { get; protected set; }
		public int GainItemTemplateId01 { get; protected set; }
		public int GainItemCount01 { get; protected set; }
		public int TicketId { get; protected set; }
		public int TicketCount { get; protected set; }
		public int FirstTicketCount { get; protected set; }
		public int NewEndDate { get; protected set; }
		public int SaleFlag { get; protected set; }
		public int StartDate { get; protected set; }
		public int EndDate { get; protected set; }
		public int ViewPriority { get; protected set; }
		public string Title { get; protected set; }
		public string Message { get; protected set; }
		public string Message2 { get; protected set; }
		public int RestCount { get; protected set; }
		public int BuyCount { get; protected set; }
		public int FirstCount { get; protected set; }
		public int LimitLevel { get; protected set; }
		/// <summary>
		/// Fields are read by fixed position, so the server's array order must match these indices
		/// exactly. Convert.ToInt32 throws OverflowException for values outside int range. The
		/// three text fields must arrive as byte arrays; any other type becomes null through the
		/// cast, and UTF8.GetString then throws.
		/// </summary>
		public void Parse(object[] obj)
		{
			ClassCode = System.Convert.ToInt32(obj[0]);
			ShopItemId = System.Convert.ToInt32(obj[1]);
			GetItemTemplateId00 = System.Convert.ToInt32(obj[2]);
			GetItemCount00 = System.Convert.ToInt32(obj[3]);
			GetItemTemplateId01 = System.Convert.ToInt32(obj[4]);
			GetItemCount01 = System.Convert.ToInt32(obj[5]);
			GetItemTemplateId02 = System.Convert.ToInt32(obj[6]);
			GetItemCount02 = System.Convert.ToInt32(obj[7]);
			GainItemTemplateId00 = System.Convert.ToInt32(obj[8]);
			GainItemCount00 = System.Convert.ToInt32(obj[9]);
			GainItemTemplateId01 = System.Convert.ToInt32(obj[10]);
			GainItemCount01 = System.Convert.ToInt32(obj[11]);
			TicketId = System.Convert.ToInt32(obj[12]);
			TicketCount = System.Convert.ToInt32(obj[13]);
			FirstTicketCount = System.Convert.ToInt32(obj[14]);
			NewEndDate = System.Convert.ToInt32(obj[15]);
			SaleFlag = System.Convert.ToInt32(obj[16]);
			StartDate = System.Convert.ToInt32(obj[17]);
			EndDate = System.Convert.ToInt32(obj[18]);
			ViewPriority = System.Convert.ToInt32(obj[19]);
			// Indices 20 to 22 are the only non-numeric entries in this record.
			Title = Encoding.UTF8.GetString(obj[20] as byte[]);
			Message = Encoding.UTF8.GetString(obj[21] as byte[]);
			Message2 = Encoding.UTF8.GetString(obj[22] as byte[]);
			RestCount = System.Convert.ToInt32(obj[23]);
			BuyCount = System.Convert.ToInt32(obj[24]);
			FirstCount = System.Convert.ToInt32(obj[25]);
			// Index 26 is the last one read, so the array needs at least 27 elements or an
			// IndexOutOfRangeException follows.
			LimitLevel = System.Convert.ToInt32(obj[26]);

		}
	}

	public class RocUnitInfo : IMsgPack
	{
		public RocUnitInfo()
		{
		}

		/// <summary>
		/// Parse never sets this field, so it stays -1 until one of the two UpdateFrom methods
		/// runs.
		/// </summary>
		public int		TeamIndex = -1;

		/// <summary>
		/// Lets local team edits change the unit without a new parse. The team number and slot
		/// index change together.
		/// </summary>
		public void UpdateFromTeamNumber(int teamNumber, int teamIndex)
		{
			TeamNumber = teamNumber;
			TeamIndex = teamIndex;
		}

		/// <summary>
		/// Marks the unit as leader, and also moves it to slot 0 of its team.
		/// </summary>
		public void UpdateFromTeamLeader(int teamLeader)
		{
			TeamLeader = teamLeader;
			TeamIndex = 0;
		}

		public int ClassCode { get; protected set; }
		public int UnitIndex { get; protected set; }
		public int UnitStatusId { get; protected set; }
		public int UnitLooksId { get; protected set; }
		public string UnitName { get; protected set; }
		public int State { get; protected set; }
		public int Rarity { get; protected set; }
		public int StatusType { get; protected set; }
		public int Level { get; protected set; }
		public int Exp { get; protected set; }
		public int Life { get; protected set; }
		public int Stamina { get; protected set; }
		public int Attribute { get; protected set; }
		public int Person { get; protected set; }
		public int Attack { get; protected set; }
		public int Defense { get; protected set; }
		public int Move { get; protected set; }
		public int Search { get; protected set; }
		public int Luck { get; protected set; }
		public int Combination { get; protected set; }
		public int SkillId0 { get; protected set; }
		public int SkillState0 { get; protected set; }
		public int SkillId1 { get; protected set; }
		public int SkillState1 { get; protected set; }
		public int SkillId2 { get; protected set; }
		public int SkillState2 { get; protected set; }
		public int WeaponId0 { get; protected set; }
		public int WeaponId1 { get; protected set; }
		public int WeaponId2 { get; protected set; }
		public int TeamNumber { get; protected set; }
		public int TeamLeader { get; protected set; }
		public int GetTime { get; protected set; }
		/// <summary>
		/// Positional reader like the other records: the unit name at index 4 is the only
		/// byte-array entry, and index 31 must exist.
		/// </summary>
		public void Parse(object[] obj)
		{
			ClassCode = System.Convert.ToInt32(obj[0]);
			UnitIndex = System.Convert.ToInt32(obj[1]);
			UnitStatusId = System.Convert.ToInt32(obj[2]);
			UnitLooksId = System.Convert.ToInt32(obj[3]);
			UnitName = Encoding.UTF8.GetString(obj[4] as byte[]);
			State = System.Convert.ToInt32(obj[5]);
			Rarity = System.Convert.ToInt32(obj[6]);
			StatusType = System.Convert.ToInt32(obj[7]);
			Level = System.Convert.ToInt32(obj[8]);
			Exp = System.Convert.ToInt32(obj[9]);
			Life = System.Convert.ToInt32(obj[10]);
			Stamina = System.Convert.ToInt32(obj[11]);
			Attribute = System.Convert.ToInt32(obj[12]);
			Person = System.Convert.ToInt32(obj[13]);
			Attack = System.Convert.ToInt32(obj[14]);
			Defense = System.Convert.ToInt32(obj[15]);
			Move = System.Convert.ToInt32(obj[16]);
			Search = System.Convert.ToInt32(obj[17]);
			Luck = System.Convert.ToInt32(obj[18]);
			Combination = System.Convert.ToInt32(obj[19]);
			SkillId0 = System.Convert.ToInt32(obj[20]);
			SkillState0 = System.Convert.ToInt32(obj[21]);
			SkillId1 = System.Convert.ToInt32(obj[22]);
			SkillState1 = System.Convert.ToInt32(obj[23]);
			SkillId2 = System.Convert.ToInt32(obj[24]);
			SkillState2 = System.Convert.ToInt32(obj[25]);
			WeaponId0 = System.Convert.ToInt32(obj[26]);
			WeaponId1 = System.Convert.ToInt32(obj[27]);
			WeaponId2 = System.Convert.ToInt32(obj[28]);
			TeamNumber = System.Convert.ToInt32(obj[29]);
			TeamLeader = System.Convert.ToInt32(obj[30]);
			GetTime = System.Convert.ToInt32(obj[31]);

		}
	}

	public class RocUnitList : IMsgPack
	{
		public RocUnitList()
		{
		}

		/// <summary>
		/// Linear scan that stops at the first unit on the team. UnitList is only set by Parse, so
		/// calling this first throws a NullReferenceException.
		/// </summary>
		public bool IsExistTeam( int teamNumber )
		{
			foreach( RocUnitInfo unitInfo in UnitList )
			{
				if( unitInfo.TeamNumber == teamNumber )
					return true;
			}
			return false;
		}

		public int ClassCode { get; protected set; }
		public RocUnitInfo[] UnitList { get; protected set; }
		/// <summary>
		/// Index 1 holds one nested array per unit, and each of those is passed on to
		/// RocUnitInfo.Parse.
		/// </summary>
		public void Parse(object[] obj)
		{
			ClassCode = System.Convert.ToInt32(obj[0]);
			UnitList = MsgPackHelper.ParseArrayList<RocUnitInfo>(obj[1] as object[]);

		}
	}

	public class RocUnitTribeTotalList : IMsgPack
	{
		public RocUnitTribeTotalList()
		{
		}

		/// <summary>
		/// Returns the first entry whose TribeNo equals id, or null when none matches. Array.Find
		/// returns the element type's default on a miss.
		/// </summary>
		public RocUnitTribeTotalInfo GetDataFromID( int id )
		{
			RocUnitTribeTotalInfo ret = Array.Find<RocUnitTribeTotalInfo>(UnitTribeTotalList, delegate(RocUnitTribeTotalInfo i) {
				return i.TribeNo == id;
			});
			return ret;
		}

		public int ClassCode { get; protected set; }
		public RocUnitTribeTotalInfo[] UnitTribeTotalList { get; protected set; }
		/// <summary>
		/// Like RocUnitList.Parse: index 1 holds the nested per-tribe arrays.
		/// </summary>
		public void Parse(object[] obj)
		{
			ClassCode = System.Convert.ToInt32(obj[0]);
			UnitTribeTotalList = MsgPackHelper.ParseArrayList<RocUnitTribeTotalInfo>(obj[1] as object[]);

		}
	}

	public class RocVersion : IMsgPack
	{
		public RocVersion()
		{
		}

		/// <summary>
		/// Any VersionType without a case here yields 0, the same as an unset version.
		/// </summary>
		public int GetVersion( VersionType type )
		{
			switch( type )
			{
				default : return 0;
				case VersionType.param_other 	: return ParamOther;
				case VersionType.param_unit 	: return ParamUnit;
				case VersionType.param_gacha 	: return ParamGacha;
				case VersionType.abundle_unit 	: return AbundleUnit;
				case VersionType.abundle_log 	: return AbundleLog;
				case VersionType.abundle_map 	: return AbundleMap;
				case VersionType.abundle_icon 	: return AbundleIcon;
				case VersionType.img_adbanner 	: return ImgAdbanner;
				case VersionType.localize		: return Localize;
			}
		}

		/// <summary>
		/// Serializes the host strings and version numbers into UTF-8 JSON. Each key is spelled as
		/// its property so that Unpack can read it back. ClassCode is left out and survives no
		/// round trip.
		/// </summary>
		public byte[]	Pack()
		{
			Dictionary<string,object>	json = new Dictionary<string, object>();
			json.Add( "HostApi", HostApi );
			json.Add( "HostCdn", HostCdn );
			json.Add( "PioneerApi", PioneerApi );
			json.Add( "IosStoreUrl", IosStoreUrl );
			json.Add( "AndroidStoreUrl", AndroidStoreUrl );
			json.Add( "ParamOther", ParamOther );
			json.Add( "ParamUnit", ParamUnit );
			json.Add( "ParamGacha", ParamGacha );
			json.Add( "AbundleUnit", AbundleUnit );
			json.Add( "AbundleLog", AbundleLog );
			json.Add( "AbundleMap", AbundleMap );
			json.Add( "AbundleIcon", AbundleIcon );
			json.Add( "ImgAdbanner", ImgAdbanner );
			json.Add( "Localize", Localize );
			return UTF8Encoding.UTF8.GetBytes(MiniJSON.Json.Serialize(json));
		}
		/// <summary>
		/// Applies only the keys present. Missing keys keep their current values, and input that is
		/// not a JSON object leaves the instance unchanged. Numbers go through ToString and
		/// int.Parse, so the JSON number 12 is stored as 12. A fractional or out-of-range value
		/// makes int.Parse throw.
		/// </summary>
		public void Unpack(byte[] data)
		{
			Dictionary<string,object> json = MiniJSON.Json.Deserialize(UTF8Encoding.UTF8.GetString(data)) as Dictionary<string, object>;
			if( json == null)
			{
				return;
			}
			if( json.ContainsKey("HostApi") )
				HostApi = json["HostApi"].ToString();
			if( json.ContainsKey("HostCdn") )
				HostCdn = json["HostCdn"].ToString();
			if( json.ContainsKey("PioneerApi") )
				PioneerApi = json["PioneerApi"].ToString();
			if( json.ContainsKey("IosStoreUrl") )
				IosStoreUrl = json["IosStoreUrl"].ToString();
			if( json.ContainsKey("AndroidStoreUrl") )
				AndroidStoreUrl = json["AndroidStoreUrl"].ToString();
			if( json.ContainsKey("ParamOther") )
				ParamOther = int.Parse(json["ParamOther"].ToString());
			if( json.ContainsKey("ParamUnit") )
				ParamUnit = int.Parse(json["ParamUnit"].ToString());
			if( json.ContainsKey("ParamGacha") )
				ParamGacha = int.Parse(json["ParamGacha"].ToString());
			if( json.ContainsKey("AbundleUnit") )
				AbundleUnit = int.Parse(json["AbundleUnit"].ToString());
			if( json.ContainsKey("AbundleLog") )
				AbundleLog = int.Parse(json["AbundleLog"].ToString());
			if( json.ContainsKey("AbundleMap") )
				AbundleMap = int.Parse(json["AbundleMap"].ToString());
			if( json.ContainsKey("AbundleIcon") )
				AbundleIcon = int.Parse(json["AbundleIcon"].ToString());
			if( json.ContainsKey("ImgAdbanner") )
				ImgAdbanner = int.Parse(json["ImgAdbanner"].ToString());
			if( json.ContainsKey("Localize") )
				Localize = int.Parse(json["Localize"].ToString());
		}

		public int ClassCode { get; protected set; }
		public string HostApi { get; protected set; }
		public string HostCdn { get; protected set; }
		public string PioneerApi { get; protected set; }
		public string IosStoreUrl { get; protected set; }
		public string AndroidStoreUrl { get; protected set; }
		public int ParamOther { get; protected set; }
		public int ParamUnit { get; protected set; }
		public int ParamGacha { get; protected set; }
		public int AbundleUnit { get; protected set; }
		public int AbundleLog { get; protected set; }
		public int AbundleMap { get; protected set; }
		public int AbundleIcon { get; protected set; }
		public int ImgAdbanner { get; protected set; }
		public int Localize { get; protected set; }
		/// <summary>
		/// Strings sit at indices 1 to 5 and integers at 6 to 14. This order differs from the key
		/// order that Pack writes, which is irrelevant to JSON but binding here.
		/// </summary>
		public void Parse(object[] obj)
		{
			ClassCode = System.Convert.ToInt32(obj[0]);
			HostApi = Encoding.UTF8.GetString(obj[1] as byte[]);
			HostCdn = Encoding.UTF8.GetString(obj[2] as byte[]);
			PioneerApi = Encoding.UTF8.GetString(obj[3] as byte[]);
			IosStoreUrl = Encoding.UTF8.GetString(obj[4] as byte[]);
			AndroidStoreUrl = Encoding.UTF8.GetString(obj[5] as byte[]);
			ParamOther = System.Convert.ToInt32(obj[6]);
			ParamUnit = System.Convert.ToInt32(obj[7]);
			ParamGacha = System.Convert.ToInt32(obj[8]);
			AbundleUnit = System.Convert.ToInt32(obj[9]);
			AbundleLog = System.Convert.ToInt32(obj[10]);
			AbundleMap = System.Convert.ToInt32(obj[11]);
			AbundleIcon = System.Convert.ToInt32(obj[12]);
			ImgAdbanner = System.Convert.ToInt32(obj[13]);
			Localize = System.Convert.ToInt32(obj[14]);

		}
	}

	public static class MsgPackHelper 
	{
		/// <summary>
		/// Builds one T per element and hands each element, cast to object[], to its Parse. The
		/// result keeps the input order. An empty input gives an empty array, and a null input
		/// throws.
		/// </summary>
		public static T[] ParseArrayList<T> (Object[] objs) where T : IMsgPack, new()
		{
			var result = new T[objs.Length];
			for (var i = 0; i < objs.Length; ++i)
			{
				result[i] = new T();
				result[i].Parse(objs[i] as object[]);
			}
			return result;
		}
		
		/// <summary>
		/// Expects a leading flag byte followed by the payload. Every payload byte is XORed with
		/// 0x9A. The result is inflated with zlib only when the flag byte differs from 0x9A. For
		/// example, with input 9A 9B 9C the output is 01 06, left uncompressed. Input must hold at
		/// least one byte, or the array size below becomes negative.
		/// </summary>
		public static byte[] Uncompress(byte[] data)
		{
			bool isCompress = true;
			byte[] unpacked = new byte[data.Length - 1];
			// The XOR is zero only when data[0] equals 0x9A, so that single value marks
			// uncompressed data.
			if ( ( data[0] ^ 0x9A ) != 0 ) {
				isCompress = true;
			}
			else {
				isCompress = false;
			}
			
			// Starts at 1 to skip the flag byte, which is why unpacked is one byte shorter than
			// data.
			for(int i=1,n=data.Length;i<n;i++)
			{
				unpacked[i-1] = (byte)(data[i] ^ 0x9A);
			}
			if( isCompress )
			{
				// Runs only after the XOR pass, because the zlib stream is in the transformed
				// bytes.
				unpacked = ZlibStream.UncompressBuffer(unpacked);
			}
			
			return unpacked;
		}

		/// <summary>
		/// The unpacked MessagePack root must be an array. Otherwise the cast throws
		/// InvalidCastException before T.Parse sees anything.
		/// </summary>
		public static T Parse<T> (byte[] data) where T : IMsgPack, new()
		{
			var ret = new T();
			var unpacker = new MsgPack.BoxingPacker();
			ret.Parse((object[])unpacker.Unpack(data));
			return ret;
		}
		
		/// <summary>
		/// Runtime-type version of Parse&lt;T&gt;. t must have a public parameterless constructor
		/// and implement IMsgPack, or the creation or cast fails.
		/// </summary>
		public static IMsgPack Parse(byte[] data, Type t)
		{
			IMsgPack ret = (IMsgPack)Activator.CreateInstance(t);
			var unpacker = new MsgPack.BoxingPacker();
			var obj = (object[])unpacker.Unpack(data);
			ret.Parse(obj);
			return ret;
		}

		/// <summary>
		/// Raw server bytes must go through Uncompress before MessagePack parsing. Parsing them
		/// directly would read the flag byte and XORed payload as MessagePack.
		/// </summary>
		public static T UncompressAndParse<T>(byte[] data) where T : IMsgPack, new()
		{
			data = Uncompress(data);
			return Parse<T>(data);
		}

		/// <summary>
		/// Same two-step order as the generic version, for callers that know the record type only
		/// at runtime.
		/// </summary>
		public static IMsgPack UncompressAndParse(byte[] data, Type t)
		{
			data = Uncompress(data);
			return Parse(data, t);
		}
	}
}
