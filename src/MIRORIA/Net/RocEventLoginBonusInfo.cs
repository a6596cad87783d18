/*
 * Reads event login bonus state as five ints in slot order: class code, event id, login bonus
 * flag, entry reward flag and login day count.
 */
using System;

namespace MIRORIA.Net 
{
	public class RocEventLoginBonusInfo : IMsgPack
	{
		public RocEventLoginBonusInfo(){}

        // クラス種別
        public int ClassCode { get; protected set; }
        // イベントID
        public int EventId { get; protected set; }
        // ログインボーナスフラグ
        public int LoginBonusFlag { get; protected set; }
        // 参加報酬フラグ
        public int EntryItemFlag { get; protected set; }
        // ログイン日数
        public int LoginCount { get; protected set; }
	
		#region IMsgPack
        
		/// <summary>
		/// The flags are stored as plain ints with no range check, so any integer in the array is
		/// kept unchanged.
		/// </summary>
		public void Parse( object[] obj )
		{
			ClassCode = Convert.ToInt32( obj[ 0 ] );
            EventId = Convert.ToInt32( obj[ 1 ] );
            LoginBonusFlag = Convert.ToInt32(obj[2]);
            EntryItemFlag = Convert.ToInt32(obj[3]);
            LoginCount = Convert.ToInt32(obj[4]);
		}
		
		#endregion
		
	}
	
}
