/*
 * List row for one owned item. Init copies the name, count, optional skill info and rarity into
 * labels and sprites, starts an asynchronous icon atlas load, and hides the equip button. A tap
 * raises DidTapBase with the row itself, so the owner can read ItemData back and toggle the button
 * through EquipButtonSetActive.
 */
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

/// <summary>
/// 装備アイテム選択画面一覧アイテム
/// </summary>
public class ListItem_EquipmentList : MCView {

	/// <summary>
	/// 装備ボタン
	/// </summary>
	public GameObject ChangeButton;

	/// <summary>
	/// 装備アイテムデータ
	/// </summary>
	ItemData m_data;

	/// <summary>
	/// タップイベント
	/// </summary>
	public event System.Action<ListItem_EquipmentList> DidTapBase;

	/// <summary>
	/// インスタンス破棄時呼び出し
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(ItemData data)
	{
		m_data = data;

		InitInternalButton();
		InitInternalSprite();
        InitInternalSysFontLabel();

		//装備の名前
		SysFontLabels["PGM_ItemName"].Text = m_data.Name;

		//持っている数
		SysFontLabels["PGM_ItemNum"].Text = m_data.Count.ToString();

		// スキル情報
		var skill = m_data.SkillInfo;
		// Without skill info, the skill labels and skill rarity sprite keep whatever the prefab
		// holds.
		if (skill != null) {
			SysFontLabels["PGM_SkillName"].Text = skill.SkillName;
			// The key uses the skill id as eight lowercase hex digits, e.g. id 255 gives
			// SKILL_INFO_000000ff.
			SysFontLabels["PGM_SkillDetail"].Text = Localization.Localize(string.Format("SKILL_INFO_{0}", skill.skill_id.ToString("x8")));
			Sprites["PGM_Rarity"].spriteName = skill.RaritySpriteName;
		}

		// 画像は非同期
        MIRORIAApp.IconAssetManager.Load(m_data.AtlasName, (bundle, isError) => {
            
            // The load can finish after this row is destroyed; Unity makes a destroyed component
            // compare equal to null, so this check stops writes to dead sprites.
            if (isError || bundle == null || this == null) {
                return;
            }
            
            var atlas = (bundle as GameObject).GetComponent<UIAtlas>();

            Sprites["ItemIcon"].atlas = atlas;
            Sprites["ItemIcon"].spriteName = m_data.SpriteName;
        });
		
		//装備のレアリティアイコン
		Sprites["RarityIcon"].spriteName = m_data.RaritySpriteName;

		//装備ボタンを非表示にする
		EquipButtonSetActive(false);
	}

	/// <summary>
	/// リストアイテムタップ
	/// </summary>
	public void DidTapSelect()
	{
		if (DidTapBase != null) {
			DidTapBase(this);
		}
	}

	/// <summary>
	/// 装備ボタンをアクティブにする
	/// </summary>
	public void EquipButtonSetActive(bool bFlag)
	{
		// Rows whose prefab has no ChangeButton assigned ignore the call.
		if (ChangeButton == null) {
			return;
		}
		ChangeButton.SetActive(bFlag);	
	}

	#region Member

	/// <summary>
	/// 装備アイテムデータを返す
	/// </summary>
	public ItemData ItemData
	{
		get {
			return m_data;
		}
	}

	#endregion
}
