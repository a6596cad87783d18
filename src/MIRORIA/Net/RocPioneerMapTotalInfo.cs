/*
 * Holds per-map, per-landmark totals received from the server: live get, sale and use counters, a
 * cached copy of each, and two time values. Parse fills every property from one positional array,
 * and Get then picks one live counter by ClearType. Setters are protected, so outside a subclass
 * the values change only through Parse.
 */
using System;

namespace MIRORIA.Net
{
	public class RocPioneerMapTotalInfo : IMsgPack
	{
		public int ClassCode { get; protected set; }
		public int MapTemplateId { get; protected set; }
		public int LandmarkId { get; protected set; }
		public int GetId { get; protected set; }
		public int GetCount { get; protected set; }
		public int SaleCount { get; protected set; }
		public int UseCount { get; protected set; }
		public int GetCountCache { get; protected set; }
		public int SaleCountCache { get; protected set; }
		public int UseCountCache { get; protected set; }
		public int FirstGetTime { get; protected set; }
		public int NewGetTime { get; protected set; }

		public RocPioneerMapTotalInfo()
		{
		}

		/// <summary>
		/// Picks one of the three live counters by clear type. Any type not listed returns 0, and
		/// the Cache counters are never returned here.
		/// </summary>
		public int Get(ClearType type)
		{
			if (type == ClearType.GET)
			{
				return GetCount;
			}
			else if (type == ClearType.SALE)
			{
				return SaleCount;
			}
			else if (type == ClearType.USE)
			{
				return UseCount;
			}

			return 0;
		}

		/// <summary>
		/// Reads indices 0 to 11 in fixed order, so the array needs at least 12 elements or
		/// indexing throws. Convert.ToInt32 turns a null element into 0 and throws
		/// OverflowException for values outside the int range.
		/// </summary>
		public void Parse( object[] obj )
		{
			ClassCode       = System.Convert.ToInt32( obj[0] );
			MapTemplateId   = System.Convert.ToInt32( obj[1] );
			LandmarkId      = System.Convert.ToInt32( obj[2] );
			GetId           = System.Convert.ToInt32( obj[3] );
			GetCount        = System.Convert.ToInt32( obj[4] );
			SaleCount       = System.Convert.ToInt32( obj[5] );
			UseCount        = System.Convert.ToInt32( obj[6] );
			GetCountCache   = System.Convert.ToInt32( obj[7] );
			SaleCountCache  = System.Convert.ToInt32( obj[8] );
			UseCountCache   = System.Convert.ToInt32( obj[9] );
			FirstGetTime	= System.Convert.ToInt32( obj[10] );
			NewGetTime		= System.Convert.ToInt32( obj[11] );
		}
	}
}
