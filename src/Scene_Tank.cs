using UnityEngine;

/// <summary>
/// Holds only the prefab reference for the tank screen.
/// </summary>
public class Scene_Tank : IScene
{
	public GameObject Screen_Tank;
}
