/*
 * Decodes one seven-slot queue entry into ints. Unlike the other queue records here, the landmark
 * ID and index sit in slots 3 and 4, which pushes TeamNumber to slot 5 and StartDate to slot 6.
 */
using System;

namespace MIRORIA.Net
{
    public class RocPioneerLandmarksQueueInfo : IMsgPack
    {
        public RocPioneerLandmarksQueueInfo()
        {
        }

        /// <summary>
        /// 構造体コード
        /// </summary>
        public int ClassCode { get; protected set; }
        /// <summary>
        /// 配置番号
        /// </summary>
        public int QueueIndex { get; protected set; }
        /// <summary>
        /// マップテンプレートID
        /// </summary>
        public int MapTemplateId { get; protected set; }
        /// <summary>
        /// HASH値
        /// </summary>
        public int LandmarkId { get; protected set; }
        /// <summary>
        /// ランドマークインデックス
        /// </summary>
        public int LandmarkIndex { get; protected set; }
        /// <summary>
        /// チーム番号
        /// </summary>
        public int TeamNumber { get; protected set; }
        /// <summary>
        /// イベント開始日数
        /// </summary>
        public int StartDate { get; protected set; }

        /// <summary>
        /// Each slot goes through Convert.ToInt32, so a null becomes 0. A short array throws
        /// IndexOutOfRangeException after the earlier properties are already set.
        /// </summary>
        public void Parse(object[] obj)
        {
			ClassCode = System.Convert.ToInt32( obj[0] );
			QueueIndex = System.Convert.ToInt32( obj[1] );
			MapTemplateId = System.Convert.ToInt32( obj[2] );
			// The value is kept as a signed int, so one above int.MaxValue throws
			// OverflowException.
			LandmarkId = System.Convert.ToInt32( obj[3] );
			LandmarkIndex = System.Convert.ToInt32( obj[4] );
			TeamNumber = System.Convert.ToInt32( obj[5] );
			StartDate = System.Convert.ToInt32( obj[6] );

        }
    }
}
