/*
 * Shows a scrollable detail dialog for one landmark: a title row with its loaded model, a
 * description, reward items and, when present, an enemy row with HP and a countdown. Init derives
 * LandMarkData, the map record and the bDeadBoss flag, wires the close button, then UpdateList
 * creates every row in a fixed order. Model and icon loads complete later in callbacks; the
 * landmark and icon callbacks check bDestroy before building into the view. The enemy row stores
 * its HP widgets and two monster poses in fields, and Update calls UpdateMonster each frame to
 * refresh them from landmarkInfo and server time, skipping any still null.
 */
using System;
using MIRORIA;
using MIRORIA.Net;
using ElbeRix.Unity;
using UnityEngine;

public class Dialog_LandMarkDetail : MCView
{
	public GameObject ListItem_Quest;

	public GameObject ListItem_LandMarkTitle;

	public GameObject ListItem_LandMarkDetail;

	public GameObject ListItem_LandMarkDetailTitle;

	public GameObject ListItem_LandMarkMessage;

	public GameObject ListItem_LandMarkEnemy;

	public UIList UIListRoot;

	public Action OnFinish;

	private LandMarkData m_data;

	private MapInfo m_mapInfo;

	private LandmarkInfo landmarkInfo;

	private UISysFontLabel labelResurrectionText;

	private UILabel labelResurrectionTime;

	private UILabel labelMonsterHp;

	private UISprite spriteEnemyHpBar;

	private GameObject goMonster;

	private GameObject goMonsterDown;

	private GameObject goEnemyHp;

	/// <summary>
	/// Set in OnDestroy so asset callbacks that finish after the dialog is gone skip building into
	/// it.
	/// </summary>
	private bool bDestroy;

	/// <summary>
	/// True for a type 4 landmark when there is no current main quest, it belongs to another map,
	/// or its step is 10 or more; UpdateMonster then pins the down pose and 0 HP.
	/// </summary>
	private bool bDeadBoss;

	protected override void OnDestroy()
	{
		base.OnDestroy();
		bDestroy = true;
	}

	/// <summary>
	/// landmarkInfo must be set here before the first Update, because UpdateMonster reads it every
	/// frame.
	/// </summary>
	public void Init(LandmarkInfo _landmarkInfo)
	{
		bDestroy = false;
		landmarkInfo = _landmarkInfo;
		m_data = new LandMarkData(landmarkInfo.Ro.LandmarkId, landmarkInfo.Template);
		m_mapInfo = MapList.Get(landmarkInfo.Ro.MapTemplateId);
		bDeadBoss = false;
		InitInternalButton();
		// RewardItemList has to be filled before UpdateList, which decides from it whether the
		// reward section appears.
		m_data.UpdateRewardItemList(m_mapInfo.GetMapTotal(landmarkInfo.Ro.LandmarkId));
		if (landmarkInfo.Template.type == 4)
		{
			MapQuestInfo currentMain = MapQuestList.GetCurrentMain(true);
			if (currentMain == null || currentMain.Template.map_template_id != landmarkInfo.Ro.MapTemplateId || currentMain.Ro.Step >= 10)
			{
				bDeadBoss = true;
			}
		}
		Buttons["NextButton"].target = base.gameObject;
		// The button calls the method by this name on the dialog's object, so renaming
		// DidTapCloseButton breaks closing.
		Buttons["NextButton"].functionName = "DidTapCloseButton";
		UpdateList();
		UICamera.allowInput = true;
	}

	/// <summary>
	/// Runs every frame so the countdown and HP text keep moving while the dialog is open.
	/// </summary>
	private void Update()
	{
		UpdateMonster();
	}


	/// <summary>
	/// Rows are created in display order and laid out once; the title model arrives later inside
	/// its already positioned row.
	/// </summary>
	public void UpdateList()
	{
		AddListItemTitle();
		AddListItemInfo();
		AddListItemItem();
		AddListItemEnemy();
		UIListRoot.Reposition(true, true);
	}

	private void AddListItemHeader(string label)
	{
		MCSimpleView mCSimpleView = UIListRoot.CreateItem(ListItem_LandMarkDetailTitle).gameObject.AddComponent<MCSimpleView>();
		mCSimpleView.InitSysFontLabel();
		mCSimpleView.SysFontLabels["PGM_Title"].Text = label;
	}

