/*
 * Decodes one five-slot queue entry into ClassCode, QueueIndex, MapTemplateId, TeamNumber and
 * StartDate. RocPioneerLocalNotificationQueueInfo uses the same first five slots and appends two
 * more.
 */
using System;

namespace MIRORIA.Net
{
    public class RocPioneerNormalQueueInfo : IMsgPack
    {
        public RocPioneerNormalQueueInfo()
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
        /// Every slot goes through Convert.ToInt32, so null becomes 0 and a value outside the int
        /// range throws OverflowException. Elements past slot 4 are ignored.
        /// </summary>
        public void Parse(object[] obj)
        {
			ClassCode = System.Convert.ToInt32( obj[0] );
			QueueIndex = System.Convert.ToInt32( obj[1] );
			MapTemplateId = System.Convert.ToInt32( obj[2] );
			TeamNumber = System.Convert.ToInt32( obj[3] );
			StartDate = System.Convert.ToInt32( obj[4] );

        }
    }
}
