/*
 * Wraps a list of forest items: the class code is in slot 0, and MsgPackHelper.ParseArrayList
 * parses the nested array in slot 1 into RocForestItemInfo records.
 */
using System;

namespace MIRORIA.Net 
{
	public class RocForestItemList : IMsgPack
	{
		public RocForestItemList(){}

        // クラス種別
        public int ClassCode { get; protected set; }
        // 森アイテムリスト一覧
        public RocForestItemInfo[] ForestItemList { get; protected set; }
		#region IMsgPack
        
		public void Parse( object[] obj )
		{
			ClassCode = Convert.ToInt32( obj[ 0 ] );
            ForestItemList = MsgPackHelper.ParseArrayList<RocForestItemInfo>(obj[1] as object[]);
		}
		
		#endregion
		
	}
	
}
