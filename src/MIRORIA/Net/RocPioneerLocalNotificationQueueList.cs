/*
 * Decodes a two-slot message: ClassCode comes from slot 0, and slot 1 becomes an array of
 * RocPioneerLocalNotificationQueueInfo built by MsgPackHelper.ParseArrayList.
 */
using System;

namespace MIRORIA.Net
{
    public class RocPioneerLocalNotificationQueueList : IMsgPack
    {
        public RocPioneerLocalNotificationQueueList()
        {
        }

        /// <summary>
        /// 構造体コード
        /// </summary>
        public int ClassCode { get; protected set; }
        public RocPioneerLocalNotificationQueueInfo[] LocalNotificationQueueList{ get; protected set; }

        public void Parse(object[] obj)
        {
			ClassCode = System.Convert.ToInt32( obj[0] );
			// Slot 1 must be an object[]; any other type is passed on as null.
			LocalNotificationQueueList = MsgPackHelper.ParseArrayList<RocPioneerLocalNotificationQueueInfo>( obj[1] as object[] );


        }
    }
}
