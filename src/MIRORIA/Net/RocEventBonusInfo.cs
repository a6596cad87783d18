/*
 * Reads one event bonus entry as four ints in fixed slot order: class code, event id, type and the
 * index of the bonus used. It is also the element type of RocEventBonusGain.EventBonusList.
 */
using System;

namespace MIRORIA.Net 
{
	public class RocEventBonusInfo : IMsgPack
	{
		public RocEventBonusInfo(){}

        // クラス種別
        public int ClassCode { get; protected set; }
        // イベントID
        public int EventId { get; protected set; }
        // 種別
        public int Type { get; protected set; }
        // しようしたボーナスインデックス
        public int EventBonusIndex { get; protected set; }
        #region IMsgPack
        
		public void Parse( object[] obj )
		{
			ClassCode = Convert.ToInt32( obj[ 0 ] );
            EventId = Convert.ToInt32( obj[ 1 ] );
            Type = Convert.ToInt32(obj[2]);
            EventBonusIndex = Convert.ToInt32(obj[3]);
		}
		
		#endregion
		
	}
	
}
