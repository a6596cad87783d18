using System;

namespace MIRORIA.Net
{
	public class RocEventList : IMsgPack
	{
		public RocEventList(){}

		/// <summary>
		/// Returns null when the event is not in the list.
		/// </summary>
		public RocEventInfo GetDataFromID(int eventId)
		{
			return Array.Find(EventList, i => i.EventId == eventId);
		}

        // クラス種別
        public int ClassCode { get; protected set; }
        // イベント一覧
        public RocEventInfo[] EventList { get; protected set; }

		public void Parse( object[] obj )
		{
			ClassCode = Convert.ToInt32( obj[ 0 ] );
            EventList = MsgPackHelper.ParseArrayList<RocEventInfo>(obj[1] as object[]);
		}
	}
}
