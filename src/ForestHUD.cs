/*
 * Shows the player's points, level, experience bar and four badges, counting the displayed values
 * toward their targets over frames. Init seeds both the targets and the displayed values from
 * ForestData. AddPoint and AddExp then move only the targets, and Update steps the displayed
 * numbers toward them, playing a sound, pulsing the icon and firing OnLevelup when the level
 * derived from experience rises. Badge visibility is recomputed from template, local and team
 * data, the mypage badge on every frame.
 */
using UnityEngine;
using System.Collections;
using System;
using MIRORIA;
using MIRORIA.Net;

public class ForestHUD : MonoBehaviour
{
	public UISysFontLabel labelMgPoint;
	public UILabel labelLevel;
	public UISprite spriteExp;
	public UISprite spriteMpIcon;

	public GameObject goBadgeAnchor_New;
	public GameObject goBadgeAnchor_Mypage;
	public GameObject goBadgeAnchor_Picturebook;
	public GameObject goBadgeAnchor_Shop;

	public System.Action OnMypage;
	public System.Action OnShop;
	public System.Action OnPicturebook;
	public System.Action OnNew;

	public System.Action<int, int> OnLevelup;

	private int currentMgPoint = 0;
	private int currentExp = 0;
	private int currentLevel = 0;
	public int MgPoint { get; private set; }
	public int Exp { get; private set; }
	private ForestSeList seList;
	private AudioSource audioSource;
	Tm_forest_lvup_info tmForestLvupInfo;

	private BadgeBase badgeNew = null;
	private BadgeBase badgeMypage = null;
	private BadgeBase badgePicturebook = null;
	private BadgeBase badgeShop = null;
	private RocPointShopInfo[] pointShopInfos = null;

	/// <summary>
	/// Badges are created hidden with widget depth raised by 10, and the Set*Badge methods reveal
	/// them as the data requires.
	/// </summary>
	void Awake()
	{
		tmForestLvupInfo = MIRORIAApp.ItemTemplateManager.Get<Tm_forest_lvup_info>();


		badgeNew = BadgeManager.CreateBadge(goBadgeAnchor_New, BadgeType.Exclamation);
		badgeMypage = BadgeManager.CreateBadge(goBadgeAnchor_Mypage, BadgeType.Exclamation);
		badgePicturebook = BadgeManager.CreateBadge(goBadgeAnchor_Picturebook, BadgeType.Exclamation);
		badgeShop = BadgeManager.CreateBadge(goBadgeAnchor_Shop, BadgeType.Exclamation);

		badgeNew.AddWidgetDepth(10);
		badgeMypage.AddWidgetDepth(10);
		badgePicturebook.AddWidgetDepth(10);
		badgeShop.AddWidgetDepth(10);

		badgeNew.gameObject.SetActive(false);
		badgeMypage.gameObject.SetActive(false);
		badgePicturebook.gameObject.SetActive(false);
		badgeShop.gameObject.SetActive(false);
	}

	public void Init(ForestSeList _seList, RocPointShopInfo[] _shopInfos)
	{
		seList = _seList;
		pointShopInfos = _shopInfos;

		MgPoint = ForestData.Info.Point;
		Exp = ForestData.Info.Exp;
		currentMgPoint = MgPoint;
		currentExp = Exp;
		float fillamount;
		// Level and bar fill are derived from experience through the level-up table, not stored.
		tmForestLvupInfo.Get((ulong)Exp, out currentLevel, out fillamount);
		spriteExp.fillAmount = fillamount;
		labelMgPoint.Text = currentMgPoint.ToString();
		if (labelLevel != null)
		{
			labelLevel.text = currentLevel.ToString();
		}

		SetNewBadge();
		SetPicturebookBadge();
		SetShopBadge();
		StopCoroutine("MgPointAnimation");
		StartCoroutine("MgPointAnimation");
	}

	void Update()
	{
		if (currentMgPoint != MgPoint)
		{
			int add_point = MgPoint - currentMgPoint;
			// Steps by the largest power of ten below the gap, so the count rolls digit by digit.
			// A gap of 250 moves 100, 100, then tens, then ones; a gap of exactly 100 steps by 10,
			// since 99 has two digits. Negative gaps count down the same way.
			int figure = (Mathf.Abs(add_point) - 1).ToString().Length - 1;
			add_point = Mathf.Clamp(add_point, -1, 1);
			if (figure > 0)
			{
				add_point = add_point * (int)Mathf.Pow((float)10, (float)figure);
			}
			currentMgPoint += add_point;
			// The display is capped at 9999999, though the count continues.
			labelMgPoint.Text = Mathf.Min(currentMgPoint, 9999999).ToString();

			seList.PlayMgPointUp();
			bChangeMp = true;
		}

		if (currentExp != Exp)
		{
			// Closes a quarter of the remaining gap per frame, rounding toward zero, then ±1 once
			// under 4. With 100 to go it moves 25, then 18, then 14.
			int add_exp = (Exp - currentExp) / 4;
			if (add_exp == 0)
			{
				add_exp = Mathf.Clamp(Exp - currentExp, -1, 1);
			}
			currentExp += add_exp;
			int nextLevel;
			float fillamount;
			tmForestLvupInfo.Get((ulong)currentExp, out nextLevel, out fillamount);
			// Fires only on a rise and only with a handler set. The label pulse is tied to the
			// same check.
			if (currentLevel < nextLevel && OnLevelup != null)
			{
				OnLevelup(currentLevel, nextLevel);
				StartCoroutine(LevelTextAnimation());
			}
			currentLevel = nextLevel;
			if (labelLevel != null)
			{
				labelLevel.text = currentLevel.ToString();
			}
			spriteExp.fillAmount = fillamount;
		}

		SetMypageBadge();
	}

