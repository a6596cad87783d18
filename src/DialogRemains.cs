/*
 * Builds a dialog for one landmark that shows its localized name, an icon loaded from an asset
 * bundle, today's opening windows and the reward items. Init must run first. It fills the UIList
 * with a title row, one time row per division open today, then a second title and one row per
 * displayable reward. Each time row is kept in listItemTimes so that Update can compare the server
 * clock, shifted by nine hours, against every window each frame. The icon load finishes
 * asynchronously and is dropped if the dialog has already been destroyed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DialogRemains : MonoBehaviour
{
	public GameObject listItemRemainTitlebarPrefab;
	public GameObject listItemRemainTimePrefab;
	public GameObject listItemRemainItemPrefab;
	public UISysFontLabel labelMapName;
	public UISysFontLabel labelButton1;
	public UISprite spriteIconBg;
	public GameObject goButton1;
	public UIList list;

	public Action OnPioneer;
	public Action OnClose;

	[SerializeField]
	private MIRORIA.LandmarkInfo landmarkInfo;

	List<ListItemRemainTime> listItemTimes;

	MIRORIA.Net.Tm_pioneer_division_info_list[] divisionInfos;

	/// <summary>
	/// Set in OnDestroy so that the icon load callback in LoadAsset can tell the dialog is gone and
	/// skip touching its widgets.
	/// </summary>
	bool bDestroy = false;

	public void Init(MIRORIA.LandmarkInfo _lmInfo)
	{
		landmarkInfo = _lmInfo;
		listItemTimes = new List<ListItemRemainTime>();

		labelMapName.Text = Localization.Localize("RANDMARK_NAME_" + landmarkInfo.Ro.LandmarkId.ToString("x8"));
		LoadAsset();

		divisionInfos = landmarkInfo.GetTodayDivisionInfo(ElbeRix.Unity.MCSystem.GetUnixServerTime());
		// With no divisions Init stops here, so no titles, rewards or Reposition are added; Update
		// then keeps goButton1 hidden because the time list is empty.
		if (divisionInfos == null)
			return;

		System.DateTime date = GetCurretDateTimeJST();
		// Sorts ascending by the opening time of today's weekday window, so time rows appear
		// earliest first.
		System.Array.Sort(divisionInfos, (a, b) =>
		{
			int aopen, aclose, bopen, bclose;
			a.GetDayOfWeekTime(date.DayOfWeek, out aopen, out aclose);
			b.GetDayOfWeekTime(date.DayOfWeek, out bopen, out bclose);
			return aopen - bopen;
		});

		AddTitle(Localization.Localize("MYPAGE_007"));		// 先駆者の出現時間
		// A mask of zero means the division runs every day. Otherwise bit (int)DayOfWeek must be
		// set, so a mask of 0x22 admits only Monday (bit 1) and Friday (bit 5).
		foreach (var info in divisionInfos)
		{
			// 開催日
			if (info.open_dayoftheweek != 0 && (info.open_dayoftheweek & 1 << (int)date.DayOfWeek) == 0)
				continue;

			int open, close;
			info.GetDayOfWeekTime(date.DayOfWeek, out open, out close);
			AddTime(open, close);
		}

		var map = MIRORIA.MapList.Get(landmarkInfo.Ro.MapTemplateId);
		if (map != null)
		{
			var mapTotals = map.GetMapTotal(landmarkInfo.Ro.LandmarkId);

			AddTitle(Localization.Localize("MYPAGE_008"));		// 先駆者報酬

			// Masking with 0xF00000 keeps bits 20 to 23, so an id like 0x00D12345 masks to
			// 0xD00000 and is skipped. Ids of kind NONE are dropped before any row is created.
			foreach (var a in mapTotals)
			{
				// 素材は非表示
				if ((a.ItemTemplateId & 0xF00000) == 0xD00000)
					continue;

				var item = new MIRORIA.ItemData(a.ItemTemplateId);
				if (item.Kind == MIRORIA.ItemKind.NONE)
					continue;

				AddItem(a.ItemTemplateId);
			}
		}

		list.Reposition();		// 初期化時のみ
	}

	void OnDestroy()
	{
		bDestroy = true;
	}

	void Update()
	{
		if (listItemTimes != null)
		{
			// Gives seconds since midnight after a nine-hour shift; a server time of 0 gives
			// 32400. Windows are half-open, so at exactly CloseTime the marker turns off.
			int sec = (int)((ElbeRix.Unity.MCSystem.GetUnixServerTime() + (9 * 60 * 60)) % (24 * 60 * 60));
			bool hit = false;
			foreach (var item in listItemTimes)
			{
				bool bPop = sec >= item.OpenTime && sec < item.CloseTime;
				if (bPop)
					hit = true;
				if (item.goPop.activeSelf != bPop)
					item.goPop.SetActive(bPop);
			}
			// The button shows only while at least one window is open.
			goButton1.SetActive(hit);
		}
	}

	private void LoadAsset()
	{
		MIRORIAApp.MapAssetManager.Load("landmark/" + landmarkInfo.Template.landmark_asset_id.ToString("x8"),
			(bundle, isError) =>
			{
				if (isError)
					return;
				if (bundle == null)
					return;
				// OnDestroy sets bDestroy, so a load that finishes after the dialog closed returns
				// here instead of parenting into a destroyed sprite.
				if (bDestroy)
					return;

				var prefab = bundle as GameObject;
				var o = MCUIManager.CreateChild(spriteIconBg.gameObject, prefab);
				var widget = o.GetComponent<UIWidget>();
				if (widget != null)
				{
					var cornors = widget.worldCorners;
					Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
					Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
					for (int i = 0; i < 4; i++)
					{
						max = Vector3.Max(cornors[i], max);
						min = Vector3.Min(cornors[i], min);
					}
					var mmm = max - min;
					var s = 1.0f;
					// Fits the icon by comparing the larger side of its world-corner bounds with
					// the background's width or height. Bounds of 200 by 100 against width 150
					// give s = 0.75; smaller icons keep s = 1.
					var a = mmm.x > mmm.y ? spriteIconBg.width : spriteIconBg.height;
					var b = mmm.x > mmm.y ? mmm.x : mmm.y;
					if (b > a)
						s = a / b;

					spriteIconBg.transform.localScale = new Vector3(s, s, 1.0f);
					min = Vector3.Scale(min, spriteIconBg.transform.localScale);
					var pos = Vector3.zero;
					// A scaled bottom edge of -120 lifts the background by 20.
					if (min.y < -100)
						pos.y = (-100 - min.y);

					spriteIconBg.transform.localPosition = pos;
				}
			}
		);
	}

	DateTime GetCurretDateTimeJST()
	{
		// The nine hours are added before conversion so that the DateTime's fields, notably
		// DayOfWeek, read as that shifted clock.
		ulong unixTimeStamp = ElbeRix.Unity.MCSystem.GetUnixServerTime() + (9 * 60 * 60);
		return ElbeRix.Unity.MCSystem.UnixEpoch.AddSeconds(unixTimeStamp);
	}

	void AddTitle(string text)
	{
		var o = list.CreateItem(listItemRemainTitlebarPrefab);
		var item = o.GetComponent<ListItemRemainTitlebar>();
		if (item != null)
		{
			item.labelTitle.Text = text;
		}
	}

	void AddTime(int openTime, int closeTime)
	{
		var o = list.CreateItem(listItemRemainTimePrefab);
		var item = o.GetComponent<ListItemRemainTime>();
		if (item != null)
		{
			item.Init(openTime, closeTime);
			listItemTimes.Add(item);
		}
	}

	void AddItem(int itemTemplateId)
	{
		var o = list.CreateItem(listItemRemainItemPrefab);
		var item = o.GetComponent<ListItemRemainItem>();
		if (item != null)
		{
			item.Init(itemTemplateId);
		}
	}
	void OnClickPioneer()
	{
		if (OnPioneer != null)
			OnPioneer();
	}

	void OnClickClose()
	{
		if (OnClose != null)
			OnClose();

		Destroy(this.gameObject);
	}
}
