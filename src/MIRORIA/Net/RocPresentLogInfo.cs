/*
 * Decodes one 21-slot log record that has no ClassCode. Slot 0 is PresentIndex, slots 1-5 and 8-9
 * are ints, slots 6, 7 and 10 are UTF-8 strings, and slots 11-20 fill Value00 through Value09.
 * Parse assigns in slot order, so a failing slot leaves the earlier properties set and the later
 * ones at their defaults.
 */
using System;
using System.Text;

namespace MIRORIA.Net
{
    public class RocPresentLogInfo : IMsgPack
    {
        public RocPresentLogInfo()
        {
        }

        /// <summary>
        /// プレゼント索引番号
        /// </summary>
        public int PresentIndex { get; protected set; }
        /// <summary>
        /// プレゼントログ状態
        /// </summary>
        public int LogState { get; protected set; }
        /// <summary>
        /// ログ履歴取得日時
        /// </summary>
        public int LogTime { get; protected set; }
        /// <summary>
        /// プレゼント種別
        /// </summary>
        public int Type { get; protected set; }
        /// <summary>
        /// 送った相手
        /// </summary>
        public int TargetPlayerId { get; protected set; }
        /// <summary>
        /// コメント項目ID
        /// </summary>
        public int CommentId { get; protected set; }
        /// <summary>
        /// コメント項目タイトル
        /// </summary>
        public string CommentTitle { get; protected set; }
        /// <summary>
        /// コメント項目本文
        /// </summary>
        public string CommentText { get; protected set; }
        /// <summary>
        /// アイテムテンプレートID
        /// </summary>
        public int GetItemTemplateId { get; protected set; }
        /// <summary>
        /// アイテム個数
        /// </summary>
        public int GetItemCount { get; protected set; }
        /// <summary>
        /// 女神テンプレートたち
        /// </summary>
        public string Name { get; protected set; }
        /// <summary>
        /// Value00
        /// </summary>
        public int Value00 { get; protected set; }
        /// <summary>
        /// Value01
        /// </summary>
        public int Value01 { get; protected set; }
        /// <summary>
        /// Value02
        /// </summary>
        public int Value02 { get; protected set; }
        /// <summary>
        /// Value03
        /// </summary>
        public int Value03 { get; protected set; }
        /// <summary>
        /// Value04
        /// </summary>
        public int Value04 { get; protected set; }
        /// <summary>
        /// Value05
        /// </summary>
        public int Value05 { get; protected set; }
        /// <summary>
        /// Value06
        /// </summary>
        public int Value06 { get; protected set; }
        /// <summary>
        /// Value07
        /// </summary>
        public int Value07 { get; protected set; }
        /// <summary>
        /// Value08
        /// </summary>
        public int Value08 { get; protected set; }
        /// <summary>
        /// Value09
        /// </summary>
        public int Value09 { get; protected set; }

        /// <summary>
        /// Unlike the sibling records, this one has slot 0 holding PresentIndex rather than a class
        /// code; RocPresentLogList still reads its own ClassCode from slot 0.
        /// </summary>
        public void Parse(object[] obj)
        {
			// PresentIndex is an int here, while RocPresentGain decodes its PresentIndex as a
			// UTF-8 string.
			PresentIndex = System.Convert.ToInt32( obj[0] );
			LogState = System.Convert.ToInt32( obj[1] );
			// LogTime is a signed 32-bit value, so a larger incoming number throws
			// OverflowException rather than wrapping.
			LogTime = System.Convert.ToInt32( obj[2] );
			Type = System.Convert.ToInt32( obj[3] );
			TargetPlayerId = System.Convert.ToInt32( obj[4] );
			CommentId = System.Convert.ToInt32( obj[5] );
			// Each of the three string slots must hold a byte[]. Anything else becomes null
			// through the as-cast, and GetString then throws ArgumentNullException with the
			// earlier properties already assigned.
			CommentTitle = System.Text.Encoding.UTF8.GetString( obj[6] as byte[] );
			CommentText = System.Text.Encoding.UTF8.GetString( obj[7] as byte[] );
			GetItemTemplateId = System.Convert.ToInt32( obj[8] );
			GetItemCount = System.Convert.ToInt32( obj[9] );
			Name = System.Text.Encoding.UTF8.GetString( obj[10] as byte[] );
			// Each generic value sits at slot 11 plus its suffix: Value05 is at slot 16, and
			// Value09 is at slot 20, the last slot read.
			Value00 = System.Convert.ToInt32( obj[11] );
			Value01 = System.Convert.ToInt32( obj[12] );
			Value02 = System.Convert.ToInt32( obj[13] );
			Value03 = System.Convert.ToInt32( obj[14] );
			Value04 = System.Convert.ToInt32( obj[15] );
			Value05 = System.Convert.ToInt32( obj[16] );
			Value06 = System.Convert.ToInt32( obj[17] );
			Value07 = System.Convert.ToInt32( obj[18] );
			Value08 = System.Convert.ToInt32( obj[19] );
			Value09 = System.Convert.ToInt32( obj[20] );

        }
    }
}
