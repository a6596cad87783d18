/*
 * Shows the tank screen, where the player selects units whose missing stamina is to be refilled
 * from the shared food tank. Each frame, Update reads the cached RocPlayerSync and sums the
 * missing stamina of every checked unit in the global unit list. From that it draws the before and
 * after gauges, the selection count against a limit of 10, and whether the recovery button may be
 * pressed. Selection is stored as CheckFlag on the unit data, so the page rows built by
 * DidChangePage and the all-select button act on the same flags. Init must run once after creation
 * to build the page control and wire the buttons.
 */
using UnityEngine;
using System.Collections.Generic;

using ElbeRix.Unity;
using MIRORIA;
using MIRORIA.Net;

/// <summary>
/// Screen_Tank
/// </summary>
public class Screen_Tank : MCView
{
	public GameObject ListItem_PageSkip;
	public GameObject ListItem_Tank;
	public GameObject Dialog_Tank;
	public GameObject Dialog_SortList;
	public UIList UIListRoot;

	/// <summary>
	/// Set in Awake; a previous instance has only its component destroyed first, leaving its
	/// GameObject in place.
	/// </summary>
	public static Screen_Tank SharedInstance = null;
	
	private List<MIRORIA.OwnUnitData>	m_list;
	private ListItem_PageSkip m_pageSkip;
	
	protected override void OnDestroy()
	{
		if (m_pageSkip != null){
			// Unsubscribing before destroying the page control stops it from calling DidChangePage
			// on this destroyed screen.
			m_pageSkip.DidChangeEvent -= DidChangePage;
			GameObject.Destroy(m_pageSkip.gameObject);
		}
		
		base.OnDestroy();
	}

	void Awake()
	{
		if (SharedInstance != null) {
			GameObject.Destroy(SharedInstance);
		}
		SharedInstance = this;
	}
	
	public void Init()
	{
		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();
		InitInternalSysFontLabel();
		
		GameObject pageSkip_go = MCUIManager.CreateChild(this.gameObject, ListItem_PageSkip).gameObject;
		m_pageSkip = pageSkip_go.GetComponent<ListItem_PageSkip>();
		m_pageSkip.DidChangeEvent += DidChangePage;

		UpdateList();
		
		// ソートボタン.
		Buttons["SortButton"].target = this.gameObject;
		// Buttons are bound by target and method name, so these strings must match the handler
		// method names below.
		Buttons["SortButton"].functionName = "DidTapSort";
		
		// フィルターボタン.
		Buttons["FilterButton"].target = this.gameObject;
		Buttons["FilterButton"].functionName = "DidTapFilter";
		
		// 全選択ボタン.
		Buttons["AllButton"].target = this.gameObject;
		Buttons["AllButton"].functionName = "DidTapAllSelect";
					
		// 回復ボタン.
		Buttons["RecoveryButton"].target = this.gameObject;
		Buttons["RecoveryButton"].functionName = "DidTapRecovery";
		// Recovery starts disabled. Outside the tutorial, Update re-evaluates it every frame;
		// during the tutorial it stays as set here.
		this.Buttons["RecoveryButton"].GetComponent<UIButton>().isEnabled = false;
		this.Buttons["RecoveryButton"].GetComponent<UIButton>().UpdateColor(false, true);
		
		// 戻るボタン.
		Buttons["CloseButton"].target = this.gameObject;
		Buttons["CloseButton"].functionName = "DidTapCloseButton";

		AnimationFade.SharedInstance.In(()=>{
			TutorialController.FirstTimeExp(this.gameObject, MIRORIA.FirstTimeExpType.TANK_TOP);
		});
		
		TutorialController.UpdatePoint(TutorialController.Point.Tank, this.gameObject);
	}

