/*
 * Holds a player's state for one event as six ints in fixed slot order: class code, then event id,
 * entry flag, login count, previous count and step.
 */
using System;

namespace MIRORIA.Net 
{
	public class RocEventInfo : IMsgPack
	{
		public RocEventInfo(){}

        // クラス種別
        public int ClassCode { get; protected set; }
        // イベントID
        public int EventId { get; protected set; }
        // エントリーフラグ
        public int EntryFlag { get; protected set; }
        // ログイン日数
        public int LoginCount { get; protected set; }
        // 前回分の回数
        public int LastTime { get; protected set; }
        // ステップ
        public int Step { get; protected set; }
	
		#region IMsgPack
        
		/// <summary>
		/// Every slot goes through Convert.ToInt32, so a null slot becomes 0 and a missing slot
		/// throws IndexOutOfRangeException.
		/// </summary>
		public void Parse( object[] obj )
		{
			ClassCode = Convert.ToInt32( obj[ 0 ] );
            EventId = Convert.ToInt32( obj[ 1 ] );
            EntryFlag = Convert.ToInt32(obj[2]);
            LoginCount = Convert.ToInt32(obj[3]);
            LastTime = Convert.ToInt32(obj[4]);
            Step = Convert.ToInt32(obj[5]);
		}
		
		#endregion
		
	}
	
}
