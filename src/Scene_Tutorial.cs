/*
 * Tutorial scene that stores itself in a static shared instance on Awake and, when activated,
 * starts the tutorial.
 */
using UnityEngine;
using System.Collections;

public class Scene_Tutorial : IScene {
	public static Scene_Tutorial	SharedInstance	= null;

	void Awake()
	{
		SharedInstance = this;
	}

	/// <summary>
	/// チュートリアルシーンを要求する.
	/// </summary>
	/// <param name="didEnd">Did end.</param>
	public static void SceneRequest(System.Action<bool> didEnd)
	{
	}
	
	public override void OnActiveScene(Hashtable option, System.Action didFinished)
	{
		// The completion callback runs first, and only then is UI input enabled and the tutorial
		// started.
		if( didFinished != null ) didFinished();

			UICamera.allowInput = true;
		TutorialController.StartTutorial();
	}

}
