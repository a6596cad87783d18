using UnityEngine;
using System.Collections;

/// <summary>
/// Item list scene: the list of items and weapons, and the unit selection for equipping a weapon
/// picked in it. Closing the unit selection brings the list back.
/// </summary>
public class Scene_ItemList : IScene
{
	//--------------------------------------------------------------------
	//	member.
	//--------------------------------------------------------------------
	public GameObject Screen_ItemList;				//!< アイテム一覧画面オブジェクト.
	public GameObject Screen_EquipmentUnitSelect;	//!< 装備ユニット選択一覧画面オブジェクト.

	public static Scene_ItemList	SharedInstance;

	private GameObject	m_screen	= null;			//!< 現在表示している画面.
	private string		m_nextScene	= null;			//!< 一覧を閉じた時の移動先(nullならドックのトップ).

	void Awake()
	{
		SharedInstance = this;
	}

	#region IScene implementation
	public override void OnActiveScene(Hashtable option, System.Action didFinished)
	{
		// The unit selection reads the shared sort and filter.
		MIRORIA.UnitList.UnitListSort.Init();
		MIRORIA.UnitList.UnitListFilter.Init();

		if (didFinished != null)		{ didFinished(); }

		// Opened from the tank dialog on the map, the list returns to the map.
		if (option != null && option.ContainsKey(IScene.OptionKey_NextScene))
		{
			m_nextScene = (string)option[IScene.OptionKey_NextScene];
		}
		ScreenItemList();

		UICamera.allowInput = true;

		BGMPlayer.Play(BGMPlayer.Name.Title, true);

		Screen_Dock.SharedInstance.gameObject.SetActive(true);
	}
	#endregion

	// アイテム一覧画面表示.
	public void ScreenItemList()
	{
		var screen = MCUIManager.CreateChild(gameObject, Screen_ItemList).GetComponent<Screen_ItemList>();
		screen.Init(m_nextScene);

		UpdateScreen(screen.gameObject);
	}

	// 武器を装備するユニットの選択画面表示.
	public void ScreenEquipmentUnitSelect(MIRORIA.ItemData data)
	{
		var screen = MCUIManager.CreateChild(gameObject, Screen_EquipmentUnitSelect).GetComponent<Screen_EquipmentUnitSelect>();
		screen.Init(data, () =>
		{
			ScreenItemList();
		});

		UpdateScreen(screen.gameObject);
	}

	/// <summary>
	/// The new screen is built before the old one goes, so there is no empty frame.
	/// </summary>
	public void UpdateScreen(GameObject obj)
	{
		if (m_screen != null)
		{
			GameObject.Destroy(m_screen);
		}
		m_screen = obj;
	}
}
