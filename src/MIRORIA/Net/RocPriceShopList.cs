/*
 * Reads a class code from index 0 and passes the nested array at index 1 to
 * MsgPackHelper.ParseArrayList to produce the RocPriceShopInfo array.
 */
using System;

namespace MIRORIA.Net {
	public class RocPriceShopList
		: IMsgPack
	{
		public RocPriceShopList() {}
		#region IMsgPack メンバ
		public int ClassCode {
			get;
			protected set;
		}

		public RocPriceShopInfo[] PriceShopList {
			get;
			protected set;
		}

		public void Parse( object[] obj ) {
			ClassCode = Convert.ToInt32( obj[ 0 ] as object );
			PriceShopList = MsgPackHelper.ParseArrayList<RocPriceShopInfo>( obj[ 1 ] as object[] );
		}
#endregion
	}
}
