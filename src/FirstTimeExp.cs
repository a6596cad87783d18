/*
 * Shows a one-time explanation for each type. The static Open checks a saved flag, then plays
 * through the shared instance: it spawns a navigator character, shows each matching localized
 * message and waits for a tap before the next one, then destroys the character. The tap handler
 * only clears a flag that the message coroutine checks every frame. Open goes through
 * SharedInstance, so an instance must have run Awake first.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Screen_FirstTime exp.
/// </summary>
public class FirstTimeExp : MCView
{
	public GameObject NaviChara;
	public GameObject NaviCharaAnchor;

	public static FirstTimeExp SharedInstance;

	bool bTapScreen;
	
	GameObject NaviCharaObject;
	
	
	
	//----------------------------------------------------------------------
	
	public static void Open (MIRORIA.FirstTimeExpType type)
	{
		// A type that was already seen returns here, so each type plays only once. The flag is
		// saved to file as soon as playback starts, not when it ends.
		if (MIRORIAApp.LocalData.FirstTimeExpData.IsFlag (type))
			return;
		
		SharedInstance.Init (type);
		
		MIRORIAApp.LocalData.FirstTimeExpData.SetFlag (type, true);		
		MIRORIAApp.LocalData.WriteToFile ();
	}

	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	
	
	void Awake()
	{
		if( SharedInstance != null ) 
		{
			Destroy(SharedInstance);
		}
		
		SharedInstance = this;
	}

	//----------------------------------------------------------------------

	public void Init (MIRORIA.FirstTimeExpType type)
	{
		StartCoroutine (ExpPlay (type));
	}

	IEnumerator ExpPlay (MIRORIA.FirstTimeExpType type)
	{
		OpenNaviChara ();
		
		var msgs = Localization.SearchKeys ("FIRST_TIME_EXP_" + type);
		foreach (var i in msgs)
			yield return StartCoroutine (MessageNaviChara (Localization.Localize (i)));

		CloseNaviChara ();
	}
		
	public void OpenNaviChara()
	{
		GameObject go = MCUIManager.CreateChild(NaviCharaAnchor, NaviChara).gameObject;
		go.name = "NaviExp";
		
		NaviCharaObject = go;
		
		MCSimpleView view = go.AddComponent<MCSimpleView>();

		view.InitButton();
		view.InitSysFontLabel();
		
		view.Buttons["NaviExp"].target = this.gameObject;
		view.Buttons["NaviExp"].functionName = "DidTapScreen";
	}
	
	void CloseNaviChara()
	{
		Destroy(NaviCharaObject);
		return;
	}
	
	IEnumerator MessageNaviChara(string text)
	{
		MCSimpleView sim = NaviCharaObject.GetComponent<MCSimpleView>();
		sim.SysFontLabels["PGM_Serif"].Text = text;

		// DidTapScreen clears this flag. The button on the spawned character calls that method by
		// name.
		bTapScreen = true;
		while( bTapScreen ) 
		{
			yield return null;
		}
	}
	
	void DidTapScreen()
	{
		bTapScreen = false;
	}
	
}
