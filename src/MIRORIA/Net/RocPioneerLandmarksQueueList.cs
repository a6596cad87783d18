/*
 * Decodes ClassCode from slot 0 and, through MsgPackHelper.ParseArrayList, the landmark queue
 * entries from slot 1 into LandmarksQueueList.
 */
using System;

namespace MIRORIA.Net
{
    public class RocPioneerLandmarksQueueList : IMsgPack
    {
        public RocPioneerLandmarksQueueList()
        {
        }

        /// <summary>
        /// 構造体コード
        /// </summary>
        public int ClassCode { get; protected set; }
        public RocPioneerLandmarksQueueInfo[] LandmarksQueueList{ get; protected set; }

        public void Parse(object[] obj)
        {
			ClassCode = System.Convert.ToInt32( obj[0] );
			// The as-cast hands the helper null when slot 1 holds anything but an object[].
			LandmarksQueueList = MsgPackHelper.ParseArrayList<RocPioneerLandmarksQueueInfo>( obj[1] as object[] );


        }
    }
}
