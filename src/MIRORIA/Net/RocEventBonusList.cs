using System;

namespace MIRORIA.Net
{
	/// <summary>
	/// 受け取り済みのイベント報酬(Type 1:累計 / 2:デイリー)
	/// </summary>
	public class RocEventBonusList : IMsgPack
	{
		public RocEventBonusList(){}

		/// <summary>
		/// The claimed bonus, or null while it is not claimed.
		/// </summary>
		public RocEventBonusInfo GetData(int type, int eventId, int bonusIndex)
		{
			return Array.Find(EventBonusList, i => i.Type == type && i.EventId == eventId && i.EventBonusIndex == bonusIndex);
		}

        // クラス種別
        public int ClassCode { get; protected set; }
        // 受け取り済み報酬一覧
        public RocEventBonusInfo[] EventBonusList { get; protected set; }

		public void Parse( object[] obj )
		{
			ClassCode = Convert.ToInt32( obj[ 0 ] );
            EventBonusList = MsgPackHelper.ParseArrayList<RocEventBonusInfo>(obj[1] as object[]);
		}
	}
}
