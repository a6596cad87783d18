/*
 * Reads a base opening record of three ints from slots 0 to 2 of a MessagePack array: class code,
 * team number and landmark id. Convert.ToInt32 turns a null slot into 0.
 */
using System;

namespace MIRORIA.Net 
{
	public class RocBaseOpenInfo : IMsgPack
	{
		public RocBaseOpenInfo(){}

        // クラス種別
        public int ClassCode { get; protected set; }
        // 編成No
        public int TeamNumber { get; protected set; }
        // ランドマークID
        public int LandmarkId { get; protected set; }
		#region IMsgPack
        
		public void Parse( object[] obj )
		{
			ClassCode = Convert.ToInt32( obj[ 0 ] );
            TeamNumber = Convert.ToInt32( obj[ 1 ] );
			LandmarkId = Convert.ToInt32( obj[ 2 ] );
		}
		
		#endregion
		
	}
	
}
