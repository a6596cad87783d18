/*
 * Wraps a list of obtained forest units: the class code is in slot 0, and
 * MsgPackHelper.ParseArrayList parses the nested array in slot 1 into RocForestGetUnitInfo
 * records.
 */
using System;

namespace MIRORIA.Net 
{
	public class RocForestGetUnitList : IMsgPack
	{
		public RocForestGetUnitList(){}

        // クラス種別
        public int ClassCode { get; protected set; }
        // 森ゲットユニット情報
        public RocForestGetUnitInfo[] ForestGetUnitList { get; protected set; }
		#region IMsgPack
        
		public void Parse( object[] obj )
		{
			ClassCode = Convert.ToInt32( obj[ 0 ] );
            ForestGetUnitList = MsgPackHelper.ParseArrayList<RocForestGetUnitInfo>(obj[1] as object[]);
		}
		
		#endregion
		
	}
}
