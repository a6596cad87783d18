using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Option scene: the option menu, and the setup screen (name, push and sound) opened from it.
/// Only one of the two screens is alive at a time.
/// </summary>
public class Scene_Option : IScene
{
	public GameObject Screen_OptionTop;		//!< オプショントップ画面.
	public GameObject Screen_Option;		//!< 設定画面.

	public static Scene_Option SharedInstance;

	private GameObject m_screen;

	void Awake()
	{
		SharedInstance = this;
	}

	public override void OnActiveScene(Hashtable option, Action didFinished)
	{
		if (didFinished != null) {
			didFinished();
		}

		ScreenOptionTop();

		UICamera.allowInput = true;

		BGMPlayer.Play(BGMPlayer.Name.Title, true);
	}

	// オプショントップ画面表示.
	public void ScreenOptionTop()
	{
		GameObject screen = MCUIManager.CreateChild(gameObject, Screen_OptionTop);
		screen.GetComponent<Screen_OptionTop>().Init();
		UpdateScreen(screen);
	}

	// 設定画面表示.
	public void ScreenOptionSetup()
	{
		GameObject screen = MCUIManager.CreateChild(gameObject, Screen_Option);
		screen.GetComponent<Screen_Option>().Init();
		UpdateScreen(screen);
	}

	public void UpdateScreen(GameObject obj)
	{
		if (m_screen != null) {
			GameObject.Destroy(m_screen);
		}
		m_screen = obj;
	}
}
