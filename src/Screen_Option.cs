/*
 * The settings screen for the player name, three notification flags and two sound flags. Init
 * gathers toggles, labels and buttons by GameObject name and shows the current name. It subscribes
 * the toggle handlers, then loads each toggle from the saved option flags. Every toggle change
 * writes its flag and saves the local data file immediately. The name button checks the text
 * locally, sends it to the server, and updates PlayerData only on success.
 */
using UnityEngine;
using System.Collections.Generic;
using MIRORIA.Net;

public class Screen_Option : MCView {
	public UISysFontInput SysFontInput ;
	public static Screen_Option SharedInstance;

	/// <summary>
	/// Toggles keyed by GameObject name, filled once by InitInternalToggle and cleared on destroy.
	/// </summary>
	public Dictionary<string, UIToggle> Toggles {get;private set;}

	protected override void OnDestroy()
	{
		if( Toggles != null)
		{
			Toggles.Clear();
		}

		base.OnDestroy();
	}

	private void Awake()
	{
		if( SharedInstance != null)
		{
			// The previous SharedInstance component is destroyed before this one takes its place.
			Destroy( SharedInstance);
		}
		SharedInstance = this;
	}

	public void Init()
	{
		InitInternalSysFontLabel();
		InitInternalToggle();
		InitInternalButton();

		SysFontInput.text = MIRORIA.PlayerData.Name;

		// Handlers are added before the values are loaded, so setting value below may call them
		// and rewrite the same saved flags.
		Toggles["PushCheckButton1"].onChange.Add(new EventDelegate(this, "DidChangePushCheck1"));
		Toggles["PushCheckButton2"].onChange.Add(new EventDelegate(this, "DidChangePushCheck2"));
		Toggles["PushCheckButton3"].onChange.Add(new EventDelegate(this, "DidChangePushCheck3"));
		Toggles["SoundCheckButton1"].onChange.Add(new EventDelegate(this, "DidChangeSoundCheck1"));
		Toggles["SoundCheckButton2"].onChange.Add(new EventDelegate(this, "DidChangeSoundCheck2"));

		Toggles["PushCheckButton1"].value = MIRORIAApp.LocalData.OptionData.IsFlag(MIRORIA.OptionFlagType.NotificationSelect);
		Toggles["PushCheckButton2"].value = MIRORIAApp.LocalData.OptionData.IsFlag(MIRORIA.OptionFlagType.NotificationPioneerFinish);
		Toggles["PushCheckButton3"].value = MIRORIAApp.LocalData.OptionData.IsFlag(MIRORIA.OptionFlagType.NotificationForest);
		Toggles["SoundCheckButton1"].value = MIRORIAApp.LocalData.OptionData.IsFlag(MIRORIA.OptionFlagType.SoundBGM);
		Toggles["SoundCheckButton2"].value = MIRORIAApp.LocalData.OptionData.IsFlag(MIRORIA.OptionFlagType.SoundSE);

		Buttons["ChangeNameButton"].target = this.gameObject;
		Buttons["ChangeNameButton"].functionName = "DidTapChangeNameButton";

		Buttons["CloseButton"].target = this.gameObject;
		Buttons["CloseButton"].functionName = "DidTapCloseButton";

		AnimationFade.SharedInstance.In();
	}

	public void DidChangePushCheck1()
	{
		MIRORIAApp.LocalData.OptionData.SetFlag( MIRORIA.OptionFlagType.NotificationSelect, Toggles["PushCheckButton1"].value);
		// Each change is saved at once, so closing the screen needs no extra save.
		MIRORIAApp.LocalData.WriteToFile();
	}

	public void DidChangePushCheck2()
	{
		MIRORIAApp.LocalData.OptionData.SetFlag( MIRORIA.OptionFlagType.NotificationPioneerFinish, Toggles["PushCheckButton2"].value);
		MIRORIAApp.LocalData.WriteToFile();
	}
	
	public void DidChangePushCheck3()
	{
		MIRORIAApp.LocalData.OptionData.SetFlag( MIRORIA.OptionFlagType.NotificationForest, Toggles["PushCheckButton3"].value);
		MIRORIAApp.LocalData.WriteToFile();
	}
	
	public void DidChangeSoundCheck1()
	{
		MIRORIAApp.LocalData.OptionData.SetFlag( MIRORIA.OptionFlagType.SoundBGM, Toggles["SoundCheckButton1"].value);
		MIRORIAApp.LocalData.WriteToFile();
	}

	public void DidChangeSoundCheck2()
	{
		MIRORIAApp.LocalData.OptionData.SetFlag( MIRORIA.OptionFlagType.SoundSE, Toggles["SoundCheckButton2"].value);
		MIRORIAApp.LocalData.WriteToFile();
	}

	private void DidTapCloseButton()
	{
		// Closing returns to the option top screen through the Scene_Option singleton.
		Scene_Option.SharedInstance.ScreenOptionTop();
	}

	protected void InitInternalToggle()
	{
		if (Toggles != null)
		{
			return;
		}

		Toggles = new Dictionary<string, UIToggle>();
		
		// Inactive children are included. When names repeat, only the first toggle found under
		// that name is kept.
		UIToggle[] toggles = GetComponentsInChildren<UIToggle>(true);
		foreach(UIToggle toggle in toggles)
		{
			if( Toggles.ContainsKey(toggle.gameObject.name))
			{
				continue;
			}
			Toggles.Add(toggle.gameObject.name, toggle);
		}
	}

	private void OnSubmit()
	{
	}

	private void DidTapChangeNameButton()
	{
		// An unchanged name sends no request.
		if( SysFontInput.text == MIRORIA.PlayerData.Name)
		{
			return;
		}

		// A name that fails the word check shows an error, and the field is reset to the saved
		// name.
		if( MIRORIA.Util.IsNgWord(SysFontInput.text))
		{
			MIRORIA.DialogFactory.CreateOk(string.Empty,Localization.Localize("INPUT_NAME_ERROR"),Localization.Localize("DIALOG_BUTTON_002"),()=>{
				return;
			}, true);

			SysFontInput.text = MIRORIA.PlayerData.Name;
			return;
		}

		MIRORIA.Net.ReqApiBridafenPlayerNameSet request = MIRORIA.Net.NetCommand.REQ_API_BRIDAFEN_PLAYER_NAME_SET.ToRequest() as MIRORIA.Net.ReqApiBridafenPlayerNameSet;
		// The name is URL-escaped before it is placed on the request.
		request.player_name = WWW.EscapeURL( SysFontInput.text);

		UICamera.allowInput = false;
		request.Connect((MIRORIA.Net.NetResponse res) => 
		{
			UICamera.allowInput = true;

			// On error the field keeps the new text while PlayerData keeps the old name.
			if( res.IsError)
			{
				return;
			}

			// PlayerData is changed only after the server has accepted the name.
			MIRORIA.PlayerData.UpdateFromName( SysFontInput.text);
		});
	}
}
