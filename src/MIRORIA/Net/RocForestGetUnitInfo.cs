/*
 * Records one unit obtained in the forest as six ints: class code, forest get-unit index, unit
 * status id, get count, first get time and latest get time.
 */
using System;

namespace MIRORIA.Net 
{
	public class RocForestGetUnitInfo : IMsgPack
	{
		public RocForestGetUnitInfo(){}

        // クラス種別
        public int ClassCode { get; protected set; }
        // 森ゲットユニットインデックスID
        public int ForestGetUnitIndex { get; protected set; }
        // ユニットステータスID
        public int GetUnitStatusId { get; protected set; }
        // ゲットカウント
        public int GetCount { get; protected set; }
        // 初回ゲット日時
        public int FirstGetTime { get; protected set; }
        // 最新ゲット日時
        public int NewGetTime { get; protected set; }
		#region IMsgPack
        
		/// <summary>
		/// Both times are read with Convert.ToInt32, so a value above int.MaxValue throws
		/// OverflowException rather than wrapping, and a null slot reads as 0.
		/// </summary>
		public void Parse( object[] obj )
		{
			ClassCode = Convert.ToInt32( obj[ 0 ] );
            ForestGetUnitIndex = Convert.ToInt32(obj[1]);
            GetUnitStatusId = Convert.ToInt32(obj[2]);
            GetCount = Convert.ToInt32(obj[3]);
            FirstGetTime = Convert.ToInt32(obj[4]);
            NewGetTime = Convert.ToInt32(obj[5]);
        }
		
		#endregion
		
	}
}
