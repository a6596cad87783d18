/*
 * The state of one landmark on a pioneer map, parsed by Parse from fifteen positional entries.
 * Every value comes from the server except CloudOpenFlag, which CloudOpen can also set locally. A
 * later Parse of fresh data overwrites that local value with the server's.
 */
using System;

namespace MIRORIA.Net
{
	/// <summary>
	/// マップ上の置き場(ランドマーク)の状態。時刻はUNIX時間(0は無し)
	/// </summary>
	public class RocPioneerLandmarksInfo : IMsgPack
	{
		public RocPioneerLandmarksInfo()
		{
		}

		/// <summary>
		/// 雲が晴れた演出を見せた後、クライアント側で開いた状態にする
		/// </summary>
		public void CloudOpen()
		{
			// Sets the flag only on this client copy. Nothing is sent, and the next Parse replaces
			// it with whatever the server reports.
			CloudOpenFlag = 1;
		}

		public int ClassCode { get; protected set; }
		public int MapTemplateId { get; protected set; }
		public int LandmarkId { get; protected set; }
		public int LandmarkIndex { get; protected set; }
		public int LifeNow { get; protected set; }
		public int LifeMax { get; protected set; }
		public int DeathTime { get; protected set; }
		public int LastAppearTime { get; protected set; }
		public int LastHealingTime { get; protected set; }
		public int BattleFlag { get; protected set; }
		public int BattleWinFlag { get; protected set; }
		public int BaseOpenFlag { get; protected set; }
		public int CloudOpenFlag { get; protected set; }
		public int ClearedDrawValue { get; protected set; }
		public int PioneerCount { get; protected set; }

		public void Parse(object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);
			MapTemplateId = Convert.ToInt32(obj[1]);
			LandmarkId = Convert.ToInt32(obj[2]);
			LandmarkIndex = Convert.ToInt32(obj[3]);
			LifeNow = Convert.ToInt32(obj[4]);
			LifeMax = Convert.ToInt32(obj[5]);
			DeathTime = Convert.ToInt32(obj[6]);
			LastAppearTime = Convert.ToInt32(obj[7]);
			LastHealingTime = Convert.ToInt32(obj[8]);
			BattleFlag = Convert.ToInt32(obj[9]);
			BattleWinFlag = Convert.ToInt32(obj[10]);
			BaseOpenFlag = Convert.ToInt32(obj[11]);
			CloudOpenFlag = Convert.ToInt32(obj[12]);
			ClearedDrawValue = Convert.ToInt32(obj[13]);
			PioneerCount = Convert.ToInt32(obj[14]);
		}
	}
}
