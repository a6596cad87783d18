/*
 * Holds event point standing as five ints read from slots 0 to 4: class code, event id, last play
 * day, current points and previous points.
 */
using System;

namespace MIRORIA.Net 
{
	public class RocEventPointInfo : IMsgPack
	{
		public RocEventPointInfo(){}

        // クラス種別
        public int ClassCode { get; protected set; }
        // イベントID
        public int EventId { get; protected set; }
        // ラストプレイ日
        public int EventDay { get; protected set; }
        // ポイント
        public int Point { get; protected set; }
        // 前回分ポイント
        public int LastTime { get; protected set; }
		#region IMsgPack
        
		/// <summary>
		/// All slots share the int type, so swapping two assignments would mix the fields up
		/// without any error.
		/// </summary>
		public void Parse( object[] obj )
		{
            ClassCode = Convert.ToInt32( obj[ 0 ] );
            EventId = Convert.ToInt32( obj[ 1 ] );
            EventDay = Convert.ToInt32(obj[2]);
            Point = Convert.ToInt32(obj[3]);
            LastTime = Convert.ToInt32(obj[4]);
        }
		
		#endregion
		
	}
	
}
