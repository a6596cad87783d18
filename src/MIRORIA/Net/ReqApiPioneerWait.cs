using System;
using System.Collections.Generic;
using System.Text;

namespace MIRORIA.Net
{
	/// <summary>
	/// 開拓終了待ちの解除
	/// </summary>
	public class ReqApiPioneerWait : ReqApiBase
	{
		public ReqApiPioneerWait()
		{
		}

		/// <summary>
		/// The team comes home with its finds, as a withdrawal does (ReqApiPioneerEndFailed): the
		/// team, rewards, rating, map counts, landmarks, logs and the units met are stored under the
		/// requested team.
		/// </summary>
		public override void PostConnectProcess()
		{
			int mapTemplateId = 0;

			if (Response.IsError)
			{
				return;
			}

			if (Response.Result.ContainsKey(ServerClassCode.RocTeamInfo))
			{
				var info = Response.Result[ServerClassCode.RocTeamInfo] as RocTeamInfo;
				if (info != null)
				{
					TeamList.SetTeamInfo(info);
					mapTemplateId = info.MapTemplateId;
				}
			}

			if (Response.Result.ContainsKey(ServerClassCode.RocPioneerRewardItemInfo))
			{
				var info = Response.Result[ServerClassCode.RocPioneerRewardItemInfo] as RocPioneerRewardItemInfo;
				if (info != null)
				{
					TeamList.SetPioneerRewardInfo(team_no, info);

					// Plain items only; equipment, maps and flags are not item list entries.
					var addInfos = new List<RocAddItemInfo>();
					foreach (var item in info.RocAddItemInfo)
					{
						if ((item.ItemTemplateId & (int)ItemTemplateType.TYPE_MASK) != (int)ItemTemplateType.ITEM)
						{
							continue;
						}
						if ((item.ItemTemplateId & (int)ItemTemplateType.SUB_MASK) == (int)ItemTemplateFlagTenContinentType.FLAG_SUB)
						{
							continue;
						}
						addInfos.Add(item);
					}
					if (addInfos.Count > 0)
					{
						ItemList.UpdateFrom(addInfos.ToArray());
					}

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

			if (Response.Result.ContainsKey(ServerClassCode.RocPioneerLogList))
			{
				TeamList.SetLogList(team_no, Response.Result[ServerClassCode.RocPioneerLogList] as RocPioneerLogList);
			}
			if (Response.Result.ContainsKey(ServerClassCode.RocPioneerGachaList))
			{
				TeamList.SetPioneerGachaList(team_no, Response.Result[ServerClassCode.RocPioneerGachaList] as RocPioneerGachaList);
			}
			if (Response.Result.ContainsKey(ServerClassCode.RocPioneerActivateSkillList))
			{
				TeamList.SetActivateSkillList(team_no, Response.Result[ServerClassCode.RocPioneerActivateSkillList] as RocPioneerActivateSkillList);
			}

			if (Response.Result.ContainsKey(ServerClassCode.RocPioneerEvaluationInfo))
			{
				var info = Response.Result[ServerClassCode.RocPioneerEvaluationInfo] as RocPioneerEvaluationInfo;
				TeamList.SetEvaluationInfo(team_no, info);

				// The rating's rewards go where their type bits say.
				foreach (var item in info.PioneerEvaluationReward)
				{
					if ((item.ItemTemplateId & (int)ItemTemplateType.TYPE_MASK) == (int)ItemTemplateType.ITEM)
					{
						ItemList.UpdateFrom(new RocItemInfo(item));
					}
					else if ((item.ItemTemplateId & (int)ItemTemplateType.TYPE_MASK) == (int)ItemTemplateType.RECIPE)
					{
						RecipeList.SetRecipeInfo(new RocRecipeInfo(item));
					}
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

		public override string ApiName { get { return "pioneer_wait"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	
		public int team_no { get; set; }

		public override bool IsValid()
		{
			if (!base.IsValid())
			{
				return false;
			}
	
			if (!IsValid_int(team_no, true, 0, 2))
			{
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
