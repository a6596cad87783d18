/*
 * Decodes a two-slot message into ClassCode and PioneerMapList, the RocPioneerMapInfo array that
 * MsgPackHelper.ParseArrayList builds from slot 1 after an as-cast to object[].
 */
using System;

namespace MIRORIA.Net
{
    public class RocPioneerMapList : IMsgPack
    {
        public RocPioneerMapList()
        {
        }

        /// <summary>
        /// 構造体コード
        /// </summary>
        public int ClassCode { get; protected set; }
        public RocPioneerMapInfo[] PioneerMapList{ get; protected set; }

        public void Parse(object[] obj)
        {
			ClassCode = System.Convert.ToInt32( obj[0] );
			PioneerMapList = MsgPackHelper.ParseArrayList<RocPioneerMapInfo>( obj[1] as object[] );


        }
    }
}
