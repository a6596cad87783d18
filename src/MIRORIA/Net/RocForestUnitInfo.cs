/*
 * Describes one unit placed in the forest as six ints: class code, forest unit index, unit status
 * id, and the add, change and get times.
 */
using System;

namespace MIRORIA.Net 
{
	public class RocForestUnitInfo : IMsgPack
	{
		public RocForestUnitInfo(){}

        // クラス種別
        public int ClassCode { get; protected set; }
        // 森ユニットインデックスID
        public int ForestUnitIndex { get; protected set; }
        // ユニットステータスID
        public int UnitStatusId { get; protected set; }
        // 追加日時
        public int AddTime { get; protected set; }
        // 変更日時
        public int ChangeTime { get; protected set; }
        // 取得日時
        public int GetTime { get; protected set; }
		#region IMsgPack
        
		/// <summary>
		/// Times are stored as raw ints with no conversion; a null slot reads as 0, and an
		/// out-of-range value throws OverflowException.
		/// </summary>
		public void Parse( object[] obj )
		{
			ClassCode = Convert.ToInt32( obj[ 0 ] );
            ForestUnitIndex = Convert.ToInt32(obj[1]);
            UnitStatusId = Convert.ToInt32(obj[2]);
            AddTime = Convert.ToInt32(obj[3]);
            ChangeTime = Convert.ToInt32(obj[4]);
            GetTime = Convert.ToInt32(obj[5]);
		}
		
		#endregion
		
	}
}
