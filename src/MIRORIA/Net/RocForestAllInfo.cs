/*
 * Aggregates the whole forest state. After the class code in slot 0, MsgPackHelper.ParseArrayList
 * turns the nested arrays in slots 1 to 3 into forest info, forest unit and obtained unit records.
 */
using System;

namespace MIRORIA.Net 
{
	public class RocForestAllInfo : IMsgPack
	{
		public RocForestAllInfo(){}

        // クラス種別
        public int ClassCode { get; protected set; }
        // 森情報
        public RocForestInfo[] ForestInfo { get; protected set; }
        // 森ユニットリスト一覧
        public RocForestUnitInfo[] ForestUnitList { get; protected set; }
        // ゲットユニットリスト一覧
        public RocForestGetUnitInfo[] ForestGetUnitList { get; protected set; }
		#region IMsgPack
        
		/// <summary>
		/// ForestInfo holds an array of RocForestInfo rather than a single record, like the two
		/// lists after it.
		/// </summary>
		public void Parse( object[] obj )
		{
			ClassCode = Convert.ToInt32( obj[ 0 ] );
            ForestInfo = MsgPackHelper.ParseArrayList<RocForestInfo>(obj[1] as object[]);
            ForestUnitList = MsgPackHelper.ParseArrayList<RocForestUnitInfo>(obj[2] as object[]);
            ForestGetUnitList = MsgPackHelper.ParseArrayList<RocForestGetUnitInfo>(obj[3] as object[]);
		}
		
		#endregion
		
	}
	
}
