/*
 * Decodes a four-slot player record: three ints read with Convert.ToInt32, then the nickname
 * decoded from the UTF-8 bytes in slot 3.
 */
using System;
using System.Text;

namespace MIRORIA.Net
{
    public class RocPlayerNameInfo : IMsgPack
    {
        public RocPlayerNameInfo()
        {
        }

        /// <summary>
        /// 構造体コード
        /// </summary>
        public int ClassCode { get; protected set; }
        /// <summary>
        /// ID
        /// </summary>
        public int PlayerId { get; protected set; }
        /// <summary>
        /// プレイヤーの状態
        /// </summary>
        public int State { get; protected set; }
        /// <summary>
        /// ニックネーム
        /// </summary>
        public string PlayerName { get; protected set; }

        public void Parse(object[] obj)
        {
			ClassCode = System.Convert.ToInt32( obj[0] );
			PlayerId = System.Convert.ToInt32( obj[1] );
			State = System.Convert.ToInt32( obj[2] );
			// Slot 3 must be a byte[]. Otherwise the as-cast gives null and GetString throws
			// ArgumentNullException, leaving the three ints already set.
			PlayerName = System.Text.Encoding.UTF8.GetString( obj[3] as byte[] );

        }
    }
}
