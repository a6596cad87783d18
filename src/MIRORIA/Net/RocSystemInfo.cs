/*
 * Holds account-level flags: a review value, last share times for three social services, an
 * inviter and login counts. The share checks turn both the stored time and the server time into
 * dates shifted by GetDateTimeJST, and they allow a post whenever those dates differ.
 */
using System;
using ElbeRix.Unity;

namespace MIRORIA.Net
{
	public class RocSystemInfo : IMsgPack
	{
		public int ClassCode { get; protected set; }
		public int Review { get; protected set; }
		public int LastTwitterTime { get; protected set; }
		public int LastFacebookTime { get; protected set; }
		public int LastLineTime { get; protected set; }
		public int InvitePlayerId { get; protected set; }
		public int LoginCount { get; protected set; }
		public int LoginTotal { get; protected set; }
		public int LoginCountCache { get; protected set; }


		public RocSystemInfo()
		{
		}

		// ツイッター投稿できるか
		public bool IsPostMessageTwitter()
		{
			DateTime dt0 = GetDateTimeJST((ulong)LastTwitterTime);

			return IsCompDateTime(dt0);
		}

		// フェイスブック投稿できるか
		public bool IsPostMessageFacebook()
		{
			DateTime dt0 = GetDateTimeJST((ulong)LastFacebookTime);

			return IsCompDateTime(dt0);
		}

		// ライン投稿できるか
		public bool IsPostMessageLine()
		{
			DateTime dt0 = GetDateTimeJST((ulong)LastLineTime);

			return IsCompDateTime(dt0);
		}

		// ４時以降か
		public bool IsCompDateTime(DateTime t0)
		{
			// A stored time of 0 falls in 1970, so a service never used always counts as postable.
			DateTime dt1 = GetDateTimeJST(MCSystem.GetUnixServerTime());

			if(t0.Date != dt1.Date)
			{
				return true;
			}
			return false;
		}

		// サーバー時間
		public DateTime GetDateTimeJST(ulong utc)
		{
			// The net shift is +9h −4h = +5h from UTC, so a new day starts at 04:00 in the +9h
			// zone. A post at 03:30 is dated the previous day and a post at 04:10 is dated today,
			// so the second one is allowed even on the same calendar day.
			return new DateTime(1970, 1, 1, 0, 0, 0, 0)
				.AddSeconds( (utc + 32400UL) - 14400UL );
		}

		public void Parse( object[] obj )
		{
			ClassCode             = System.Convert.ToInt32( obj[0] );
			Review                = System.Convert.ToInt32( obj[1] );
			LastTwitterTime       = System.Convert.ToInt32( obj[2] );
			LastFacebookTime      = System.Convert.ToInt32( obj[3] );
			LastLineTime          = System.Convert.ToInt32( obj[4] );
			InvitePlayerId        = System.Convert.ToInt32( obj[5] );
			LoginCount            = System.Convert.ToInt32( obj[6] );
			LoginTotal            = System.Convert.ToInt32( obj[7] );
			LoginCountCache       = System.Convert.ToInt32( obj[8] );
		}
	}
}
