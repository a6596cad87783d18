using UnityEngine;

/// <summary>
/// Opens the tank screen from its prefab.
/// </summary>
public class Scene_Tank : IScene
{
	public GameObject Screen_Tank;

	public override void OnActiveScene(System.Collections.Hashtable option, System.Action didFinished)
	{
		if(didFinished!=null)
			didFinished();

		MCUIManager.CreateChildWithComponent<Screen_Tank>(gameObject, Screen_Tank).Init();
		UICamera.allowInput = true;
	}
}
