/*
 * Runs the result sequence of a finished team run as one coroutine started in Start, so Init must
 * be called before Start runs. It first waits for a scout controller and stops if that reports
 * failure; otherwise it shows in turn, each when it applies, the evaluation dialog, the reward
 * list, a one-time event point explanation, the sale summary and, in ResultItem mode only, the
 * base-open and new-map dialogs. Most steps spawn a child dialog, enable UICamera.allowInput and
 * poll a flag that the dialog's callback sets while disabling input again. Finish raises OnFinish
 * and destroys this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MIRORIA;
using MIRORIA.Net;

public class PioneerResultController : MonoBehaviour
{
	public enum Mode
	{
		ResultItem,
		ResultFood
	}

	// アイテムIDの種別
	private const int TYPE_BIT = 0x00F00000;
	/// <summary>
	/// Ids are typed by masking with TYPE_BIT; MONEY_ITEM_ID and DEFEATED_TEXT_ID serve as list
	/// keys beside real item ids.
	/// </summary>
	private const int TYPE_MAP_INFO = 0x00500000;
	private const int MONEY_ITEM_ID = 0x00F00000;
	private const int EVENT_POINT_ITEM_ID = 0x00E00000;
	/// <summary>
	/// Masked with TYPE_BIT this id equals the result dialog's TYPE_UNIT, so defeat lines are
	/// listed in its unit section.
	/// </summary>
	private const int DEFEATED_TEXT_ID = 0x00100001;

	// イベント種別
	private const int EVENT_TYPE_NONE = 0;
	private const int EVENT_TYPE_BATTLE = 9;
	private const int EVENT_TYPE_DEFEAT = 12;

	// プレハブ
	public GameObject dialogMapResultPrefab;
	public GameObject dialogResultSalePrefab;
	public GameObject pioneerScoutControllerPrefab;
	public GameObject dialogEvaluatePrefab;
	public GameObject dialogIventDataPrefab;

	public System.Action OnFinish;

	RocPioneerRewardItemInfo rewardItemInfo = null;

	Mode mode = Mode.ResultItem;
	TeamInfo teamInfo = null;
	bool bForceFailed = false;
	/// <summary>
	/// Set by OnClickEventPointOk, which the explanation view's Button1 calls by name; polled by
	/// DisplayEventPointExplanation.
	/// </summary>
	bool bFinishedEventPointExp = false;

	/// <summary>
	/// _bForceFailed marks the run as lost whatever TeamLifeNow is: it picks the failure title and
	/// skips the evaluation dialog and evaluation rewards.
	/// </summary>
	public void Init(Mode _mode, TeamInfo _teamInfo, RocPioneerRewardItemInfo _info, bool _bForceFailed = false)
	{
		mode = _mode;
		teamInfo = _teamInfo;
		rewardItemInfo = _info;
		bForceFailed = _bForceFailed;
	}

	void Start()
	{
		StartCoroutine(_Routine());
	}

	private IEnumerator _Routine()
	{
		{
			var co = PioneerScout();
			yield return StartCoroutine(co);
			// co.Current holds the last value PioneerScout yielded, 1 on success and 0 otherwise;
			// on 0 every later step, Finish included, is skipped.
			if ((int)co.Current == 0) { yield break; }
		}

		if (!bForceFailed && PlayerData.IsUnlockMap1_1)
		{
			yield return StartCoroutine(DisplayEvaluateDialog());
		}

		yield return StartCoroutine(DisplayItemGetDialog());

		yield return StartCoroutine(DisplayEventPointExplanation());

		yield return StartCoroutine(DisplayItemSellDialog());

		// ResultFood runs end after the sale step.
		if (mode == Mode.ResultItem)
		{
			yield return StartCoroutine(DisplayBaseOpenDialog());
			yield return StartCoroutine(DisplayMapGetDialog());
		}

		Finish();
	}

	/// <summary>
	/// Input is off while the scout runs; the outcome is yielded as a final int for _Routine to
	/// read.
	/// </summary>
	private IEnumerator PioneerScout()
	{
		UICamera.allowInput = false;

		var psc = MCUIManager.CreateChildWithComponent<PioneerScoutController>(gameObject, pioneerScoutControllerPrefab);
		psc.Init(teamInfo);
		while (!psc.IsFinished)
		{
			yield return null;
		}

		UICamera.allowInput = false;

		Destroy(psc.gameObject);

		yield return psc.IsSuccess ? 1 : 0;
	}

	private IEnumerator DisplayEvaluateDialog()
	{
		if (teamInfo.PioneerEvaluationInfo == null) { yield break; }

		var dialog = MCUIManager.CreateChildWithComponent<DialogEvaluate>(gameObject, dialogEvaluatePrefab);

		bool bFinished = false;

		UICamera.allowInput = true;

		dialog.Init(teamInfo.PioneerEvaluationInfo, teamInfo.Info.MapTemplateId);
		dialog.OnReturn = () =>
		{
			bFinished = true;
			UICamera.allowInput = false;
		};

		while (!bFinished) { yield return null;}
	}

	private IEnumerator DisplayItemGetDialog()
	{
		bool bFinish = false;

		// アイテムをまとめる
		var tmp = new Dictionary<int, int>();

		// スキル加算情報
		var skillAddCounts = new Dictionary<int, int>();

		// Items are merged per template id, counting only entries with AddItemCount > 0, and the
		// count includes the sold part: (Add 3, Sale 2) plus (Add 1, Sale 0) for one id shows 6.
		// Map-info ids are left to DisplayMapGetDialog.
		foreach (var i in rewardItemInfo.RocAddItemInfo)
		{
			// マップ情報は除く
			if ((i.ItemTemplateId & TYPE_BIT) == TYPE_MAP_INFO) { continue; }

			if (i.AddItemCount > 0)
			{
				if (!tmp.ContainsKey(i.ItemTemplateId)) { tmp[i.ItemTemplateId] = 0; }
				tmp[i.ItemTemplateId] += i.AddItemCount + i.SaleCount;

				if (!skillAddCounts.ContainsKey(i.ItemTemplateId)) { skillAddCounts[i.ItemTemplateId] = 0; }
				skillAddCounts[i.ItemTemplateId] += i.SkillAddCount;
			}
		}

		foreach (var i in rewardItemInfo.RocMoneyInfo)
		{
			// Money is summed under MONEY_ITEM_ID, skipping zero amounts.
			if (i.AddMoney == 0) { continue; }

			if (!tmp.ContainsKey(MONEY_ITEM_ID)) { tmp[MONEY_ITEM_ID] = 0; }
			tmp[MONEY_ITEM_ID] += i.AddMoney;

			if (!skillAddCounts.ContainsKey(MONEY_ITEM_ID)) { skillAddCounts[MONEY_ITEM_ID] = 0; }
			skillAddCounts[MONEY_ITEM_ID] += i.SkillAddCount;
		}

		// 敵を倒した際の戦利品
		if (teamInfo.Logs != null)
		{
			foreach (var i in teamInfo.Logs)
			{
                // Logs dated after the run's EndDateReal are ignored, here and in the defeat scan.
                if (teamInfo.Info.EndDateReal < i.ExecuteDate) continue;

				// Each battle log adds 1 to its enemy's count.
				if (i.EnemyId > 0 && i.EventId == EVENT_TYPE_BATTLE)
				{
					if (!tmp.ContainsKey(i.EnemyId)) { tmp[i.EnemyId] = 0; }
					tmp[i.EnemyId]++;
				}
			}
		}

		// 敗北したかチェック
		var rewards = new List<KeyValuePair<int, int>>(tmp);

		// A lost run adds one defeat line with count 0 per defeat log.
		if (bForceFailed || teamInfo.TeamLifeNow <= 0)
		{
			// 最終イベント以外に負けた：仲間が倒れた
			if (teamInfo.Logs != null)
			{
				foreach (var i in teamInfo.Logs)
				{
                    if (teamInfo.Info.EndDateReal < i.ExecuteDate) continue;

					if (i.EventId == EVENT_TYPE_DEFEAT)
                    {
                        rewards.Add(
                            new KeyValuePair<int,int>(DEFEATED_TEXT_ID, 0)
                        );
                    }
				}
			}
		}

		// 評価ボーナス
		List<KeyValuePair<int, int>> evalRewards = null;
		// Evaluation rewards reuse tmp after rewards was copied out of it, so clearing does not
		// touch rewards; they are merged like items but without the AddItemCount filter or skill
		// bonuses.
		if (!bForceFailed && PlayerData.IsUnlockMap1_1 && teamInfo.PioneerEvaluationInfo != null)
		{
			tmp.Clear();

			foreach (var i in teamInfo.PioneerEvaluationInfo.PioneerEvaluationReward)
			{
				if (!tmp.ContainsKey(i.ItemTemplateId)) { tmp[i.ItemTemplateId] = 0; }
				tmp[i.ItemTemplateId] += i.AddItemCount + i.SaleCount;
			}

			evalRewards = new List<KeyValuePair<int, int>>(tmp);
		}

		UICamera.allowInput = true;

		var dialog = MCUIManager.CreateChildWithComponent<PioneerResultDialog>(gameObject, dialogMapResultPrefab);
		// PIONEER_013 titles a run that was not forced to fail and kept TeamLifeNow above 0;
		// otherwise PIONEER_014.
		dialog.Init(
			Localization.Localize( (!bForceFailed && teamInfo.TeamLifeNow > 0) ? "PIONEER_013" : "PIONEER_014"),
			Localization.Localize("PIONEER_012"),
			Localization.Localize("DIALOG_BUTTON_003"),
			teamInfo,
			rewards,
			skillAddCounts,
			evalRewards
		);
		dialog.OnReturn = () =>
		{
			bFinish = true;
			UICamera.allowInput = false;

			TutorialController.UpdatePointPop();
		};
		// The tutorial point is set on the new dialog and popped in OnReturn.
		TutorialController.UpdatePoint(TutorialController.Point.PioneerResult, dialog.gameObject);

		while (!bFinish) { yield return null;}
	}

	/// <summary>
	/// Shown once: skipped when the RESULT_EVENT_POINT flag is set, the map is unknown, its world
	/// has no event, or no event points were added; the flag is set only after the player confirms.
	/// </summary>
	private IEnumerator DisplayEventPointExplanation()
	{
		if (MIRORIAApp.LocalData.FirstTimeExpData.IsFlag(FirstTimeExpType.RESULT_EVENT_POINT)) { yield break; }

		MapInfo mapInfo = MapList.Get(teamInfo.Info.MapTemplateId);
		if (mapInfo == null) { yield break; }
		if (mapInfo.WorldInfo.event_id == EVENT_TYPE_NONE) { yield break; }
		if (teamInfo.PioneerAddEventPointInfos == null || teamInfo.PioneerAddEventPointInfos.Length <= 0) { yield break; }

		bool bFinished = false;

		var sim = MCUIManager.CreateChildWithComponent<MCSimpleView>(gameObject, dialogIventDataPrefab);
		sim.InitButton();
		sim.InitSprite();
		sim.InitSysFontLabel();

		// Eight lowercase hex digits, used as localization suffix, icon asset id and sprite name.
		string itemId = EVENT_POINT_ITEM_ID.ToString("x8");
		if (sim.SysFontLabels.ContainsKey("PGM_Title"))
		{
			sim.SysFontLabels["PGM_Title"].Text = Localization.Localize("PIONEER_050");
		}
		if (sim.SysFontLabels.ContainsKey("PGM_ItemName"))
		{
			sim.SysFontLabels["PGM_ItemName"].Text = Localization.Localize(string.Format("ITEM_NAME_{0}", itemId));
		}
		if (sim.SysFontLabels.ContainsKey("PGM_ItemDetail"))
		{
			sim.SysFontLabels["PGM_ItemDetail"].Text = Localization.Localize("PIONEER_051");
		}
		if (sim.Sprites.ContainsKey("ItemIcon"))
		{
			// bFinished first only waits for the icon load; the callback sets it on failure too,
			// so a failed load leaves the icon as it was and does not stall.
			bFinished = false;

			MIRORIAApp.IconAssetManager.Load(itemId, (Object bundle, bool isError) =>
			{
				bFinished = true;
				if (bundle == null || isError)
				{
					return;
				}

				UIAtlas atlas = ((GameObject)bundle).GetComponent<UIAtlas>();
				if (atlas == null)
				{
					return;
				}

				sim.Sprites["ItemIcon"].enabled = true;
				sim.Sprites["ItemIcon"].atlas = atlas;
				sim.Sprites["ItemIcon"].spriteName = itemId;
			});

			while (!bFinished)
			{
				yield return null;
			}
		}
		if (sim.Sprites.ContainsKey("RarityIcon"))
		{
			sim.Sprites["RarityIcon"].enabled = false;
		}
		if (sim.Buttons.ContainsKey("Button1"))
		{
			sim.Buttons["Button1"].target = gameObject;
			sim.Buttons["Button1"].functionName = "OnClickEventPointOk";
		}

		bFinishedEventPointExp = false;
		UICamera.allowInput = true;
		while (!bFinishedEventPointExp)
		{
			yield return null;
		}

		sim.gameObject.SetActive(false);
		yield return null;
		Destroy(sim.gameObject);

		MIRORIAApp.LocalData.FirstTimeExpData.SetFlag(FirstTimeExpType.RESULT_EVENT_POINT, true);
	}

	private void OnClickEventPointOk()
	{
		bFinishedEventPointExp = true;
		UICamera.allowInput = false;
	}

	private IEnumerator DisplayItemSellDialog()
	{
		// 売却された
		var sales = new List<RocAddItemInfo>(System.Array.FindAll<RocAddItemInfo>(
			rewardItemInfo.RocAddItemInfo,
			p => ((p.ItemTemplateId & TYPE_BIT) != TYPE_MAP_INFO && p.SaleCount > 0)
		));

		// 評価ボーナスの売却
		if (teamInfo.PioneerEvaluationInfo != null)
		{
			foreach (var i in teamInfo.PioneerEvaluationInfo.PioneerEvaluationReward)
			{
				if (i.SaleMoney <= 0) { continue; }
				sales.Add(new RocAddItemInfo(i));
			}
		}

		if (sales.Count <= 0) { yield break; }

		bool bFinish = false;

		UICamera.allowInput = true;

		var dialog = MCUIManager.CreateChildWithComponent<PioneerResultSaleDialog>(gameObject, dialogResultSalePrefab);
		dialog.Init(sales.ToArray());
		dialog.OnReturn = () =>
		{
			bFinish = true;
			UICamera.allowInput = false;
		};

		while (!bFinish) { yield return null;}
	}

	private IEnumerator DisplayBaseOpenDialog()
	{
		// Waits only for the OK callback and leaves UICamera.allowInput as it is.
		if (rewardItemInfo == null) { yield break; }
		if (rewardItemInfo.RocBaseOpenInfo == null || rewardItemInfo.RocBaseOpenInfo.Length == 0) { yield break; }

		bool bDialogFinished = false;

		DialogFactory.CreateOk(
			Localization.Localize("PIONEER_008"),
			Localization.Localize("PIONEER_009"),
			Localization.Localize("DIALOG_BUTTON_002"),
			() => bDialogFinished = true
		);
		while (!bDialogFinished) { yield return null;}
	}

	private IEnumerator DisplayMapGetDialog()
	{
		UICamera.allowInput = false;

		if (rewardItemInfo != null)
		{
			bool bAddMap = false;
			bool bDialogFinished = false;

			// One OK dialog per map-info entry, shown in turn.
			foreach (var i in rewardItemInfo.RocAddItemInfo)
			{
				if ((i.ItemTemplateId & TYPE_BIT) != TYPE_MAP_INFO) { continue; }

				bDialogFinished = false;
				DialogFactory.CreateOk(
					Localization.Localize("PIONEER_003"),
					string.Format(Localization.Localize("PIONEER_004"), Localization.Localize("MAP_NAME_" + i.ItemTemplateId.ToString("x8"))),
					Localization.Localize("DIALOG_BUTTON_002"),
					() => bDialogFinished = true
				);

				while (!bDialogFinished) { yield return null;}
				bAddMap = true;
			}

			// 開拓可能マップを再取得
			if (bAddMap)
			{
				// After a new map the map list is requested again and polled until the connection
				// ends; on error input is re-enabled and the routine stops, and _Routine then
				// still calls Finish.
				var req = (MIRORIA.Net.NetCommand.REQ_API_PIONEER_MAP_GET_LIST.ToRequest()) as ReqApiPioneerMapGetList;

				req.Connect(null);

				while (req.IsConnecting)
				{
					yield return null;
				}

				if (req.Response.IsError)
				{
					// 失敗したら終わる
					UICamera.allowInput = true;
					yield break;
				}
			}
		}
	}

	private void Finish()
	{
		if (OnFinish != null)
		{
			OnFinish();
		}
		Destroy(gameObject);
	}
}
