/*
 * Decodes one seven-slot notification queue entry into ints. Slots 0-4 follow the same order as
 * RocPioneerNormalQueueInfo, and slots 5 and 6 add LocalNotificationId and ChapterIndex.
 */
using System;

namespace MIRORIA.Net
{
    public class RocPioneerLocalNotificationQueueInfo : IMsgPack
    {
        public RocPioneerLocalNotificationQueueInfo()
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
        /// チーム番号
        /// </summary>
        public int TeamNumber { get; protected set; }
        /// <summary>
        /// イベント開始日数
        /// </summary>
        public int StartDate { get; protected set; }
        /// <summary>
        /// ローカルプッシュ ID
        /// </summary>
        public int LocalNotificationId { get; protected set; }
        /// <summary>
        /// クエスト章
        /// </summary>
        public int ChapterIndex { get; protected set; }

        /// <summary>
        /// Convert.ToInt32 turns a null slot into 0. An array with fewer than seven elements throws
        /// IndexOutOfRangeException once the missing index is reached, with the earlier properties
        /// already set.
        /// </summary>
        public void Parse(object[] obj)
        {
			ClassCode = System.Convert.ToInt32( obj[0] );
			QueueIndex = System.Convert.ToInt32( obj[1] );
			MapTemplateId = System.Convert.ToInt32( obj[2] );
			TeamNumber = System.Convert.ToInt32( obj[3] );
			StartDate = System.Convert.ToInt32( obj[4] );
			// The ID is stored as received; nothing here checks that it is unique within the list.
			LocalNotificationId = System.Convert.ToInt32( obj[5] );
			ChapterIndex = System.Convert.ToInt32( obj[6] );

        }
    }
}
