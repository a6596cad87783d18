using UnityEngine;
using System;
using System.Collections.Generic;

namespace MIRORIA.Net
{
	/// <summary>
	/// 20112 開拓クエストログリスト
	/// </summary>
	public class RocPioneerLogList : IMsgPack
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public RocPioneerLogList()
		{
		}
		/// <summary>
		/// 任意のパーティ番号のログ情報リストの取得
		/// </summary>
		/// <returns>ログ情報リスト</returns>
		/// <param name="teamNumber">パーティ番号</param>
		public List<RocPioneerLogInfo> GetLogInfoByTeamNumber(int teamNumber)
		{
			// This returns a new list in LogList order holding only that team's entries, or an
			// empty list if none match. LogList must be set by Parse first.
			List<RocPioneerLogInfo> list = new List<RocPioneerLogInfo>();
			foreach (var item in LogList)
			{
				if (item.TeamNumber != teamNumber)
				{
					continue;
				}
				list.Add(item);
			}
			return list;
		}

		/// <summary>
		/// クラスコードの取得
		/// </summary>
		public int ClassCode { get; protected set; }

		/// <summary>
		/// リスト
		/// </summary>
		public RocPioneerLogInfo[] LogList { get; protected set; }

		/// <summary>
		/// MsgPack変換処理
		/// </summary>
		/// <param name="obj">オブジェクト</param>
		public void Parse(object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);

			// obj[1] holds one nested array per log entry, each parsed by RocPioneerLogInfo.Parse.
			LogList = MsgPackHelper.ParseArrayList<RocPioneerLogInfo>(obj[1] as object[]);
		}
	}
}
