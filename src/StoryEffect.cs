/*
 * Pairs a string key with a GameObject, and both can be set in the Unity inspector.
 */
using UnityEngine;
using MIRORIA;

[System.Serializable]
public class StoryEffect
{
	[SerializeField]
	public string key;
	[SerializeField]
	public GameObject obj;
}
