/*
 * Drives the my-page header: user name, coins, present and event badges, the present-box and event
 * buttons, and the left and right cursors with their badges. Awake creates five badges, all
 * hidden. Init and UpdateParameters refresh the labels and badges when called, while Update
 * re-evaluates the dock's landmark timers every frame. OnMoveCamera takes the village controller,
 * hides a cursor when IsCamLeft or IsCamRight is true, and badges a side where a badged building
 * lies past the camera edge.
 */
using UnityEngine;

public class MyPageViewController : MonoBehaviour
{
	public UISysFontLabel labelUserName;
	public UISysFontLabel labelCoin;
	public GameObject goPresentAnchorNumberIcon;
	public GameObject goEventSet;
	public GameObject goEventAnchorBadgeIcon;

	public GameObject goCursorL;
	public GameObject goCursorR;

	public GameObject goCursorLBadgeAnchor;
	public GameObject goCursorRBadgeAnchor;

	public System.Action OnTapCursorL;
	public System.Action OnTapCursorR;
	
	public GameObject goDialog_EventList;

	private BadgeNumber badgeNumberPresent;
	private BadgeNumber badgeNumberEvent;
	private BadgeBase badgeEvent;
	BadgeBase badgeL;
	BadgeBase badgeR;
	
	void Awake()
	{
		badgeNumberPresent = MakeBadge(goPresentAnchorNumberIcon, BadgeType.Number) as BadgeNumber;
		// Number badges get a larger depth offset (20) than exclamation badges (11).
		badgeNumberPresent.AddWidgetDepth(20);
		badgeNumberPresent.gameObject.SetActive(false);
		badgeNumberEvent = MakeBadge(goEventAnchorBadgeIcon, BadgeType.Number) as BadgeNumber;
		badgeNumberEvent.AddWidgetDepth(20);
		badgeNumberEvent.gameObject.SetActive(false);
		// Shares its anchor with badgeNumberEvent; UpdateEventSet shows at most one of the two.
		badgeEvent = MakeBadge(goEventAnchorBadgeIcon, BadgeType.Exclamation);
		badgeEvent.AddWidgetDepth(11);
		badgeEvent.gameObject.SetActive(false);
		badgeL = MakeBadge(goCursorLBadgeAnchor, BadgeType.Exclamation);
		badgeL.AddWidgetDepth(11);
		badgeL.gameObject.SetActive(false);
		badgeR = MakeBadge(goCursorRBadgeAnchor, BadgeType.Exclamation);
		badgeR.AddWidgetDepth(11);
		badgeR.gameObject.SetActive(false);
	}
	
	void Update()
	{
		SetLimitedLandmark();
	}
	
	BadgeBase MakeBadge(GameObject parent, BadgeType type)
	{
		return BadgeManager.CreateBadge(parent, type);
	}

	public void Init()
	{
		// 名前表示
		labelUserName.Text = MIRORIA.PlayerData.Name;
		UpdateParameters();
	}

	public void UpdateParameters()
	{
		// コイン表示
		labelCoin.Text = MIRORIA.PlayerData.Money.ToString();
		// アイテム表示
		UpdatePresentNumber();
		// イベント
		UpdateEventSet();
	}

	/// 「贈りもの」ボタン
	void OnClickItemBox()
	{
		if (SceneManager.SharedInstance.IsCurrentScene("Scene_PresentBox"))
			return;

		// 受け取れるプレゼントがあるかチェック
		UICamera.allowInput = false;	// ネットワークによって処理が遅延する可能性があるため、明示的に無効化

		Scene_PresentBox.SceneRequest((bSuccess) =>
		{
			// Input is restored only on failure; on success it stays disabled while the scene
			// switch follows.
			if (!bSuccess)
			{
				UICamera.allowInput = true;	// 明示的に無効化したものを戻す
				return;
			}

			SceneManager.SharedInstance.GoToScene("Scene_PresentBox");
		});
	}

	// イベント発見ダイアログ表示
	void OnClickEvent()
	{
		UICamera.allowInput = false;

		Dialog_EventList.OpenRequest(
			bSuccess =>
			{
				UICamera.allowInput = true;

				if (!bSuccess)
					return;

				// Dialog_EventListはDockButton閉じてもHideしない	
				var go = MCUIManager.CreateChild(this.gameObject, goDialog_EventList);
				var scrpt = go.GetComponent<Dialog_EventList>();
				scrpt.Init();
			}
		);
	}

	void OnClickCursorL()
	{
		if (OnTapCursorL != null)
			OnTapCursorL();
	}

	void OnClickCursorR()
	{
		if (OnTapCursorR != null)
			OnTapCursorR();
	}

	void UpdatePresentNumber()
	{
		// The count is hidden when there are no presents or the forest badge state is On; three
		// presents otherwise show 3.
		if (MIRORIA.PlayerData.PresentCount <= 0 || MIRORIAApp.LocalData.ForestData.MypageBadgeState == MIRORIA.ForestSaveData.BadgeState.On)
		{
			badgeNumberPresent.gameObject.SetActive(false);
			return;
		}

		badgeNumberPresent.gameObject.SetActive(true);
		badgeNumberPresent.Number = MIRORIA.PlayerData.PresentCount;
	}

