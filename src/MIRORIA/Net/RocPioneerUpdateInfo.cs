/*
 * Decodes a three-slot team status record: ClassCode, TeamNumber and the continue flag, each read
 * through Convert.ToInt32.
 */
using System;

namespace MIRORIA.Net
{
    public class RocPioneerUpdateInfo : IMsgPack
    {
        public RocPioneerUpdateInfo()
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
        /// チーム更新フラグ  0:終了　1:存続
        /// </summary>
        public int IsUpdateContinue { get; protected set; }

        public void Parse(object[] obj)
        {
			ClassCode = System.Convert.ToInt32( obj[0] );
			TeamNumber = System.Convert.ToInt32( obj[1] );
			// The flag is kept as the raw integer, so values other than 0 and 1 pass through
			// unchanged.
			IsUpdateContinue = System.Convert.ToInt32( obj[2] );

        }
    }
}
