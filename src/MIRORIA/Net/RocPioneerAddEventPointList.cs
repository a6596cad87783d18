/*
 * Parses pioneer partner event-point data from positional object arrays. The list reads its class
 * code from slot 0 and passes the nested array in slot 1 to MsgPackHelper.ParseArrayList, which
 * builds RocPioneerAddEventPointInfo entries from it. Each entry reads five integers in a fixed
 * slot order.
 */
using UnityEngine;

namespace MIRORIA.Net
{
    //パイオニアパートナー経験点加算イベントポイント
    public class RocPioneerAddEventPointInfo : IMsgPack 
    {
        /// <summary>
        /// Parse元のクラスコード
        /// </summary>
        public int ClassCode { get; protected set; }

        /// <summary>
        /// チームid
        /// </summary>
        public int TeamNumber { get; protected set; }

        /// <summary>
        /// イベントID
        /// </summary>
        public int EventId { get; protected set; }

        public int Type{ get; protected set; }

        /// <summary>
        /// 加算イベントポイント.
        /// </summary>
        public int AddEventPoint { get; protected set; }
        
        public void Parse(object[] obj)
        {
            // Slots are read by position, so obj must hold at least five elements in this order.
            // Convert.ToInt32 accepts any boxed numeric type and turns null into 0.
            ClassCode = System.Convert.ToInt32(obj[0]);
            TeamNumber = System.Convert.ToInt32(obj[1]);
            EventId = System.Convert.ToInt32(obj[2]);
            Type = System.Convert.ToInt32(obj[3]);
            AddEventPoint = System.Convert.ToInt32(obj[4]);
        }
    }
    
    
    //パイオニアパートナー経験点加算イベントポイントリスト
    public class RocPioneerAddEventPointList : IMsgPack 
    {
        /// <summary>
        /// Parse元のクラスコード
        /// </summary>
        public int ClassCode { get; protected set; }

        /// <summary>
        /// パイオニアパートナー経験点加算イベントポイント. <para />
        /// </summary>
        public RocPioneerAddEventPointInfo[] PioneerAddEventPointList {get; protected set;}

        public void Parse(object[] obj)
        {
            ClassCode = System.Convert.ToInt32(obj[0]);
            // As in the forest list, a slot 1 value that isn't an array reaches the helper as
            // null.
            PioneerAddEventPointList = MsgPackHelper.ParseArrayList<RocPioneerAddEventPointInfo>(obj[1] as object[]);
        }
    }
}
