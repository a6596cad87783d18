/*
 * Row for an event in its ready state. It shows the item needed for entry with its count, rarity
 * and icon, and a register button that runs the callback from Init. UpdateDisp uses IsEntry, which
 * reads the cached event list, to show the stamp and disable registration once the player has
 * entered.
 */
using System;
using UnityEngine;

public class ListItem_EventReady : MCView
{
	private Action m_didTap;
	private MIRORIA.Net.Tm_event_list_list m_info;

	public void Init( MIRORIA.Net.Tm_event_list_list info, Action didTap ){
		m_info = info;
		m_didTap = didTap;
		
		InitInternalSprite();
		InitInternalButton();
		InitInternalSysFontLabel ();

		// Built from the entry item fields of the event info.
		MIRORIA.ItemData item = new MIRORIA.ItemData (m_info.entry_item_template_id, m_info.entry_item_count, m_info.name, m_info.value00, m_info.value01, m_info.value02, m_info.value03, m_info.value04, m_info.value05, m_info.value06);
		SysFontLabels["PGM_ItemName"].Text = item.Name;
		SysFontLabels["PGM_ItemNum"].Text = item.CountName;

		MIRORIAApp.IconAssetManager.Load (item.AtlasName, delegate(UnityEngine.Object bundle, bool isError) {
			if (isError || bundle == null)return;
			// Skips the update if this row was destroyed before the icon atlas finished loading.
			if (this == null)return;
			UIAtlas atlas = (bundle as GameObject).GetComponent<UIAtlas> ();
			Sprites["ItemIcon"].atlas = atlas;
			Sprites["ItemIcon"].spriteName = item.SpriteName;
		});

		Sprites["RarityIcon"].spriteName = item.RaritySpriteName;

		Buttons["RegisterButton"].target = gameObject;
		Buttons["RegisterButton"].functionName = "DidTapButton";
	}

	/// <summary>
	/// エントリー済みかどうかでスタンプを表示したりする
	/// </summary>
	private void UpdateDisp(){

		bool isEntry = IsEntry();
		Sprites["Stamp"].gameObject.SetActive (isEntry);
		Buttons ["RegisterButton"].GetComponent<UIButton> ().isEnabled = !isEntry;
		Buttons ["RegisterButton"].GetComponent<UIButton> ().UpdateColor (!isEntry, true);
	}

	private void DidTapButton(){
		if (m_didTap != null) {
			m_didTap();
		}
	}

	/// <summary>
	/// すでにエントリー済みかどうかを取得する
	/// </summary>
	/// <returns><c>true</c> if this instance is entry; otherwise, <c>false</c>.</returns>
	private bool IsEntry(){
		// Returns false when no event list is cached or when it has no entry for this event id;
		// otherwise a nonzero EntryFlag counts as entered.
		MIRORIA.Net.RocEventList eventList = MIRORIA.Net.NetCache.SharedInstance.Get (MIRORIA.Net.ServerClassCode.RocEventList) as MIRORIA.Net.RocEventList;
		if (eventList == null) {
			return false;
		}

		MIRORIA.Net.RocEventInfo info = eventList.GetDataFromID (m_info.event_id);
		if (info == null) {
			return false;
		}
		return info.EntryFlag != 0;
	}
}
