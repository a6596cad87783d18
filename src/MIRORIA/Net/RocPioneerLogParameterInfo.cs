/*
 * Decodes one five-slot record of a team's change within a chapter: ClassCode, TeamNumber,
 * ChapterIndex, ChangeType and ChangeValue, each read with Convert.ToInt32 in that slot order.
 */
using System;

namespace MIRORIA.Net
{
    public class RocPioneerLogParameterInfo : IMsgPack
    {
        public RocPioneerLogParameterInfo()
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
        /// クエスト章
        /// </summary>
        public int ChapterIndex { get; protected set; }
        /// <summary>
        /// 変動カウント  0:生存人数　1:生存率　2:消費リソース　3:失ったもの
        /// </summary>
        public int ChangeType { get; protected set; }
        /// <summary>
        /// 変動値
        /// </summary>
        public int ChangeValue { get; protected set; }

        public void Parse(object[] obj)
        {
			ClassCode = System.Convert.ToInt32( obj[0] );
			TeamNumber = System.Convert.ToInt32( obj[1] );
			ChapterIndex = System.Convert.ToInt32( obj[2] );
			// Any integer is accepted; codes outside the documented 0-3 are not rejected here.
			ChangeType = System.Convert.ToInt32( obj[3] );
			// ChangeValue is a signed int, so negative values convert without error.
			ChangeValue = System.Convert.ToInt32( obj[4] );

        }
    }
}
