/*
 * Result of obtaining a unit in the forest. Besides the class code, it carries the affected unit
 * index and five nested arrays, each built by MsgPackHelper.ParseArrayList: forest units, obtained
 * units, owned units, presents and forest point changes.
 */
using System;
using System.Text;

namespace MIRORIA.Net 
{
	public class RocForestUnitGet : IMsgPack
	{
		public RocForestUnitGet(){}

        // クラス種別
        public int ClassCode { get; protected set; }
        // 森ユニットインデックスID
        public string ForestUnitIndex { get; protected set; }
        // 森ユニットリスト一覧
        public RocForestUnitInfo[] ForestUnitList { get; protected set; }
        // 森ゲットユニットリスト一覧
        public RocForestGetUnitInfo[] ForestGetUnitList { get; protected set; }
        // ユニットリスト
        public RocUnitInfo[] UnitList { get; protected set; }
        // プレゼント
        public RocPresentInfo[] PresentList { get; protected set; }
        // 森ポイント情報
        public RocForestPointInfo[] ForestPointInfo { get; protected set; }
		#region IMsgPack
        
		public void Parse( object[] obj )
		{
            ClassCode = Convert.ToInt32( obj[ 0 ] );
            // Here the unit index arrives as a byte string and is UTF-8 decoded, unlike the int
            // ForestUnitIndex of RocForestUnitInfo. A slot that is not a byte array leaves null,
            // and GetString then throws ArgumentNullException.
            ForestUnitIndex = Encoding.UTF8.GetString( obj[ 1 ] as byte[] );
            ForestUnitList = MsgPackHelper.ParseArrayList<RocForestUnitInfo>(obj[2] as object[]);
            ForestGetUnitList = MsgPackHelper.ParseArrayList<RocForestGetUnitInfo>(obj[3] as object[]);
            UnitList = MsgPackHelper.ParseArrayList<RocUnitInfo>(obj[4] as object[]);
            PresentList = MsgPackHelper.ParseArrayList<RocPresentInfo>(obj[5] as object[]);
            ForestPointInfo = MsgPackHelper.ParseArrayList<RocForestPointInfo>(obj[6] as object[]);
		}
		
		#endregion
		
	}
}
