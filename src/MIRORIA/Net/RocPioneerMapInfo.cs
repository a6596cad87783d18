using UnityEngine;
using System;

namespace MIRORIA.Net
{
	/// <summary>
	/// 20113   開拓クエストマップ情報
	/// </summary>
	public class RocPioneerMapInfo : IMsgPack
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public RocPioneerMapInfo()
		{
		}

		/// <summary>
		/// This raises only the local count; PioneerRate is left unchanged, so the two can disagree
		/// until the next Parse overwrites both.
		/// </summary>
		public void AddPioneerCount()
		{
			PioneerCount++;
		}

		/// <summary>
		/// クラスコードの取得
		/// </summary>
		public int ClassCode { get; protected set; }

		/// <summary>
		/// マップのid
		/// </summary>
		public int MapTemplateId { get; protected set; }

		/// <summary>
		/// 開拓率
		/// </summary>
		public int PioneerRate { get; protected set; }

		/// <summary>
		/// マップの総開拓数
		/// </summary>
		public int PioneerCount { get; protected set; }

		/// <summary>
		/// MsgPack変換処理
		/// </summary>
		/// <param name="obj">オブジェクト</param>
		public void Parse(object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);

			MapTemplateId = Convert.ToInt32(obj[1]);
			PioneerRate = Convert.ToInt32(obj[2]);
			PioneerCount = Convert.ToInt32(obj[3]);
		}
	}
}