	void UpdateEventSet()
	{
		if (goEventSet == null)
			return;

		var eventListTemplates = MIRORIAApp.ItemTemplateManager.Get<MIRORIA.Net.Tm_event_list>();

		// イベント開催中ならボタン表示
		goEventSet.SetActive(eventListTemplates.IsEvent());

		// Both event badges are cleared first. The number badge wins when the bonus count is
		// nonzero, and the exclamation badge shows only if there is no count and IsEntry holds.
		badgeEvent.gameObject.SetActive(false);
		badgeNumberEvent.gameObject.SetActive(false);
		if (MIRORIAApp.LocalData.ForestData.MypageBadgeState == MIRORIA.ForestSaveData.BadgeState.On)
			return;

		// ついでバッジ
		var count = eventListTemplates.GetGainBonusCount();
		if (count != 0)
		{
			badgeNumberEvent.gameObject.SetActive(true);
			badgeNumberEvent.Number = count;
		}
		else
		{
			// まだ参加していない「特別なミッション」
			if (eventListTemplates.IsEntry() == true)
				badgeEvent.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// メニューの横のバッジ
	/// </summary>
	void SetLimitedLandmark()
	{
		ulong nowTime = ElbeRix.Unity.MCSystem.GetUnixServerTime();
		MIRORIA.LandmarkInfo divisionLm = GetValidDivisionLandmark(1, nowTime);	// 1=開拓
		bool bValid = divisionLm != null && divisionLm.IsValidTime(nowTime);
		// Inside the window, remainTime is the span to the end.
		long remainTime = bValid ? divisionLm.GetEndTimeSpan(nowTime) : 0;

		if (!bValid && divisionLm != null && MIRORIA.PlayerData.PlayerAsync != null && MIRORIA.PlayerData.PlayerAsync.LightRuinsNoticeTime != 0)
		{
			ulong next = divisionLm.GetNextStartTime(nowTime);
			// Since the values are ulong, a next earlier than now wraps to a huge difference and
			// fails the notice bound.
			if (next > 0
				&& next - nowTime > 0
				&& next - nowTime <= (ulong)MIRORIA.PlayerData.PlayerAsync.LightRuinsNoticeTime
				)
			{
				// next～nowTime：表示してよい
				bValid = true;
				// With now 1000, next 1300 and a notice time of 600, the check passes and
				// remainTime is -300.
				remainTime = (long)(nowTime - next);	// 符号が逆
			}
		}

		Screen_Dock.SharedInstance.SetDailyLandmarkTime(bValid, remainTime);

		// ゲリラ
		MIRORIA.LandmarkInfo gueriraRemains = GetDarkRemains(nowTime);
		bool gueriraUnknown = gueriraRemains != null;
		// Only presence is reported; the time argument is the constant 1.
		Screen_Dock.SharedInstance.SetGuerrillaLandmarkTime(gueriraUnknown, 1);
	}

	// division_typeの条件に合致
	MIRORIA.LandmarkInfo GetValidDivisionLandmark(int landmarkDivisionType, ulong time)
	{
		foreach (var map in MIRORIA.MapList.GetAll())
		{
			if (map.Landmarks == null)
				continue;
			foreach (var lm in map.Landmarks)
			{
				if (lm.Template.draw_type != 5) // 日間開拓
					continue;
				if (lm.Template.division_type != landmarkDivisionType)
					continue;

				var divisions = lm.GetTodayDivisionInfo(time);
				if (divisions.Length <= 0)
					continue;

				// Returns the first match in map order.
				return lm;
			}
		}
		return null;
	}

	MIRORIA.LandmarkInfo GetDarkRemains(ulong time)
	{
		foreach (var map in MIRORIA.MapList.GetAll())
		{
			if (map.Landmarks == null)
				continue;
			foreach (var lm in map.Landmarks)
			{
				if (lm.Template.division_type != 2)	// ゲリラ開拓
					continue;

				// Draw type 5 counts while inside its window, and 4, 7 and 8 count up to
				// appearance_time after LastAppearTime; any other draw type is skipped.
				switch (lm.Template.draw_type)
				{
					case 5:	// 日間開拓
						if (lm.IsValidTime(time))
							return lm;
						break;
					case 4:	// 解放済みのカーニバル
					case 7:	// リソースバトル
					case 8:	// 抗争
						if (lm.Template.appearance_time == 0)	// 0だと出現時間が分からない
							break;
						// With last appearance 1000 and appearance_time 600, now 1500 leaves 100
						// and returns the landmark, while now 1700 gives -100 and skips it.
						if (lm.Ro.LastAppearTime + lm.Template.appearance_time - (long)time < 0)
							break;
						return lm;
				}
			}
		}
		return null;
	}

	public void OnMoveCamera(VillageController vc)
	{
		if (goCursorL.activeSelf != !vc.IsCamLeft)
			goCursorL.SetActive(!vc.IsCamLeft);
		if (goCursorR.activeSelf != !vc.IsCamRight)
			goCursorR.SetActive(!vc.IsCamRight);

		bool left = false;
		bool right = false;
		float l = vc.CamLeft;
		float r = vc.CamRight;
		foreach (var building in vc.Buildings.Values)
		{
			if (!building.IsBadge)
				continue;

			if (!left)
				left = building.BadgeBounds.max.x - 8 < l;
			if (!right)
				right = building.BadgeBounds.min.x + 8 > r;
		}

		if (badgeL.gameObject.activeSelf != left)
			badgeL.gameObject.SetActive(left);
		if (badgeR.gameObject.activeSelf != right)
			badgeR.gameObject.SetActive(right);
	}
}
