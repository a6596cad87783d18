/*
 * Decodes a list message: slot 0 becomes ClassCode, and slot 1, cast to object[], goes to
 * MsgPackHelper.ParseArrayList to build the RocPioneerGachaInfo array.
 */
using System;

namespace MIRORIA.Net
{
    public class RocPioneerGachaList : IMsgPack
    {
        public RocPioneerGachaList()
        {
        }

        /// <summary>
        /// 構造体コード
        /// </summary>
        public int ClassCode { get; protected set; }
        public RocPioneerGachaInfo[] PioneerGachaList{ get; protected set; }

        public void Parse(object[] obj)
        {
			ClassCode = System.Convert.ToInt32( obj[0] );
			PioneerGachaList = MsgPackHelper.ParseArrayList<RocPioneerGachaInfo>( obj[1] as object[] );


        }
    }
}