	private void AddListItemTitle()
	{
		GameObject itemOrg = UIListRoot.CreateItem(ListItem_LandMarkTitle).gameObject;
		MCSimpleView mCSimpleView = itemOrg.AddComponent<MCSimpleView>();
		mCSimpleView.InitSysFontLabel();
		// The ID is formatted as eight lowercase hex digits, so ID 26 gives the key
		// "RANDMARK_NAME_0000001a".
		mCSimpleView.SysFontLabels["PGM_Name"].Text = Localization.Localize("RANDMARK_NAME_" + m_data.ID.ToString("x8"));
		int landmark_asset_id = landmarkInfo.Template.landmark_asset_id;
		// Type 5 landmarks pick a different model per sub-quest count on the map, e.g. asset 0x100
		// with 2 sub quests loads "landmark/00000102".
		if (landmarkInfo.Template.type == 5)
		{
			landmark_asset_id += MapQuestList.GetSubQuestCount(landmarkInfo.Ro.MapTemplateId);
		}
		MIRORIAApp.MapAssetManager.Load("landmark/" + landmark_asset_id.ToString("x8"), delegate(UnityEngine.Object bundle, bool isError)
		{
			if (!isError && bundle != null && !bDestroy)
			{
				GameObject parent = itemOrg.transform.Find("LandMarkAnchor").gameObject;
				GameObject gameObject = MCUIManager.CreateChild(parent, bundle as GameObject);
				// Panels inside the loaded prefab are removed so its widgets are drawn by the
				// list's panel rather than their own.
				UIPanel[] componentsInChildren = gameObject.GetComponentsInChildren<UIPanel>(true);
				foreach (UIPanel obj in componentsInChildren)
				{
					UnityEngine.Object.Destroy(obj);
				}
				UIWidget component = gameObject.GetComponent<UIWidget>();
				if (component != null)
				{
					// A bounding box from the root widget's four corners; anything taller than 200
					// is scaled down uniformly, e.g. height 400 gives scale 0.5.
					Vector3[] worldCorners = component.worldCorners;
					Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
					Vector3 max = new Vector3(-float.MaxValue, -float.MaxValue, -float.MaxValue);
					for (int j = 0; j < 4; j++)
					{
						max = Vector3.Max(worldCorners[j], max);
						min = Vector3.Min(worldCorners[j], min);
					}
					Vector3 size = max - min;
					float scale = 1f;
					float maxHeight = 200f;
					if (size.y > maxHeight)
					{
						scale = maxHeight / size.y;
					}
					parent.transform.localScale = new Vector3(scale, scale, 1f);
					// The bottom is scaled by the same factor; if it still lies below -100 the
					// anchor is raised so it sits at -100, e.g. min.y -300 at scale 1 gives offset
					// 200.
					min = Vector3.Scale(min, parent.transform.localScale);
					Vector3 offset = Vector3.zero;
					if (min.y < -100f)
					{
						offset.y = -100f - min.y;
					}
					parent.transform.localPosition = offset;
				}
				// The "Fog" child stays visible only while this map's current main quest is below
				// step 5.
				if (landmarkInfo.Template.type == 4)
				{
					MapQuestInfo currentMain = MapQuestList.GetCurrentMain(true);
					if (currentMain == null || currentMain.Template.map_template_id != landmarkInfo.Ro.MapTemplateId || currentMain.Ro.Step >= 5)
					{
						Transform transform = gameObject.transform.Find("Fog");
						if (transform != null)
						{
							transform.gameObject.SetActive(false);
						}
					}
				}
				else if (landmarkInfo.Template.type == 1 || landmarkInfo.Template.type == 2)
				{
					// A closed base of type 1 or 2 is tinted gray and every child whose name lacks
					// "Anchor" is hidden.
					if (landmarkInfo.Ro.BaseOpenFlag == 0)
					{
						component.color = Color.gray;
						foreach (Transform item in gameObject.transform)
						{
							if (!item.name.Contains("Anchor"))
							{
								item.gameObject.SetActive(false);
							}
						}
					}
				}
			}
		});
	}

	private void AddListItemInfo()
	{
		MCSimpleView mCSimpleView = UIListRoot.CreateItem(ListItem_LandMarkMessage).gameObject.AddComponent<MCSimpleView>();
		mCSimpleView.InitSysFontLabel();
		mCSimpleView.SysFontLabels["PGM_Message"].Text = Localization.Localize("RANDMARK_INFO_" + m_data.ID.ToString("x8"));
	}

