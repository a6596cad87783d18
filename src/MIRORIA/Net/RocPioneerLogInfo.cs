using UnityEngine;
using System;

namespace MIRORIA.Net
{
	/// <summary>
	/// 20111 開拓クエストログ情報
	/// </summary>
	public class RocPioneerLogInfo : IMsgPack
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public RocPioneerLogInfo()
		{
		}
		/// <summary>
		/// Only EventLogId can be overwritten after Parse, and this is the one place outside Parse
		/// that changes a parsed field.
		/// </summary>
		public void ResetEventLogId(int id)
		{
			EventLogId = id;
		}

		/// <summary>
		/// スキルイベントであるかの判定
		/// </summary>
		/// <value><c>true</c> if this instance is skill log; otherwise, <c>false</c>.</value>
		public bool IsSkillLog
		{
			get
			{
				// The range is inclusive on both ends: 13 and 36 count as skill events, while 12
				// and 37 do not.
				return (13 <= EventId) && (EventId <= 36);
			}
		}

		/// <summary>
		/// クラスコードの取得
		/// </summary>
		public int ClassCode { get; protected set; }

		/// <summary>
		/// ログのインデック
		/// </summary>
		public int LogIndex { get; protected set; }

		/// <summary>
		/// パーティのインデック
		/// </summary>
		public int TeamNumber { get; protected set; }

		/// <summary>
		/// 選択されたかのフラグ
		/// </summary>
		public int IsSelect { get; protected set; }

		/// <summary>
		/// イベント実行日（実行日の差分）
		/// </summary>
		public int ExecuteDate { get; protected set; }

		/// <summary>
		/// ログタイプ
		/// </summary>
		public int EventId { get; protected set; }

		/// <summary>
		/// ログID
		/// </summary>
		public int EventLogId { get; protected set; }

		/// <summary>
		/// 話者
		/// </summary>
		public int SpeechUnitIndex { get; protected set; }

		/// <summary>
		/// 敵のID
		/// </summary>
		public int EnemyId { get; protected set; }

		/// <summary>
		/// ランドマークのID
		/// </summary>
		public int LandmarkId { get; protected set; }

		/// <summary>
		/// 最後の1PTみんなの残体力
		/// </summary>
		public int TeamLife { get; protected set; }

		/// <summary>
		/// 入手アイテム０
		/// </summary>
		public int GainItemTemplateId0 { get; protected set; }

		/// <summary>
		/// 入手アイテム１
		/// </summary>
		public int GainItemTemplateId1 { get; protected set; }

		/// <summary>
		/// 入手アイテム２
		/// </summary>
		public int GainItemTemplateId2 { get; protected set; }

		/// <summary>
		/// 入手アイテム３
		/// </summary>
		public int GainItemTemplateId3 { get; protected set; }

		/// <summary>
		/// 入手アイテム４
		/// </summary>
		public int GainItemTemplateId4 { get; protected set; }

		/// <summary>
		/// 敵のライフ
		/// </summary>
		public int EnemyLife { get; protected set; }

		/// <summary>
		/// 選択肢タイプ
		/// </summary>
		public int SelectType { get; protected set; }

		/// <summary>
		/// 章構成のインデックス
		/// </summary>
		public int ChapterIndex { get; protected set; }

		/// <summary>
		/// MsgPack変換処理
		/// </summary>
		/// <param name="obj">オブジェクト</param>
		public void Parse(object[] obj)
		{
			// Nineteen fields are read by fixed position 0 to 18. A shorter array throws
			// IndexOutOfRangeException, and reordering these lines would shift every field.
			ClassCode = Convert.ToInt32(obj[0]);
			LogIndex = Convert.ToInt32(obj[1]);
			TeamNumber = Convert.ToInt32(obj[2]);
			// The flag stays an int as sent, so callers compare it to numbers rather than to true
			// or false.
			IsSelect = Convert.ToInt32(obj[3]);
			ExecuteDate = Convert.ToInt32(obj[4]);
			EventId = Convert.ToInt32(obj[5]);
			EventLogId = Convert.ToInt32(obj[6]);
			SpeechUnitIndex = Convert.ToInt32(obj[7]);
			EnemyId = Convert.ToInt32(obj[8]);
			LandmarkId = Convert.ToInt32(obj[9]);
			TeamLife = Convert.ToInt32(obj[10]);
			GainItemTemplateId0 = Convert.ToInt32(obj[11]);
			GainItemTemplateId1 = Convert.ToInt32(obj[12]);
			GainItemTemplateId2 = Convert.ToInt32(obj[13]);
			GainItemTemplateId3 = Convert.ToInt32(obj[14]);
			GainItemTemplateId4 = Convert.ToInt32(obj[15]);
			EnemyLife = Convert.ToInt32(obj[16]);
			SelectType = Convert.ToInt32(obj[17]);
			ChapterIndex = Convert.ToInt32(obj[18]);
		}
	}
}
