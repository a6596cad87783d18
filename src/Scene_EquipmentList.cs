/*
 * Hosts the equipment scene and holds at most one main screen and one overlay screen at a time.
 * OnActiveScene resets the unit sort and filter helpers and runs didFinished. It then opens the
 * unit-select screen for a passed item, or the equipment list, and turns input, the title music
 * and the dock on. Each opener instantiates a prefab under this object and hands it to
 * UpdateScreen or UpdateScreenSub, which destroy whatever screen was held before.
 */
using UnityEngine;
using System.Collections;

public class Scene_EquipmentList : IScene
{
	//--------------------------------------------------------------------
	//	member.
	//--------------------------------------------------------------------
	public GameObject Screen_EquipmentList;			//!< 装備一覧フォームオブジェクト.
	public GameObject Screen_EquipmentUnitSelect;	//!< 装備ユニット選択一覧画面オブジェクト.
	public GameObject Screen_UnitDetail;			//!< ユニット詳細画面オブジェクト.

	//--------------------------------------------------------------------
	//	static member.
	//--------------------------------------------------------------------
	public static Scene_EquipmentList	SharedInstance;
	
	/// <summary>
	/// Main screen slot. Replacing it through UpdateScreen destroys the old screen and also empties
	/// the overlay slot.
	/// </summary>
	private GameObject	m_screen	= null;			//!< 現在表示している背景画面.
	private GameObject	m_screenSub	= null;			//!< 現在表示しているその他画面.

	//--------------------------------------------------------------------
	//	Unity function.
	//--------------------------------------------------------------------
	// 起動処理. 常駐予定なのでstatic変数を作る.
	void Awake()
	{
		SharedInstance = this;
	}

	#region SceneRequest
	/** シーン移動が可能かをリクエストする.
	 * @param		didEnd	リクエスト処理の結果を返信する.
     * リクエスト成功時はtrue, 失敗時はfalseが引数として渡される.
	 */
	public static void SceneRequest( System.Action<bool> didEnd )
	{
		// Answers synchronously and always with true, so callers go on with the scene change at
		// once.
		didEnd( true );
	}
	#endregion

	#region IScene implementation
	public override void OnActiveScene(Hashtable option, System.Action didFinished)
	{
		// ソート用クラス初期化.
		MIRORIA.UnitList.UnitListSort.Init();
		MIRORIA.UnitList.UnitListFilter.Init();

		// コールバック.
		if (didFinished != null)		{ didFinished(); }

		// (AdvProc入口) 引数からシーンの遷移先を決定する.
		if (option != null && option.ContainsKey(IScene.OptionKey_ItemData))
		{
			// didFinished has already run by here, before any screen exists. An ItemData under
			// OptionKey_ItemData opens unit-select for that item; a null option or a missing key
			// opens the plain list.
			ScreenEquipmentUnitSelect((MIRORIA.ItemData)option[IScene.OptionKey_ItemData]);
		}
		else
		{
			ScreenEquipmentList();
		}

		UICamera.allowInput = true;

		BGMPlayer.Play(BGMPlayer.Name.Title, true);

		Screen_Dock.SharedInstance.gameObject.SetActive(true);
	}
	#endregion

	// 装備一覧画面表示.
	public void ScreenEquipmentList()
	{
		// 装備一覧画面を表示する.
		var screen = MCUIManager.CreateChild(gameObject, Screen_EquipmentList).GetComponent<Screen_EquipmentList>();
		screen.Init();

		// 更新処理.
		UpdateScreen(screen.gameObject);
	}

	// 装備している所持ユニット一覧画面表示.
	public void ScreenEquipmentUnitSelect(MIRORIA.ItemData data)
	{
		// 装備している所持ユニット一覧画面を表示する.
		var screen = MCUIManager.CreateChild(gameObject, Screen_EquipmentUnitSelect).GetComponent<Screen_EquipmentUnitSelect>();
		// Closing unit-select builds a fresh list, and its UpdateScreen call destroys the
		// unit-select screen as the old main screen.
		screen.Init(data, () =>
		              {
			// 装備一覧画面表示.
			ScreenEquipmentList();
		});

		// 更新処理.
		UpdateScreen(screen.gameObject);
	}

	// ユニット詳細画面を開く.
	public void OpenUnitDetail(MIRORIA.OwnUnitData data)
	{
		// ユニット詳細画面を表示する.
		var screen = MCUIManager.CreateChild(gameObject, Screen_UnitDetail).GetComponent<Screen_UnitDetail>();

		// 画面移動アニメーション.
		m_screen.transform.localPosition = new Vector3(4096, 0, 0);
		
		// 開く画面の初期化.
		screen.Init(data, () =>
		              {
			// 画面更新処理.
			UpdateScreenSub (null);
			
			// 画面をDockの上に持ってくる.
			m_screen.transform.localPosition = Vector3.zero;
			
			// ドックを動かす.
			AnimationFade.SharedInstance.In(null);
		});

		// The main screen now sits 4096 units aside. The detail's close callback destroys the
		// detail through UpdateScreenSub(null), returns the main screen to the origin and fades
		// in.
		screen.AddShortCutButton(null, null);

		// 更新処理.
		UpdateScreenSub (screen.gameObject);
	}

#region Screen Controller
	/// <summary>
	/// Destroys the previous main screen, if any, then clears the overlay so no detail outlives the
	/// screen it covered.
	/// </summary>
	public void UpdateScreen (GameObject obj)
	{
		if (m_screen != null)
		{
			// 古い画面を削除する.
			GameObject.Destroy (m_screen);
		}
		m_screen = obj;
		
		// UpdateScreenSub
		UpdateScreenSub (null);
	}

	/// <summary>
	/// Same replace-and-destroy rule for the overlay slot; null only destroys the current overlay.
	/// </summary>
	public void UpdateScreenSub (GameObject obj)
	{
		if (m_screenSub != null)
		{
			// 古い画面を削除する.
			GameObject.Destroy (m_screenSub);
		}
		m_screenSub = obj;
	}
	#endregion
}