	private void AddListItemItem()
	{
		if (m_data.RewardItemList.Length <= 0)
		{
			return;
		}
		AddListItemHeader(Localization.Localize("LANDMARK_INFO_TITLE_ITEM"));
		ItemData[] rewardItemList = m_data.RewardItemList;
		foreach (ItemData data in rewardItemList)
		{
			CreateListItemItem(data);
		}
	}

	private void CreateListItemItem(ItemData data)
	{
		MCSimpleView mCSimpleView = UIListRoot.CreateItem(ListItem_LandMarkDetail).gameObject.AddComponent<MCSimpleView>();
		mCSimpleView.InitSprite();
		mCSimpleView.InitSysFontLabel();
		// An item is revealed for draw_type 5 with a non-zero division_type, or once the map
		// records it cleared for this landmark; otherwise the icons are disabled and a placeholder
		// name is used.
		if (landmarkInfo.Template.draw_type == 5 && landmarkInfo.Template.division_type != 0 || m_mapInfo.IsClearMapTotal(m_data.ID, data.ID))
		{
			mCSimpleView.SysFontLabels["PGM_ItemName"].Text = data.Name;
			// The icon atlas loads asynchronously, while the rarity sprite is assigned at once.
			MIRORIAApp.IconAssetManager.Load(data.AtlasName, delegate(UnityEngine.Object bundle, bool isError)
			{
				if (!isError && bundle != null && !bDestroy)
				{
					UIAtlas component = (bundle as GameObject).GetComponent<UIAtlas>();
					mCSimpleView.Sprites["ItemIcon"].atlas = component;
					mCSimpleView.Sprites["ItemIcon"].spriteName = data.SpriteName;
				}
			});
			mCSimpleView.Sprites["RarityIcon"].spriteName = data.RaritySpriteName;
		}
		else
		{
			mCSimpleView.Sprites["ItemIcon"].enabled = false;
			mCSimpleView.Sprites["RarityIcon"].enabled = false;
			mCSimpleView.SysFontLabels["PGM_ItemName"].Text = Localization.Localize("ITEM_NAME_NOTFOUND_" + data.ID.ToString("x8"));
		}
	}

	private void AddListItemEnemy()
	{
		if (m_data.EnemyID == 0)
		{
			return;
		}
		// While this map's main quest is below step 5, a type 4 enemy gets no row at all, matching
		// the fog on the title model.
		if (landmarkInfo.Template.type == 4)
		{
			MapQuestInfo currentMain = MapQuestList.GetCurrentMain(true);
			if (currentMain != null && currentMain.Template.map_template_id == landmarkInfo.Ro.MapTemplateId && currentMain.Ro.Step < 5)
			{
				return;
			}
		}
		// Name and colors are shown once the enemy was battled, the boss is dead, or the template
		// has no silhouette flag; otherwise the name is "？？？" and sprites other than "Bg" are
		// blackened.
		bool bFind = landmarkInfo.Ro.BattleFlag != 0 || bDeadBoss || landmarkInfo.Template.enemy_silhouette_flag == 0;
		AddListItemHeader(Localization.Localize("LANDMARK_INFO_TITLE_MONSTER"));
		GameObject item = UIListRoot.CreateItem(ListItem_LandMarkEnemy).gameObject;
		MCSimpleView mCSimpleView = item.AddComponent<MCSimpleView>();
		mCSimpleView.InitSysFontLabel();
		mCSimpleView.InitSprite();
		mCSimpleView.InitLabel();
		mCSimpleView.SysFontLabels["PGM_Name"].Text = ((!bFind) ? "？？？" : Localization.Localize("MONSTER_NAME_" + m_data.EnemyID.ToString("x8")));
		// Each HP widget is looked up only if present; missing ones stay null and UpdateMonster
		// skips them.
		Transform transform = item.transform.Find("EnemyHp");
		if (transform != null)
		{
			goEnemyHp = transform.gameObject;
		}
		if (mCSimpleView.SysFontLabels.ContainsKey("PGM_Txt"))
		{
			labelResurrectionText = mCSimpleView.SysFontLabels["PGM_Txt"];
		}
		if (mCSimpleView.Labels.ContainsKey("PGM_Time"))
		{
			labelResurrectionTime = mCSimpleView.Labels["PGM_Time"];
		}
		if (mCSimpleView.Labels.ContainsKey("PGM_MonsterHp"))
		{
			labelMonsterHp = mCSimpleView.Labels["PGM_MonsterHp"];
		}
		if (mCSimpleView.Sprites.ContainsKey("EnemyHpBar"))
		{
			spriteEnemyHpBar = mCSimpleView.Sprites["EnemyHpBar"];
		}
		// Fills the HP text right away, before the monster model has loaded.
		UpdateMonster();
		Tm_pioneer_enemy_info_list tm_pioneer_enemy_info = Array.Find(MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_enemy_info>().items, (Tm_pioneer_enemy_info_list p) => p.enemy_id == m_data.EnemyID);
		LoadEnemy(tm_pioneer_enemy_info.enemy_asset_id, item.transform.Find("EnemyAnchor").gameObject, delegate(GameObject go)
		{
			if (!bFind)
			{
				UISprite[] componentsInChildren = go.GetComponentsInChildren<UISprite>(true);
				foreach (UISprite uISprite in componentsInChildren)
				{
					if (!(uISprite.name == "Bg"))
					{
						uISprite.color = new Color(0f, 0f, 0f, 1f);
					}
				}
			}
			// Children named "Effect" are hidden, one containing "_Down" becomes the down pose,
			// and any other becomes the normal pose, the last match winning; both start centered
			// and inactive.
			foreach (Transform item2 in go.transform)
			{
				if (item2.name.Contains("Effect"))
				{
					item2.gameObject.SetActive(false);
				}
				else if (item2.name.Contains("_Down"))
				{
					goMonsterDown = item2.gameObject;
					goMonsterDown.transform.localPosition = Vector3.zero;
					goMonsterDown.SetActive(false);
				}
				else
				{
					goMonster = item2.gameObject;
					goMonster.transform.localPosition = Vector3.zero;
					goMonster.SetActive(false);
				}
			}
			// Activates whichever pose fits the current state as soon as both are stored.
			UpdateMonster();
			FixMonsterSize(goMonsterDown);
			FixMonsterSize(goMonster);
		});
	}