	/// <summary>
	/// Moves only the target; Update animates the display toward it.
	/// </summary>
	public void AddPoint(int add_point)
	{
		MgPoint += add_point;
	}

	public void AddExp(int add_exp)
	{
		Exp += add_exp;
	}

	/// <summary>
	/// Visible when any unlocked template entry has a non-zero get status id and is not yet marked
	/// in ForestNewBadgeData. SetActive runs only on change.
	/// </summary>
	public void SetNewBadge()
	{
		bool visible = false;
		foreach (Tm_forest_unit_info_list info in MIRORIAApp.ItemTemplateManager.Get<Tm_forest_unit_info>().GetForestUnitInfoList())
		{
			if (info.limit_level > currentLevel)
				continue;
			if (info.get_unit_status_id_0 == 0 && info.get_unit_status_id_1 == 0 && info.get_unit_status_id_2 == 0)
				continue;
			if (MIRORIAApp.LocalData.ForestNewBadgeData.IsAlready(info.unit_status_id))
				continue;

			visible = true;
			break;
		}
		if (badgeNew.gameObject.activeSelf == visible)
			return;

		badgeNew.gameObject.SetActive(visible);
	}

	public void SetPicturebookBadge()
	{
		if (badgePicturebook.gameObject.activeSelf == MIRORIAApp.LocalData.ForestData.IsPicturebookBadge)
			return;

		badgePicturebook.gameObject.SetActive(MIRORIAApp.LocalData.ForestData.IsPicturebookBadge);
	}

	/// <summary>
	/// Same pattern for shop items: unlocked, not yet marked, and whose item is not already in use.
	/// Null shop data hides the badge.
	/// </summary>
	public void SetShopBadge()
	{
		bool visible = false;
		if (pointShopInfos != null)
		{
			foreach (RocPointShopInfo info in pointShopInfos) {
				if (info.LimitLevel > currentLevel)
					continue;
				if (MIRORIAApp.LocalData.ShopBadgeData.IsAlready(info.ShopItemId))
					continue;
				if (ForestData.IsUseItem(info.GetItemTemplateId00))
					continue;

				visible = true;
				break;
			}
		}
		if (badgeShop.gameObject.activeSelf == visible)
			return;

		badgeShop.gameObject.SetActive(visible);
	}

	/// <summary>
	/// Polled every frame from Update: shown when any team in State 2 or 3 has reached its
	/// EndDateReal in server time.
	/// </summary>
	private void SetMypageBadge()
	{
		ulong nowTime = ElbeRix.Unity.MCSystem.GetUnixServerTime();
		bool visible = false;

		foreach (TeamInfo teamInfo in TeamList.GetAll())
		{
			if (teamInfo.Info == null)
				continue;
			int teamState = (teamInfo.Info.State);
			if (teamState != 2 && teamState != 3)
				continue;

			if ((ulong)teamInfo.Info.EndDateReal > nowTime)
				continue;

			visible = true;
			break;
		}
		if (badgeMypage.gameObject.activeSelf == visible) return;

		badgeMypage.gameObject.SetActive(visible);
	}

	/// <summary>
	/// Stretches the label 1.2 taller, then 0.4 wider and taller, then back, 0.1 s each. Does
	/// nothing without a label.
	/// </summary>
	IEnumerator LevelTextAnimation()
	{
		if (labelLevel == null) yield break;
		Vector3 baseScale = labelLevel.transform.localScale;

		TweenScale tw = TweenScale.Begin(labelLevel.gameObject, 0.1f, baseScale + new Vector3(0, 1.2f, 0));
		while (tw.enabled)
		{
			yield return null;
		}


		tw = TweenScale.Begin(labelLevel.gameObject, 0.1f, baseScale + new Vector3(0.4f, 0.4f, 0));
		while (tw.enabled)
		{
			yield return null;
		}


		tw = TweenScale.Begin(labelLevel.gameObject, 0.1f, baseScale);
		while (tw.enabled)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Set by Update on each point step and cleared only after a pulse, so steps during a pulse do
	/// not queue more.
	/// </summary>
	bool bChangeMp = false;
	IEnumerator MgPointAnimation()
	{
		// Runs until stopped; Init restarts it by name so only one loop polls the flag.
		if (spriteMpIcon == null) yield break;
		while (true)
		{
			yield return null;
			if (!bChangeMp) continue;
			spriteMpIcon.transform.localScale = Vector3.one; ;
			Vector3 baseScale = spriteMpIcon.transform.localScale;

			TweenScale tw = TweenScale.Begin(spriteMpIcon.gameObject, 0.1f, baseScale + new Vector3(0, 1.2f, 0));
			while (tw.enabled)
			{
				yield return null;
			}


			tw = TweenScale.Begin(spriteMpIcon.gameObject, 0.1f, baseScale + new Vector3(0.4f, 0.4f, 0));
			while (tw.enabled)
			{
				yield return null;
			}


			tw = TweenScale.Begin(spriteMpIcon.gameObject, 0.1f, baseScale);
			while (tw.enabled)
			{
				yield return null;
			}
			spriteMpIcon.transform.localScale = Vector3.one; ;
			bChangeMp = false;
		}
	}

	private void OnClickNew()
	{
		if (OnNew != null)
		{
			OnNew();
		}
	}

	private void OnClickMypage()
	{
		if (OnMypage != null)
		{
			OnMypage();
		}
	}

	private void OnClickPicturebook()
	{
		if (OnPicturebook != null)
		{
			OnPicturebook();
		}
	}

	private void OnClickShop()
	{
		if (OnShop != null)
		{
			OnShop();
		}
	}
}
