/*
 * Fills a forest unit list from a positional object array: slot 0 holds the class code and slot 1
 * holds the nested unit entries.
 */
using UnityEngine;

namespace MIRORIA.Net
{
    /// <summary>
    /// 森林ユニットリスト
    /// </summary>
    public class RocForestUnitList : IMsgPack 
    {
        /// <summary>
        /// Parse元のクラスコード
        /// </summary>
        public int ClassCode { get; protected set; }

        /// <summary>
        /// 森林ユニットリスト
        /// </summary>
        public RocForestUnitInfo[] ForestUnitList {get; protected set;}

        public void Parse(object[] obj)
        {
            ClassCode = System.Convert.ToInt32(obj[0]);
            // Slot 1 is cast with as, so a value that isn't an object array reaches the helper as
            // null.
            ForestUnitList = MsgPackHelper.ParseArrayList<RocForestUnitInfo>(obj[1] as object[]);
        }
    }
}
