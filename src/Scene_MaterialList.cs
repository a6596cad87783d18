/*
 * IScene subclass that only exposes a screen prefab field and has no behaviour.
 */
using UnityEngine;
using MIRORIA;

public class Scene_MaterialList : IScene
{
	public GameObject Screen_MaterialList;
}
