/*
 * State of the big tree: level, experience, point balance, tutorial count and three in-use item
 * ids. Parse fills everything from an eight-field message array by position, and the Set overloads
 * later overwrite only the fields a reply carries.
 */
using System;

namespace MIRORIA.Net 
{
	public class RocForestInfo : IMsgPack
	{
		public RocForestInfo(){}

		/// <summary>
		/// Takes the running totals, so applying the same reply twice changes nothing.
		/// </summary>
		public void Set(RocForestPointInfo ro)
		{
			Point = ro.TotalPoint;
			Exp = ro.TotalExp;
			Level = ro.TotalLv;
		}

		/// <summary>
		/// Only the tutorial count changes; level, experience and points keep their last values.
		/// </summary>
		public void Set(RocForestTutorialStep ro)
		{
			TutorialCount = ro.TutorialCount;
		}

        // クラス種別
        public int ClassCode { get; protected set; }
        // 巨大樹レベル
        public int Level { get; protected set; }
        // 巨大樹ExP
        public int Exp { get; protected set; }
        // 所有ポイント
        public int Point { get; protected set; }
        // チュートリアルカウント
        public int TutorialCount { get; protected set; }
        // 使用中アイテム
        public int UseItemTemplateId0 { get; protected set; }
        public int UseItemTemplateId1 { get; protected set; }
        public int UseItemTemplateId2 { get; protected set; }
		#region IMsgPack

		public void Parse( object[] obj )
		{
			ClassCode = Convert.ToInt32( obj[ 0 ] );
            // After the class code the order is level, exp, points, tutorial count, then item ids
            // 0 to 2.
            Level = Convert.ToInt32(obj[1]);
            Exp = Convert.ToInt32(obj[2]);
            Point = Convert.ToInt32(obj[3]);
            TutorialCount = Convert.ToInt32(obj[4]);
            UseItemTemplateId0 = Convert.ToInt32(obj[5]);
            UseItemTemplateId1 = Convert.ToInt32(obj[6]);
            UseItemTemplateId2 = Convert.ToInt32(obj[7]);
		}

		#endregion
	}
}
