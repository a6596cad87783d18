/*
 * Result of gaining an event bonus. Slot 0 is the class code, slot 1 is a nested array parsed into
 * RocEventBonusInfo records, and slot 2 is one parsed into RocPresentInfo records, both through
 * MsgPackHelper.ParseArrayList.
 */
using System;

namespace MIRORIA.Net 
{
	public class RocEventBonusGain : IMsgPack
	{
		public RocEventBonusGain(){}

        // クラス種別
        public int ClassCode { get; protected set; }
        // イベントボーナスリスト
        public RocEventBonusInfo[] EventBonusList { get; protected set; }
        // プレゼント
        public RocPresentInfo[] PresentList { get; protected set; }
        #region IMsgPack
        
		public void Parse( object[] obj )
		{
			ClassCode = Convert.ToInt32( obj[ 0 ] );
            EventBonusList = MsgPackHelper.ParseArrayList<RocEventBonusInfo>(obj[1] as object[]);
            PresentList = MsgPackHelper.ParseArrayList<RocPresentInfo>(obj[2] as object[]);
		}
		
		#endregion
		
	}
	
}
