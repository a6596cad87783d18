using UnityEngine;
using System;
using System.Collections;
using MIRORIA;
using MIRORIA.Net;

/// <summary>
/// Picture book scene. Its top menu leads to the tribes (and from a tribe to its units) and to the
/// items. Opened from the forest it shows the forest's tribe at once, and closing that returns to
/// the forest.
/// </summary>
public class Scene_PictureBook : IScene
{
	public GameObject Screen_PictureBookTribe;		//!< 種族一覧画面.
	public GameObject Screen_PictureBookUnit;		//!< 種族のユニット一覧画面.
	public GameObject Screen_PictureBookItem;		//!< アイテム一覧画面.

	public static Scene_PictureBook SharedInstance;

	/// <summary>
	/// Opened from the forest.
	/// </summary>
	public bool IsForestMode { get; private set; }

	private GameObject m_screen;

	void Awake()
	{
		SharedInstance = this;
	}

	/// <summary>
	/// Fetches what the player has found; didEnd gets true when that worked.
	/// </summary>
	public static void SceneRequest(Action<bool> didEnd)
	{
		var req = NetCommand.REQ_API_PICTURE_BOOK_GET_LIST.ToRequest() as ReqApiPictureBookGetList;
		req.Connect((res) => {
			if (res.IsError) {
				didEnd(false);
				return;
			}
			if (res.Result.ContainsKey(ServerClassCode.RocPictureBookList)) {
				PictureBookList.UpdateFrom(res.Result[ServerClassCode.RocPictureBookList] as RocPictureBookList);
			}
			didEnd(true);
		});
	}

	public override void OnActiveScene(Hashtable option, Action didFinished)
	{
		if (didFinished != null) {
			didFinished();
		}

		IsForestMode = option != null && option.ContainsKey(IScene.OptionKey_PictureBookForestMode) && (bool)option[IScene.OptionKey_PictureBookForestMode];

		SetButton("Top/UnitButton", "ScreenPictureBookTribe");
		SetButton("Top/ItemButton", "ScreenPictureBookItem");
		SetButton("Top/CloseButton", "DidTapCloseButton");

		if (IsForestMode) {
			ScreenPictureBookUnit(ForestTribe());
		} else {
			ScreenPictureBook();
		}

		UICamera.allowInput = true;

		BGMPlayer.Play(BGMPlayer.Name.Title, true);
	}

	private void SetButton(string path, string functionName)
	{
		var button = transform.Find(path).GetComponent<UIButtonMessage>();
		button.target = gameObject;
		button.functionName = functionName;
	}

	/// <summary>
	/// The tribe of the forest's units: that of the first unit the forest table names.
	/// </summary>
	private int ForestTribe()
	{
		Tm_forest_unit_info_list info = MIRORIAApp.ItemTemplateManager.Get<Tm_forest_unit_info>().GetForestUnitInfoList()[0];
		int looksID = MIRORIAApp.ItemTemplateManager.Get<Tm_unit_looks_info>().GetDataAllFromStatusIDWithLevel(info.unit_status_id, info.level, info.level).unit_looks_id;
		// The tribe is the second-lowest byte of the looks id.
		return (looksID >> 8) & 0xFF;
	}

	// トップメニュー表示.
	public void ScreenPictureBook()
	{
		UpdateScreen(null);
		AnimationFade.SharedInstance.In();
	}

	// 種族一覧表示.
	public void ScreenPictureBookTribe()
	{
		GameObject screen = MCUIManager.CreateChild(gameObject, Screen_PictureBookTribe);
		screen.GetComponent<Screen_PictureBookTribe>().Init();
		UpdateScreen(screen);
		AnimationFade.SharedInstance.In();
	}

	// 種族のユニット一覧表示.
	public void ScreenPictureBookUnit(int tribe)
	{
		GameObject screen = MCUIManager.CreateChild(gameObject, Screen_PictureBookUnit);
		screen.GetComponent<Screen_PictureBookUnit>().Init(tribe);
		UpdateScreen(screen);
	}

	// アイテム一覧表示.
	public void ScreenPictureBookItem()
	{
		GameObject screen = MCUIManager.CreateChild(gameObject, Screen_PictureBookItem);
		screen.GetComponent<Screen_PictureBookItem>().Init();
		UpdateScreen(screen);
	}

	/// <summary>
	/// A screen hides the top menu; null closes the screen and leaves the menu.
	/// </summary>
	public void UpdateScreen(GameObject obj)
	{
		if (m_screen != null) {
			GameObject.Destroy(m_screen);
		}
		m_screen = obj;
		transform.Find("Top").gameObject.SetActive(obj == null);
	}

	/// <summary>
	/// The picture book is opened from the option menu, so that is where it goes back to.
	/// </summary>
	private void DidTapCloseButton()
	{
		SceneManager.SharedInstance.GoToScene("Scene_Option");
	}
}