	/// <summary>
	/// Loads "monster/" plus the asset id in hex under parent, strips its panels, loops its
	/// animation and passes it to didLoad; on error didLoad is never called.
	/// </summary>
	private void LoadEnemy(int enemy_asset_id, GameObject parent, Action<GameObject> didLoad)
	{
		MIRORIAApp.PioneerLogAssetManager.Load("monster/" + enemy_asset_id.ToString("x8"), delegate(UnityEngine.Object bundle, bool isError)
		{
			if (!isError && bundle != null)
			{
				GameObject gameObject = MCUIManager.CreateChild(parent, bundle as GameObject);
				UIPanel[] componentsInChildren = gameObject.GetComponentsInChildren<UIPanel>(true);
				foreach (UIPanel obj in componentsInChildren)
				{
					UnityEngine.Object.Destroy(obj);
				}
				UnityEngine.Animation animation = gameObject.animation;
				if (animation != null)
				{
					animation.wrapMode = WrapMode.Loop;
				}
				if (didLoad != null)
				{
					didLoad(gameObject);
				}
			}
		});
	}

	/// <summary>
	/// OnFinish runs before the dialog destroys itself, so the caller is notified while it still
	/// exists.
	/// </summary>
	private void DidTapCloseButton()
	{
		if (OnFinish != null)
		{
			OnFinish();
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Seconds until revival: DeathTime plus resurrection_time minus server time, floored at 0;
	/// e.g. death 1000, resurrection 600, now 1300 gives 300. A DeathTime of 0 or less returns 0.
	/// </summary>
	private long MonsterResurrectionTime()
	{
		if (landmarkInfo.Ro.DeathTime <= 0)
		{
			return 0L;
		}
		ulong unixServerTime = MCSystem.GetUnixServerTime();
		long seconds = (long)((ulong)landmarkInfo.Ro.DeathTime + (ulong)landmarkInfo.Template.resurrection_time) - (long)unixServerTime;
		if (seconds < 0)
		{
			seconds = 0L;
		}
		return seconds;
	}

	/// <summary>
	/// Missing HP is divided by healing_life rounded up, times healing_time, counted from
	/// LastHealingTime; e.g. max 100, now 75, 10 per 60 s gives 3 steps, 180 s, and with
	/// LastHealingTime 1000 and now 1100 returns 80.
	/// </summary>
	private long GetRecoveryTime()
	{
		if (landmarkInfo.Ro.LifeNow >= landmarkInfo.Ro.LifeMax)
		{
			return 0L;
		}
		if (landmarkInfo.Template.healing_life <= 0)
		{
			return 0L;
		}
		if (landmarkInfo.Template.healing_time == 0)
		{
			return 0L;
		}
		ulong unixServerTime = MCSystem.GetUnixServerTime();
		long seconds = (long)((landmarkInfo.Ro.LifeMax - landmarkInfo.Ro.LifeNow + (landmarkInfo.Template.healing_life - 1)) / landmarkInfo.Template.healing_life) * (long)landmarkInfo.Template.healing_time;
		seconds = seconds + (long)landmarkInfo.Ro.LastHealingTime - (long)unixServerTime;
		if (seconds < 0)
		{
			seconds = 0L;
		}
		return seconds;
	}

	/// <summary>
	/// Estimates HP now: a dead enemy reads 0 until its revival time, then full; a healing one
	/// gains healing_life per whole healing_time since LastHealingTime, capped at LifeMax, e.g. 75
	/// plus 2 steps of 10 after 130 s gives 95.
	/// </summary>
	private int GetLifeNow()
	{
		ulong unixServerTime = MCSystem.GetUnixServerTime();
		if (landmarkInfo.Ro.LifeNow <= 0)
		{
			if (unixServerTime < (ulong)((long)landmarkInfo.Ro.DeathTime + (long)landmarkInfo.Template.resurrection_time))
			{
				return 0;
			}
			return landmarkInfo.Ro.LifeMax;
		}
		if (landmarkInfo.Template.healing_life > 0 && landmarkInfo.Ro.LifeNow < landmarkInfo.Ro.LifeMax)
		{
			if (landmarkInfo.Template.healing_time == 0)
			{
				return landmarkInfo.Ro.LifeMax;
			}
			int steps = ((int)unixServerTime - landmarkInfo.Ro.LastHealingTime) / (int)landmarkInfo.Template.healing_time;
			if (steps > 0)
			{
				return Mathf.Min(landmarkInfo.Ro.LifeNow + steps * landmarkInfo.Template.healing_life, landmarkInfo.Ro.LifeMax);
			}
		}
		return landmarkInfo.Ro.LifeNow;
	}

	/// <summary>
	/// A dead boss takes priority with the down pose and 0 HP. Otherwise the HP block stays hidden
	/// until the enemy was battled, then shows the revival or recovery countdown and the estimated
	/// HP.
	/// </summary>
	private void UpdateMonster()
	{
		long resurrectionTime = MonsterResurrectionTime();
		if (bDeadBoss)
		{
			if (goMonsterDown != null && !goMonsterDown.activeSelf)
			{
				goMonsterDown.SetActive(true);
			}
			if (goMonster != null && goMonster.activeSelf)
			{
				goMonster.SetActive(false);
			}
			if (goEnemyHp != null)
			{
				if (!goEnemyHp.activeSelf)
				{
					goEnemyHp.SetActive(true);
				}
				if (labelResurrectionTime != null)
				{
					labelResurrectionTime.enabled = false;
				}
				if (labelResurrectionText != null)
				{
					labelResurrectionText.enabled = false;
				}
				if (labelMonsterHp != null)
				{
					labelMonsterHp.text = "0/" + landmarkInfo.Ro.LifeMax;
				}
				if (spriteEnemyHpBar != null)
				{
					spriteEnemyHpBar.fillAmount = 0f;
				}
			}
			return;
		}
		if (goEnemyHp != null)
		{
			if (landmarkInfo.Ro.BattleFlag == 0)
			{
				if (goEnemyHp.activeSelf)
				{
					goEnemyHp.SetActive(false);
				}
			}
			else
			{
				if (!goEnemyHp.activeSelf)
				{
					goEnemyHp.SetActive(true);
				}
				if (landmarkInfo.Ro.LifeNow <= 0)
				{
					if (resurrectionTime <= 0)
					{
						if (labelResurrectionTime != null)
						{
							labelResurrectionTime.enabled = false;
						}
						if (labelResurrectionText != null)
						{
							labelResurrectionText.enabled = false;
						}
						if (labelMonsterHp != null)
						{
							// Once the revival time has passed the enemy is shown at full HP even
							// though the stored LifeNow is still 0 or less.
							labelMonsterHp.text = string.Concat(landmarkInfo.Ro.LifeMax, "/", landmarkInfo.Ro.LifeMax);
						}
						if (spriteEnemyHpBar != null)
						{
							spriteEnemyHpBar.fillAmount = 1f;
						}
					}
					else
					{
						// When resurrection_time equals 9999999 the countdown and its caption are
						// hidden instead of counting down.
						if (landmarkInfo.Template.resurrection_time == 9999999)
						{
							if (labelResurrectionTime != null)
							{
								labelResurrectionTime.enabled = false;
							}
							if (labelResurrectionText != null)
							{
								labelResurrectionText.enabled = false;
							}
						}
						else
						{
							if (labelResurrectionTime != null)
							{
								labelResurrectionTime.text = Util.TimeSpanToString(resurrectionTime);
							}
							if (labelResurrectionText != null)
							{
								labelResurrectionText.Text = Localization.Localize("LANDMARK_INFO_RESSURECTION");
							}
						}
						if (labelMonsterHp != null)
						{
							labelMonsterHp.text = string.Concat(landmarkInfo.Ro.LifeNow, "/", landmarkInfo.Ro.LifeMax);
						}
						if (spriteEnemyHpBar != null)
						{
							spriteEnemyHpBar.fillAmount = 0f;
						}
					}
				}
				else
				{
					long recoveryTime = GetRecoveryTime();
					int lifeNow = GetLifeNow();
					if (recoveryTime <= 0)
					{
						if (labelResurrectionTime != null)
						{
							labelResurrectionTime.enabled = false;
						}
						if (labelResurrectionText != null)
						{
							labelResurrectionText.enabled = false;
						}
					}
					else
					{
						if (labelResurrectionTime != null)
						{
							labelResurrectionTime.text = Util.TimeSpanToString(recoveryTime);
						}
						if (labelResurrectionText != null)
						{
							labelResurrectionText.Text = Localization.Localize("LANDMARK_INFO_RECOVERY");
						}
					}
					if (labelMonsterHp != null)
					{
						labelMonsterHp.text = string.Concat(lifeNow, "/", landmarkInfo.Ro.LifeMax);
					}
					if (spriteEnemyHpBar != null)
					{
						// The bar fills by the estimated HP share, e.g. 95 of 100 gives 0.95.
						spriteEnemyHpBar.fillAmount = (float)lifeNow / (float)landmarkInfo.Ro.LifeMax;
					}
				}
			}
		}
		// Poses switch only after both are loaded: the down pose while a revival countdown runs
		// for a battled enemy, the normal pose otherwise; activeSelf checks limit SetActive to
		// actual changes.
		if (!(goMonster != null) || !(goMonsterDown != null))
		{
			return;
		}
		if (resurrectionTime > 0 && landmarkInfo.Ro.BattleFlag != 0)
		{
			if (!goMonsterDown.activeSelf)
			{
				goMonsterDown.SetActive(true);
				goMonster.SetActive(false);
			}
		}
		else if (!goMonster.activeSelf)
		{
			goMonster.SetActive(true);
			goMonsterDown.SetActive(false);
		}
	}

	/// <summary>
	/// Unions the corners of all child widgets, inactive ones included, and shrinks anything taller
	/// than 230 uniformly, e.g. height 460 gives scale 0.5; unlike the title model, the position is
	/// left unchanged.
	/// </summary>
	private void FixMonsterSize(GameObject go)
	{
		if (go == null)
		{
			return;
		}
		UIWidget[] componentsInChildren = go.GetComponentsInChildren<UIWidget>(true);
		if (componentsInChildren.Length <= 0)
		{
			return;
		}
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 max = new Vector3(-float.MaxValue, -float.MaxValue, -float.MaxValue);
		foreach (UIWidget widget in componentsInChildren)
		{
			Vector3[] worldCorners = widget.worldCorners;
			for (int j = 0; j < 4; j++)
			{
				max = Vector3.Max(worldCorners[j], max);
				min = Vector3.Min(worldCorners[j], min);
			}
		}
		Vector3 size = max - min;
		float scale = 1f;
		float maxHeight = 230f;
		if (size.y > maxHeight)
		{
			scale = maxHeight / size.y;
		}
		go.transform.localScale = new Vector3(scale, scale, 1f);
	}
}
