/*
 * Hosts the level-up screens. It holds one main screen in m_screen and one overlay in m_screenSub.
 * Replacing the main screen destroys the old one and any overlay, and replacing the overlay
 * destroys the previous overlay. OnActiveScene sets the return scene and then opens either the
 * level-up screen for a given unit or the unit list. Unit detail and the level-up event hide the
 * main screen by moving it 4096 units to the side and bring it back in their close callbacks.
 * Awake publishes SharedInstance so child screens can call back into the scene.
 */
using UnityEngine;
using System.Collections;
using MIRORIA;

public class Scene_LevelUpUnit : IScene
{
	public GameObject Screen_LevelUpUnit;
	public GameObject Screen_LevelUp;
	public GameObject Screen_LevelUpResult;
	public GameObject Screen_Evolution;
	public GameObject Screen_UnitDetail;
	public GameObject View_LevelUpEvent;

	public static Scene_LevelUpUnit SharedInstance = null;

	string nextScene = null;

	protected GameObject m_screen = null;
	protected GameObject m_screenSub = null;

	void Awake ()
	{
		SharedInstance = this;
	}

	override public void OnActiveScene(Hashtable option, System.Action didFinished)
	{
		UnitList.UnitListSort.Init();
		UnitList.UnitListFilter.Init();

		// This is the return scene unless the option names another.
		nextScene = "Scene_MyPage";
		if (option == null)
		{
		}
		else if (option.ContainsKey(OptionKey_NextScene))
		{
			nextScene = option[OptionKey_NextScene].ToString();
		}

		// didFinished is called before any screen is built.
		if (didFinished != null) { didFinished(); }
		
		if (option != null && option.ContainsKey(IScene.OptionKey_UnitData))
		{
			// When unit data is passed, the level-up screen opens at once, and its close callback
			// falls back to the unit list.
			UpdateScreenLevelup ((OwnUnitData)option[IScene.OptionKey_UnitData]);
		}
		else
		{
			UpdateScreenLevelUpUnit();
		}

		UICamera.allowInput = true;
		BGMPlayer.Play(BGMPlayer.Name.Title);
    }

	public void UpdateScreenLevelUpUnit()
	{
		GameObject child = MCUIManager.CreateChild(gameObject, Screen_LevelUpUnit);
		Screen_LevelUpUnit component = child.GetComponent<Screen_LevelUpUnit>();
		component.Init();

		UpdateScreen(child);
	}
	
	public void UpdateScreenLevelup (OwnUnitData unitData)
	{
		GameObject child = MCUIManager.CreateChild(gameObject, Screen_LevelUp);
		Screen_Levelup component = child.GetComponent<Screen_Levelup>();
		component.Init(unitData, ()=>{
			UpdateScreenLevelUpUnit();
		});

		UpdateScreen(child);
	}

	public void UpdateScreenLevelUpResult (OwnUnitData unitData)
	{
		GameObject child = MCUIManager.CreateChild(gameObject, Screen_LevelUpResult);

		UpdateScreen(child);
	}

	public void UpdateScreenEvolution (OwnUnitData unitData)
	{
		GameObject child = MCUIManager.CreateChild(gameObject, Screen_Evolution);
		child.GetComponent<Screen_Evolution>().Init(unitData);

		UpdateScreen(child);
	}

	public void OpenUnitDetail(OwnUnitData data)
	{
		GameObject obj = MCUIManager.CreateChild( gameObject, Screen_UnitDetail );
		var screen = obj.GetComponent<Screen_UnitDetail>();

		// m_screen must already exist; it is moved aside rather than destroyed, so its state
		// survives until the detail view closes.
		m_screen.transform.localPosition = new Vector3(4096,0,0);
		screen.Init( data, ()=>{
			// Closing the detail view destroys the overlay before the main screen is moved back.
			UpdateScreenSub(null);
			m_screen.transform.localPosition = Vector3.zero;
			AnimationFade.SharedInstance.In();
		});

		screen.AddShortCutButton(()=>{
			// The shortcut replaces the main screen through UpdateScreen, which also destroys this
			// detail overlay.
			UpdateScreenLevelup(data);
		});

		UpdateScreenSub(obj);
	}

	public void OpenLevelUpEvent(OwnUnitData bUnitInfo, OwnUnitData aUnitInfo, System.Action didEnd=null)
	{
		GameObject event_obj = MCUIManager.CreateChild(gameObject, View_LevelUpEvent);

		m_screen.transform.localPosition = new Vector3(4096,0,0);
		// The dock stays hidden for the whole event and is shown again in the end callback before
		// didEnd runs.
		Screen_Dock.SharedInstance.gameObject.SetActive(false);

		View_LevelUpEvent event_script = event_obj.GetComponent<View_LevelUpEvent>();
		event_script.Init(bUnitInfo, aUnitInfo,  ()=>{
			m_screen.transform.localPosition = Vector3.zero;
			Screen_Dock.SharedInstance.gameObject.SetActive(true);

			if(didEnd != null) { didEnd(); }
		});
	}

	public void OpenLevelUpResult(OwnUnitData bUnitInfo, OwnUnitData aUnitInfo, System.Action didEnd=null)
	{
		GameObject event_obj = MCUIManager.CreateChild(gameObject, Screen_LevelUpResult);

		Screen_LevelUpResult event_script = event_obj.GetComponent<Screen_LevelUpResult>();
		event_script.Init(bUnitInfo, aUnitInfo,  ()=>{
			if(didEnd != null) { didEnd(); }
		});
	}

    public void GoToBack ()
    {
		if(nextScene == null)
		{
			GoToScene("Scene_MyPage");
		}
		else
		{
			GoToScene(nextScene);
		}
	}

	public void UpdateScreen(GameObject obj)
	{
		if (m_screen != null) { Destroy(m_screen); }
		
		m_screen = obj;
		
		// Setting a new main screen also clears any overlay, so an overlay never outlives the
		// screen it covered.
		UpdateScreenSub(null);
	}

	public void UpdateScreenSub(GameObject obj)
	{
		if (m_screenSub != null) { Destroy (m_screenSub); }

		m_screenSub = obj;
	}
}