	void Update() {
		MIRORIA.Net.RocPlayerSync playerSync = MIRORIA.Net.NetCache.SharedInstance.Get(MIRORIA.Net.ServerClassCode.RocPlayerSync) as MIRORIA.Net.RocPlayerSync;

		// タンク情報と回復後数値
		int playerTankAfter = playerSync.FoodNow - GetAllRecoveryStamina();
		// After-recovery level: FoodNow 500, FoodMax 1000 and checked units missing 120 and 80
		// give 300. Foreground fills 0.5, Foreground2 0.3, and the label reads " 300/1000". A
		// deficit is shown as 0, while IsTankCapacity still reports it and turns the label red.
		if (playerTankAfter < 0) {
			playerTankAfter = 0;
		}
		Sprites["Foreground"].fillAmount = (float)playerSync.FoodNow / (float)playerSync.FoodMax;
		Sprites["Foreground2"].fillAmount = (float)playerTankAfter / (float)playerSync.FoodMax;
		SysFontLabels["PGM_Tanknum"].Text = string.Format("{0,4}/{1,4}", playerTankAfter, playerSync.FoodMax);
		if (IsTankCapacity()) {
			SysFontLabels["PGM_Tanknum"].color = new Color(0, 0, 0, 1);
		}else{
			SysFontLabels["PGM_Tanknum"].color = new Color(1, 0, 0, 1);
		}

		// 選択上限
		SysFontLabels["PGM_SerectNum"].Text = string.Format("{0}/{1}", GetCheckCount(), 10);
		// With 11 checked units the count turns red and the system message appears; 10 or fewer
		// keeps it black and hidden.
		if (IsCheckUnitLimit()) {
			SysFontLabels["PGM_SerectNum"].color = new Color(0, 0, 0, 1);
			SysFontLabels["PGM_SysMes"].enabled = false;
		}else{
			SysFontLabels["PGM_SerectNum"].color = new Color(0.914f, 0, 0, 1);
			SysFontLabels["PGM_SysMes"].enabled = true;
		}

		// Time until the tank is full: the full-recovery timestamp minus the current server time.
		long time = (long)(playerSync.FoodFullRecoveryTime - MCSystem.GetUnixServerTime());
		Labels["PGM_TimeNum"].text = Util.TimeSpanToString(time);

		// Recovery is allowed only when the tank covers the total, no more than 10 units are
		// checked, and at least one is.
		if (!PlayerData.IsTutorial()) {
			bool isEnable = true;
			if (!IsTankCapacity()) {
				isEnable = false;
			}else if (!IsCheckUnitLimit()) {
				isEnable = false;
			}else if (GetCheckCount() == 0) {
				isEnable = false;
			}

			this.Buttons["RecoveryButton"].GetComponent<UIButton>().isEnabled = isEnable;
		}
		
		// 全選択ボタン
		if (this.GetCheckCount() > 0) {
			this.SysFontLabels["PGM_AllSelectButton"].Text = Localization.Localize("TANK_ALL_SELECT_OFF");
		}else{
			this.SysFontLabels["PGM_AllSelectButton"].Text = Localization.Localize("TANK_ALL_SELECT_ON");
		}
	}

	/// <summary>
	/// タンクに選択したユニットのスタミナ回復がおさまるかの判定
	/// </summary>
	private bool IsTankCapacity()
	{
		MIRORIA.Net.RocPlayerSync playerSync = MIRORIA.Net.NetCache.SharedInstance.Get(MIRORIA.Net.ServerClassCode.RocPlayerSync) as MIRORIA.Net.RocPlayerSync;
		return playerSync.FoodNow >= GetAllRecoveryStamina();
	}

	/// <summary>
	/// ユニット選択上限値超過の判定
	/// </summary>
	private bool IsCheckUnitLimit()
	{
		// True when the selection count is at most 10.
		return 10 >= GetCheckCount();
	}

	/// <summary>
	/// ユニットリストを初期化する
	/// </summary>
	public void UpdateList()
	{
		// Starts an empty list. DidChangePage and DidTapAllSelect index it across the current page
		// range, so it must hold at least that many entries.
		m_list = new List<MIRORIA.OwnUnitData>();
	}

