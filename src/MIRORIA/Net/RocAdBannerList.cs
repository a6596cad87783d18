/*
 * Holds the ad banner list parsed from a message array of class code then banner records, and
 * filters it by category.
 */
using System;
using System.Collections.Generic;

namespace MIRORIA.Net
{
	public class RocAdBannerList : IMsgPack
	{
		public RocAdBannerList(){}

		/// <summary>
		/// The banners of one category, in list order.
		/// </summary>
		public IEnumerable<RocAdBannerInfo> GetDataFromCategory(int category)
		{
			// Array.FindAll returns a new array of the matches, so callers get a snapshot of the
			// list.
			return Array.FindAll(AdBannerList, i => i.Category == category);
		}

        // クラス種別
        public int ClassCode { get; protected set; }
        // バナー一覧
        public RocAdBannerInfo[] AdBannerList { get; protected set; }

		public void Parse( object[] obj )
		{
			ClassCode = Convert.ToInt32( obj[ 0 ] );
            AdBannerList = MsgPackHelper.ParseArrayList<RocAdBannerInfo>(obj[1] as object[]);
		}
	}
}
