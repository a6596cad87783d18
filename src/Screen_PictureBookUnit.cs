/*
 * Lays out every looks id of one tribe as grid entries. Its close button goes to the forest scene
 * when Scene_PictureBook is in forest mode, and to the tribe list otherwise.
 */
using UnityEngine;
using System.Collections.Generic;
using ElbeRix.Unity;

public class Screen_PictureBookUnit : MCView
{
	public GameObject Tab;
	public GameObject TabAnchor;

	public GameObject ListItem_PageSkip;
	public GameObject ListItem_PictureBookUnit;

	public GameObject Dialog_SortList;

	public UIGrid UIGridRoot;
	public UIList UIListRoot;

	public static Screen_PictureBookUnit SharedInstance;

	private int m_tabID;

	private List<MIRORIA.Net.Tm_unit_looks_info_list> m_list;

	private ListItem_PageSkip m_pageSkip;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	void Awake()
	{
		if( SharedInstance != null )
		{
			Destroy( SharedInstance );
		}

		SharedInstance = this;
	}

	public void Init(int tribe)
	{
		InitInternalButton();

		foreach (int looksID in MIRORIAApp.ItemTemplateManager.Get<MIRORIA.Net.Tm_unit_looks_info>().GetLooksListFromTribe(tribe))
		{
			MCUIManager.CreateChild( UIGridRoot.gameObject, ListItem_PictureBookUnit).gameObject.GetComponent<ListItem_PictureBookUnit>().Init(looksID);
		}

		// Asks the grid to lay out the entries just added.
		UIGridRoot.repositionNow = true;

		Buttons["CloseButton"].target = this.gameObject;
		Buttons["CloseButton"].functionName = "DidTapCloseButton";

		AnimationFade.SharedInstance.In(null);
	}

	private void DidTapCloseButton()
	{
		if (Scene_PictureBook.SharedInstance.IsForestMode)
		{
			// NGUI input is turned off before the scene change, so no further taps are taken while
			// the scene changes.
			UICamera.allowInput = false;
			SceneManager.SharedInstance.GoToScene("Scene_Forest");
		}
		else
		{
			Scene_PictureBook.SharedInstance.ScreenPictureBookTribe();
		}
	}
}
