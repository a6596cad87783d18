/*
 * The top option screen. Init creates the menu list item in the UI list, initializes it, wires the
 * back button and fades in. After the fade it runs the first-time tutorial check, and it hides the
 * banner when invites are hidden. It also spawns the present code dialog when the menu asks, and
 * SharedInstance gives the menu that access.
 */
using UnityEngine;

public class Screen_OptionTop : MCView {
	public GameObject ListItem_OptionTop;
	public UIList UIListRoot;
	public GameObject BannerRoot;
	public GameObject Dialog_PresentCode;

	public static Screen_OptionTop SharedInstance;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}


	private void Awake()
	{
		if( SharedInstance != null)
		{
			Destroy( SharedInstance);
		}

		SharedInstance = this;
	}

	public void Init()
	{
		InitInternalButton();
		InitInternalSysFontLabel();
		// The item's Init runs before Reposition so the list lays out the filled menu.
		ListItem_OptionTop _listItem_OptionTop = UIListRoot.CreateItem(this.ListItem_OptionTop).GetComponent<ListItem_OptionTop>();
		_listItem_OptionTop.Init();
		UIListRoot.Reposition(true, true);

		Buttons["BackButton"].target = this.gameObject;
		Buttons["BackButton"].functionName = "DidTapCloseButton";

		AnimationFade.SharedInstance.In( () =>
        {
			// The tutorial check runs only after the fade-in finishes.
			TutorialController.FirstTimeExp(gameObject, MIRORIA.FirstTimeExpType.OPTION_TOP);
		});

		if( MIRORIA.PlayerData.IsHideInvite() == true)
		{
			BannerRoot.SetActive(false);
		}
	}

	public void OpenDialogPresentCode()
	{
		// A new dialog is spawned on each call, and its own buttons destroy it.
		GameObject goDialog = MCUIManager.CreateChild( this.gameObject, this.Dialog_PresentCode).gameObject;
		goDialog.GetComponent<Dialog_PresentCode>().Init();
	}

	private void DidTapCloseButton()
	{
		// Without a dock instance the back button does nothing.
		if( Screen_Dock.SharedInstance != null)
		{
			Screen_Dock.SharedInstance.GoToSceneTop();
		}
	}
}
