/*
 * Holds a message parsed from a MsgPack array and flattens its pioneer entries for lookups. Parse
 * fills PioneerList, and both lookups then walk it, so they need Parse to have run first, or the
 * foreach meets a null array.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace MIRORIA.Net
{
	/// <summary>
	/// 20002 開拓クエスト情報
	/// </summary>
	public class RocPioneerList : IMsgPack
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public RocPioneerList()
		{
		}
		/// <summary>
		/// 任意のチームNoの経路リストの取得
		/// </summary>
		/// <returns>経路リスト</returns>
		/// <param name="teamNumber">チームのID</param>
		public List<RocPioneerRouteInfo> GetPioneerRouteInfoByTeamNumber(int teamNumber)
		{
			List<RocPioneerRouteInfo> routes = new List<RocPioneerRouteInfo>();
			foreach (var item in PioneerList)
			{
				// Results are appended in PioneerList order, each entry's own order kept; no
				// matches give an empty list, never null.
				routes.AddRange(item.GetPioneerRouteInfoByTeamNumber(teamNumber));
			}
			return routes;
		}
		/// <summary>
		/// 指定した立ち寄り未実装のランドマークの情報のリストを取得
		/// </summary>
		/// <returns>立ち寄り未実装のランドマークの情報のリスト</returns>
		/// <param name="map_id">マップのid</param>
		public List<RocPioneerLandmarksInfo> GetPioneerLandmarkInfoListByMapId(int map_id)
		{
			List<RocPioneerLandmarksInfo> list = new List<RocPioneerLandmarksInfo>();
			foreach (var item in PioneerList)
			{
				list.AddRange(item.GetPioneerLandmarkInfoListByMapId(map_id));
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
		public RocPioneerInfo[] PioneerList { get; protected set; }

		/// <summary>
		/// MsgPack変換処理
		/// </summary>
		/// <param name="obj">オブジェクト</param>
		public void Parse(object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);

			// The cast uses as, so a non-array second element reaches the helper as null.
			PioneerList = MsgPackHelper.ParseArrayList<RocPioneerInfo>(obj[1] as object[]);
		}
	}
}
