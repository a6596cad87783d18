/*
 * Ends a pioneer run for a team as failed and folds the server's reply into the client caches:
 * team info, reward items, money, map totals and lists, landmarks, active skills, evaluation
 * rewards and event points. The map template id taken from the team info keys the map total and
 * landmark updates, so both are skipped when no team info arrives. Team info is applied before the
 * error check, and everything else only on a reply without an error. team_no is validated and
 * serialized the same way as in the other pioneer requests.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

namespace MIRORIA.Net
{
	public class ReqApiPioneerEndFailed : ReqApiBase
	{
		public ReqApiPioneerEndFailed()
		{
		}

		public override void PostConnectProcess()
		{
			// Stays 0 unless team info is present, and a 0 then skips the map total and landmark
			// updates further down.
			int mapTemplateId = 0;

			if (Response.Result != null)
			{
				if (Response.Result.ContainsKey(ServerClassCode.RocTeamInfo))
				{
					var info = Response.Result[ServerClassCode.RocTeamInfo] as RocTeamInfo;
					if (info != null)
					{
						TeamList.SetTeamInfo(info);
						mapTemplateId = info.MapTemplateId;
					}
				}
			}

			// This check comes after the team info step, so an error reply still updates the team.
			if (Response.IsError)
			{
				return;
			}

			if (Response.Result.ContainsKey(ServerClassCode.RocPioneerRewardItemInfo))
			{
				var info = Response.Result[ServerClassCode.RocPioneerRewardItemInfo] as RocPioneerRewardItemInfo;
				if (info != null)
				{
					TeamList.SetPioneerRewardInfo(team_no, info);

					// Collects only reward entries whose type bits equal ITEM and whose sub bits
					// are not the flag sub-type. Anything else, equipment included, never reaches
					// ItemList from this loop.
					var addInfos = new List<RocAddItemInfo>();
					foreach (var item in info.RocAddItemInfo)
					{
						//装備以外
						if ((item.ItemTemplateId & (int)ItemTemplateType.TYPE_MASK) != (int)ItemTemplateType.ITEM)
						{
							continue;
						}

						//フラッグ系
						if ((item.ItemTemplateId & (int)ItemTemplateType.SUB_MASK) == (int)ItemTemplateFlagTenContinentType.FLAG_SUB)
						{
							continue;
						}

						addInfos.Add(item);
					}
					// Skips the ItemList call when the filter left nothing.
					if (addInfos.Count > 0)
					{
						ItemList.UpdateFrom(addInfos.ToArray());
					}

					// Only the first money entry is applied to the cached player sync, and a
					// missing sync object leaves money unchanged.
					if (info.RocMoneyInfo.Length > 0)
					{
						var sync = NetCache.SharedInstance.Get(ServerClassCode.RocPlayerSync) as RocPlayerSync;
						if (sync != null)
						{
							sync.SetMoneyInfo(info.RocMoneyInfo[0]);
						}
					}
				}
			}

			if (mapTemplateId > 0 && Response.Result.ContainsKey(ServerClassCode.RocPioneerMapTotalList))
			{
				MapList.SetTotalList(mapTemplateId, Response.Result[ServerClassCode.RocPioneerMapTotalList] as RocPioneerMapTotalList);
			}
			if (Response.Result.ContainsKey(ServerClassCode.RocPioneerMapList))
			{
				MapList.SetMapList(Response.Result[ServerClassCode.RocPioneerMapList] as RocPioneerMapList);
			}

			if (mapTemplateId > 0 && Response.Result.ContainsKey(ServerClassCode.RocPioneerLandmarksList))
			{
				MapList.SetLandmarkList(mapTemplateId, Response.Result[ServerClassCode.RocPioneerLandmarksList] as RocPioneerLandmarksList);
			}

			if (Response.Result.ContainsKey(ServerClassCode.RocPioneerActivateSkillList))
			{
				TeamList.SetActivateSkillList(team_no, Response.Result[ServerClassCode.RocPioneerActivateSkillList] as RocPioneerActivateSkillList);
			}

			if (Response.Result.ContainsKey(ServerClassCode.RocPioneerEvaluationInfo))
			{
				var info = Response.Result[ServerClassCode.RocPioneerEvaluationInfo] as RocPioneerEvaluationInfo;
				TeamList.SetEvaluationInfo(team_no, info);

				// Each reward is routed by its type bits: ITEM goes to ItemList, RECIPE goes to
				// RecipeList, and EQUIP does nothing. The MONEY branch compares the whole id
				// rather than masked bits, and it is reached only when the type bits matched none
				// of the three earlier kinds.
				foreach (var item in info.PioneerEvaluationReward)
				{
					//アイテム
					if ((item.ItemTemplateId & (int)ItemTemplateType.TYPE_MASK) == (int)ItemTemplateType.ITEM)
					{
						ItemList.UpdateFrom(new RocItemInfo(item));
					}
					//装備
					else if ((item.ItemTemplateId & (int)ItemTemplateType.TYPE_MASK) == (int)ItemTemplateType.EQUIP)
					{
						//それはない
					}
					//レシピ
					else if ((item.ItemTemplateId & (int)ItemTemplateType.TYPE_MASK) == (int)ItemTemplateType.RECIPE)
					{
						RecipeList.SetRecipeInfo(new RocRecipeInfo(item));
					}
					//リーブス
					else if (item.ItemTemplateId == (int)ItemTemplateType.MONEY)
					{
						var sync = NetCache.SharedInstance.Get(ServerClassCode.RocPlayerSync) as RocPlayerSync;
						if (sync != null)
						{
							sync.SetMoneyInfo(item);
						}
					}
				}
			}

			if (Response.Result.ContainsKey(ServerClassCode.RocPioneerAddEventPointList))
			{
				TeamList.SetAddEventPointList(team_no, Response.Result[ServerClassCode.RocPioneerAddEventPointList] as RocPioneerAddEventPointList);
			}
		}

		public override string ApiName { get { return "pioneer_end_failed"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	
		/// <summary>
		/// This team index is sent to the server and is the key for every TeamList update in
		/// PostConnectProcess.
		/// </summary>
		public int team_no { get; set; }
	
		public override bool IsValid()
		{
			if (!base.IsValid()) {
				return false;
			}
		
			if (!IsValid_int(team_no, true, 0, 2)) {
				return false;
			}
		
			return true;
		}

		public override string ToPostData()
		{
			var sb = new StringBuilder();
			sb.Append(base.ToPostData());


			if (sb.Length > 0)
			{
				sb.Append("&");
			}
			sb.Append("team_no=" + team_no);
	
			return sb.ToString();
		}

		public override object[] Pack()
		{
			var list = new List<object>();
			list.AddRange(base.Pack());

			list.Add(team_no);

			return list.ToArray();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);

			team_no = Convert.ToInt32(obj[count++]);

		}
	}
}
