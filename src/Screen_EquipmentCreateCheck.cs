/*
 * Confirmation screen for one recipe. Init shows the result weapon row, an icon for each used
 * material slot, the cost and the player's money, and it disables Next with a caution when
 * ErrorCheck reports missing materials or too little money. Next sends a create request for one
 * weapon and passes the server result to the scene's create-event step. Tapping a material icon
 * opens an item detail dialog, and Close returns through the scene.
 */
using UnityEngine;
using MIRORIA.Net;
using MIRORIA;

/// <summary>
/// 装備作成確認
/// </summary>
public class Screen_EquipmentCreateCheck : MCView {

	#region メンバ変数

	/// <summary>
	/// レシピアイテムプレハブ
	/// </summary>
	public GameObject ListItem_EquipmentCreate;

	/// <summary>
	/// 作成素材アイコンプレハブ
	/// </summary>
	public GameObject ListItem_EquipmentCreateIcon;

	/// <summary>
	/// 作成装備の表示
	/// </summary>
	public GameObject ItemAnchor;

	/// <summary>
	/// 素材一覧UIリスト
	/// </summary>
	public UIList UIListRoot;
	
	/// <summary>
	/// 次へボタン
	/// </summary>
	public UIButton NextButton;

	/// <summary>
	/// 警告印刷のラベル
	/// </summary>
	public GameObject LabelType0;
	
	/// <summary>
	/// 警告印刷のラベル
	/// </summary>
	public GameObject LabelType1;

	/// <summary>
	/// 装備作成素材ポップアッププレハブ
	/// </summary>
	public GameObject Dialog_ItemData;

	/// <summary>
	/// 装備作成確認画面
	/// </summary>
	public static Screen_EquipmentCreateCheck SharedInstance;

	/// <summary>
	/// 素材不足のエラー
	/// </summary>
	bool bErrorMaterial;

	#endregion

	/// <summary>
	/// Template row of the recipe being confirmed; Init must set it before DidTapNextButton reads
	/// recipe_id.
	/// </summary>
	Tm_weapon_recipe_list_list m_info;

	/// <summary>
	/// インスタンス破棄時呼び出し
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	void Awake()
	{
		// Unlike Screen_EquipmentCreate, this replaces an earlier instance without destroying it.
		SharedInstance = this;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(EquipmentCreateRecipe info)
	{
		m_info = info.Info;

		InitInternalLabel();
		InitInternalButton();
		InitInternalSprite();
        InitInternalSysFontLabel();

		var item = MCUIManager.CreateChild(ItemAnchor, ListItem_EquipmentCreate).gameObject.GetComponent<ListItem_EquipmentCreate>();
		item.Init(info, false);

		AddUseIcon(m_info.use_item_id_0, m_info.use_item_count_0);
		AddUseIcon(m_info.use_item_id_1, m_info.use_item_count_1);
		AddUseIcon(m_info.use_item_id_2, m_info.use_item_count_2);
		AddUseIcon(m_info.use_item_id_3, m_info.use_item_count_3);
		AddUseIcon(m_info.use_item_id_4, m_info.use_item_count_4);
		UIListRoot.Reposition(true, true);

		LabelType0.SetActive(false);
		LabelType1.SetActive(false);
		// Only MissingItem and ShortMoney disable Next here; every other result, including
		// TimeLimit and StockLimit, shows the normal label with Next left enabled.
		if (info.ErrorCheck() == EquipmentCreateRecipe.ErrorType.MissingItem) {
			NextButton.isEnabled = false;
			NextButton.UpdateColor(false, false);
			LabelType1.SetActive(true);
			SysFontLabels["PGM_Type1_00"].Text = Localization.Localize("EQUIPMENT_CREATE_CAUTION_MISSING_ITEM");
		} else if (info.ErrorCheck() == EquipmentCreateRecipe.ErrorType.ShortMoney) {
			NextButton.isEnabled = false;
			NextButton.UpdateColor(false, false);
			LabelType1.SetActive(true);
			SysFontLabels["PGM_Type1_00"].Text = Localization.Localize("EQUIPMENT_CREATE_CAUTION_SHORT_MONEY");
		} else {
			LabelType0.SetActive(true);
		}

		Buttons["NextButton"].target = this.gameObject;
		Buttons["NextButton"].functionName = "DidTapNextButton";

		Buttons["CloseButton"].target = this.gameObject;
		Buttons["CloseButton"].functionName = "DidTapCloseButton";

		Labels["PGM_TotalMoney"].text = PlayerData.Money.ToString();
        Labels["PGM_ExpenseMoney"].text = info.CreatePrice.ToString();

		AnimationFade.SharedInstance.In(() => {

		});

		//チュートリアル処理
		TutorialController.UpdatePoint(TutorialController.Point.EquipmentCreateCheck, gameObject);
	}

	private void AddUseIcon(int id, int count)
	{
		if (id == 0) {
			return;
		}
		
		// A material the player does not own at all gets a zero-count ItemData, so its icon still
		// shows.
		var use = ItemList.GetDataFromID(id);
		if (use == null) {
			use = new ItemData(id, 0);
		}

		if (use.Count < count) {
			bErrorMaterial = true;
		}

		var item = UIListRoot.CreateItem(ListItem_EquipmentCreateIcon).gameObject.AddComponent<ListItem_EquipmentCreateIcon>();
		item.Init(use, count);
		item.DidTapBase += DidTapIcon;
	}

	private void DidTapIcon(ListItem_EquipmentCreateIcon data)
	{
		var dialog = MCUIManager.CreateChild(this.gameObject, Dialog_ItemData).gameObject.AddComponent<Dialog_EquipmentCreateItemData>();
		dialog.Init(data.ItemData);
	}

	/// <summary>
	/// 次へボタンタップ
	/// </summary>
	private void DidTapNextButton()
	{
		var recipe = NetCommandExtension.ToRequest(NetCommand.REQ_API_WEAPON_CREATE) as ReqApiWeaponCreate;
		recipe.recipe_id = m_info.recipe_id;
		// The request always asks for a single craft. On an error response the callback returns
		// and the screen stays open.
		recipe.create_count = 1;
		recipe.Connect((res) => {
			if (res.IsError) {
				return;
			}

			var ro = res.Result[ServerClassCode.RocWeaponCreate] as RocWeaponCreate;

			Scene_EquipmentCreate.SharedInstance.ScreenEquipmentCreateEvent(ro);
		});
	}

	/// <summary>
	/// とじるボタンタップ
	/// </summary>
	private void DidTapCloseButton()
	{
		Scene_EquipmentCreate.SharedInstance.CloseScreenSub();
	}
}
