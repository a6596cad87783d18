/*
 * Holds one advertising banner record read from a MessagePack positional array. Parse copies ten
 * slots, in fixed order, into properties that only this class or subclasses can set; it converts
 * the numeric slots and UTF-8 decodes the two link strings.
 */
using System;
using System.Text;

namespace MIRORIA.Net 
{
	public class RocAdBannerInfo : IMsgPack
	{
		public RocAdBannerInfo(){}

        // クラス種別
        public int ClassCode { get; protected set; }
        // 自分ID
        public int AdBannerId { get; protected set; }
        //  通線不可
        public int IsImpossible { get; protected set; }
        // 表示優先度
        public int ViewPriority { get; protected set; }
        // カテゴリ
        public int Category { get; protected set; }
        // 開始時刻
        public ulong StartTime { get; protected set; }
        // 終了時刻
        public ulong EndTime { get; protected set; }
        // アクションID
        public int ActionId { get; protected set; }
        // リンク
        public string Url { get; protected set; }
        // バナーURL
        public string BannerUrl { get; protected set; }
		
		#region IMsgPack
        
		/// <summary>
		/// Slot order is the wire layout: 0 is the class code, 1 to 4 and 7 are ints, and 5 and 6
		/// are unsigned 64-bit times. An array shorter than ten slots throws
		/// IndexOutOfRangeException, and a negative time throws OverflowException.
		/// </summary>
		public void Parse( object[] obj )
		{
            ClassCode = Convert.ToInt32( obj[ 0 ] );
			AdBannerId = Convert.ToInt32( obj[ 1 ] );
            IsImpossible = Convert.ToInt32( obj[ 2 ] );
            ViewPriority = Convert.ToInt32( obj[ 3 ] );
            Category = Convert.ToInt32( obj[ 4 ] );
            StartTime = Convert.ToUInt64( obj[ 5 ] );
            EndTime = Convert.ToUInt64( obj[ 6 ] );
            ActionId = Convert.ToInt32( obj[ 7 ] );
            // If slot 8 or 9 is not a byte array, the as cast gives null and GetString throws
            // ArgumentNullException instead of returning an empty string.
            Url = Encoding.UTF8.GetString( obj[ 8 ] as byte[] );
            BannerUrl = Encoding.UTF8.GetString( obj[9] as byte[]);
        }
		
		#endregion
		
	}
	
}
