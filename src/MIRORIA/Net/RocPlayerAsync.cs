/*
 * Holds per-player counters and timestamps sent by the server for presents, rescue requests,
 * banners, news, quests and notices. Parse reads ten positional values. AddPioneerEndCount is the
 * only local change.
 */
using System;
using UnityEngine;

namespace MIRORIA.Net
{
	public class RocPlayerAsync : IMsgPack
	{
		public int ClassCode { get; protected set; }
		// プレゼント、受領した数
		public int PresentCount { get; protected set; }
		// 救援依頼、受領した数
		public int FriendRecvCount { get; protected set; }
		// バナー、最後の時刻
		public int BannerLastUpdateTime { get; protected set; }
		// 最新情報、最後の時刻
		public int StreamNewsLastUpdateTime { get; protected set; }
		// クエスト、消化数
		public int QuestCount { get; protected set; }
		// パイオニアシーン終了、カウント
		public int PioneerEndCount { get; protected set; }
		// クエストキャンセル、カウント
		public int QuestCancelCount { get; protected set; }
		// 滅亡した光の街、お知らせ時刻
		public int LightRuinsNoticeTime { get; protected set; }
		// 森でゾンビ、ローカル通知時刻
		public int ForestLocalNotifTime { get; protected set; }

		public RocPlayerAsync()
		{
		}

		// パイオニアシーンに行ってクエスト終了のアニメーションを見たので。
		public void AddPioneerEndCount()
		{
			// Keeps the count within 0 to 5: 3 becomes 4 and 5 stays 5. A parsed value outside
			// that range is pulled back in, so 8 becomes 5 and -3 becomes 0.
			PioneerEndCount = Mathf.Clamp(PioneerEndCount + 1, 0, 5);
		}

		public void Parse( object[] obj )
		{
			ClassCode            = System.Convert.ToInt32( obj[0] );
			PresentCount         = System.Convert.ToInt32( obj[1] );
			FriendRecvCount      = System.Convert.ToInt32( obj[2] );
			BannerLastUpdateTime = System.Convert.ToInt32( obj[3] );
			StreamNewsLastUpdateTime  = System.Convert.ToInt32( obj[4] );
			QuestCount           = System.Convert.ToInt32( obj[5] );
			PioneerEndCount      = System.Convert.ToInt32( obj[6] );
			QuestCancelCount     = System.Convert.ToInt32( obj[7] );
			LightRuinsNoticeTime = System.Convert.ToInt32( obj[8] );
			ForestLocalNotifTime = System.Convert.ToInt32( obj[9] );
		}
	}
}
