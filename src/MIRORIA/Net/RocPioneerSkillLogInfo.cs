/*
 * Decodes one seven-slot skill log entry into ints, in this slot order: ClassCode, TeamNumber,
 * ExecuteDate, SkillId, SkillLevel, UnitIndex and IsSynthesis.
 */
using System;

namespace MIRORIA.Net
{
    public class RocPioneerSkillLogInfo : IMsgPack
    {
        public RocPioneerSkillLogInfo()
        {
        }

        /// <summary>
        /// 構造体コード
        /// </summary>
        public int ClassCode { get; protected set; }
        /// <summary>
        /// チーム番号
        /// </summary>
        public int TeamNumber { get; protected set; }
        /// <summary>
        /// 実行日数  マップでは4を加算する
        /// </summary>
        public int ExecuteDate { get; protected set; }
        /// <summary>
        /// スキルID
        /// </summary>
        public int SkillId { get; protected set; }
        /// <summary>
        /// スキルレベル
        /// </summary>
        public int SkillLevel { get; protected set; }
        /// <summary>
        /// ユニットインデックス
        /// </summary>
        public int UnitIndex { get; protected set; }
        /// <summary>
        /// アイテム合成かどうか
        /// </summary>
        public int IsSynthesis { get; protected set; }

        public void Parse(object[] obj)
        {
			ClassCode = System.Convert.ToInt32( obj[0] );
			TeamNumber = System.Convert.ToInt32( obj[1] );
			// The day is stored exactly as received; any offset applied on the map is left to the
			// code that reads it.
			ExecuteDate = System.Convert.ToInt32( obj[2] );
			SkillId = System.Convert.ToInt32( obj[3] );
			SkillLevel = System.Convert.ToInt32( obj[4] );
			UnitIndex = System.Convert.ToInt32( obj[5] );
			// The flag stays a raw integer; nothing here limits it to 0 or 1, and a null slot
			// reads as 0.
			IsSynthesis = System.Convert.ToInt32( obj[6] );

        }
    }
}
