/*
 * Decodes ClassCode from slot 0 and PresentLogList from slot 1, the RocPresentLogInfo array built
 * by MsgPackHelper.ParseArrayList. Slot 1 is cast with as, so a value that is not an object[]
 * arrives as null.
 */
using System;

namespace MIRORIA.Net
{
    public class RocPresentLogList : IMsgPack
    {
        public RocPresentLogList()
        {
        }

        /// <summary>
        /// 構造体コード
        /// </summary>
        public int ClassCode { get; protected set; }
        /// <summary>
        /// プレゼントログ一覧
        /// </summary>
        public RocPresentLogInfo[] PresentLogList{ get; protected set; }

        public void Parse(object[] obj)
        {
			ClassCode = System.Convert.ToInt32( obj[0] );
			PresentLogList = MsgPackHelper.ParseArrayList<RocPresentLogInfo>( obj[1] as object[] );


        }
    }
}