	// ページ切り替え時に呼ばれるコールバック.
	void DidChangePage(ListItem_PageSkip pageSkip)
	{
		// リストアイテムからページスキップを除外する.
		UIListRoot.Items.Remove(pageSkip.GetComponent<UIListItem>());
		
		// リストアイテムを全削除する.
		UIListRoot.ClearItems(true);

		// ページング対象の再構築.
		int topIndex = pageSkip.GetNowPageTopIndex();
		// The page control was taken out of Items first so that ClearItems does not remove it.
		// Rows are then created for the page's slice of m_list: a top index of 20 and a length of
		// 10 build m_list[20] to m_list[29].
		for(int i=topIndex; i<topIndex+pageSkip.GetNowPageItemLength(); i++)
		{
			// リストに登録する.
			ListItem_Tank item_tank = UIListRoot.CreateItem(this.ListItem_Tank).gameObject.GetComponent<ListItem_Tank>();
			item_tank.Init(m_list[i]);
		}
		
		// ページスキップをリストに含める.
		pageSkip.AddListItem(UIListRoot);
		
		// Layout runs after the page control is re-added, so it sits after the new rows.
		UIListRoot.Reposition(true, true);
	}

	void DidTapSort()
	{
	}
	
	void DidTapFilter()
	{
	}

	/// <summary>
	/// 回復対象のユニットを集める
	/// </summary>
	void DidTapRecovery()
	{
		List<MIRORIA.OwnUnitData> recoveryStaminaUnitIDList = new List<MIRORIA.OwnUnitData>();
		// Gathers every checked unit from the global list, not only those on the current page.
		foreach(MIRORIA.OwnUnitData unit_d in MIRORIA.UnitList.List)
		{
			if (!unit_d.CheckFlag) {
				continue;
			}
			recoveryStaminaUnitIDList.Add(unit_d);
		}
	}

	void DidTapAllSelect() {
		bool isOn = (GetCheckCount() > 0) ? true : false;
		
		// All flags are cleared first. Only if none were checked before are the current page's
		// units then checked, so the button toggles between nothing selected and one page
		// selected.
		MIRORIA.UnitList.SetCheckFlagAll(false);
		if (isOn) {
			
		}else{
			int topIndex = m_pageSkip.GetNowPageTopIndex();
			for(int i=topIndex; i<topIndex+m_pageSkip.GetNowPageItemLength(); i++)
			{
				m_list[i].CheckFlag = true;
			}
		}
		
		UpdateCheckFlag();
	}

	void UpdateCheckFlag() {
		// Passing true includes inactive rows, so hidden items also refresh.
		foreach (ListItem_Tank item in this.gameObject.GetComponentsInChildren<ListItem_Tank>(true)) {
			item.UpdateCheckFlag();
		}
	}

	/// <summary>
	/// 現在チェックしているユニットの総数を取得する
	/// </summary>
	private int GetCheckCount()
	{
		int count = 0;
		foreach (MIRORIA.OwnUnitData unit_d in MIRORIA.UnitList.List) {
			if (!unit_d.CheckFlag) {
				continue;
			}
			count++;
		}
		
		return count;
	}
	
	/// <summary>
	/// スタミナ回復させるユニットの累計スタミナ回復数を取得する
	/// </summary>
	private int GetAllRecoveryStamina()
	{
		int stamina = 0;

		foreach (MIRORIA.OwnUnitData unit_d in MIRORIA.UnitList.List) {
			if (!unit_d.CheckFlag) {
				continue;
			}

			// Each checked unit adds what it lacks: StaminaMax 50 with StaminaNow 30 adds 20, and
			// a full unit adds 0.
			stamina += (unit_d.StaminaMax - unit_d.StaminaNow);
		}

		return stamina;
	}

	/// <summary>
	/// 戻るボタンを押して我が家へ帰る
	/// </summary>
	void DidTapCloseButton()
	{
		// Without the dock singleton the button does nothing.
		if (Screen_Dock.SharedInstance != null)
		{
			Screen_Dock.SharedInstance.GoToSceneMyPage(null);
		}
	}
}
