/*
 * Reports a change in forest progress after the class code, as pairs of ints: an amount added,
 * then the running total, for points, experience and crystal size level.
 */
using System;

namespace MIRORIA.Net 
{
	public class RocForestPointInfo : IMsgPack
	{
		public RocForestPointInfo(){}

        // クラス種別
        public int ClassCode { get; protected set; }
        // 加算されたポイント(-有り)
        public int AddPoint { get; protected set; }
        // 累計所有ポイント
        public int TotalPoint { get; protected set; }
        // 加算ExP
        public int AddExp { get; protected set; }
        // 累計ExP
        public int TotalExp { get; protected set; }
        // 加算クリスタルサイズLV
        public int AddLv { get; protected set; }
        // 累計クリスタルサイズLV
        public int TotalLv { get; protected set; }
		#region IMsgPack
        
		public void Parse( object[] obj )
		{
			ClassCode = Convert.ToInt32( obj[ 0 ] );
            // AddPoint may be negative, which Convert.ToInt32 keeps as is. Slots 1, 3 and 5 are
            // the added amounts, and slots 2, 4 and 6 are the totals.
            AddPoint = Convert.ToInt32(obj[1]);
            TotalPoint = Convert.ToInt32(obj[2]);
            AddExp = Convert.ToInt32(obj[3]);
            TotalExp = Convert.ToInt32(obj[4]);
            AddLv = Convert.ToInt32(obj[5]);
            TotalLv = Convert.ToInt32(obj[6]);
		}
		
		#endregion
		
	}
	
}
