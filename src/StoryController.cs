/*
 * Starts story playback by fetching the story text from StoryAssets and creating a Screen_Story
 * child under the single live controller. A missing story is not an error: the end callback runs
 * at once with true, so callers continue as if the story had finished. SharedInstance must be set
 * by Awake before a story that exists is played.
 */
using UnityEngine;
using System;

using ElbeRix.Unity;
using MIRORIA;
using MIRORIA.Net;

public class StoryController : MCView
{
	public GameObject Screen_Story;
	public static StoryController SharedInstance = null;
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	//-------------------------------
	//	初期化.
	//-------------------------------
	void Awake()
	{
		if (SharedInstance != null) {
			GameObject.Destroy(SharedInstance.gameObject);
		}
		SharedInstance = this;
	}

	//-------------------------------
	//	ストーリーが存在するか.
	//-------------------------------
	public static bool IsExistStory(string name)
	{
		// This checks only whether StoryAssets returns text, so it is false both for an unknown
		// name and when no StoryAssets instance exists.
		string text = StoryAssets.GetStory(name);
		if (text == null) {
			return false;
		}
		return true;
	}

	//-------------------------------
	//	ストーリー開始.
	//-------------------------------
	public static void Play(string name, System.Action<bool> didEnd, bool replay = false, int team_no = -1)
	{
		string text = StoryAssets.GetStory(name);
		if (text == null) {
			if (didEnd != null) {
				didEnd(true);
			}
			return;
		}

		// Uses the static instance, which must exist at this point, or this line throws.
		GameObject go = MCUIManager.CreateChild(SharedInstance.gameObject, SharedInstance.Screen_Story).gameObject;
		go.GetComponent<Screen_Story>().Init(text, didEnd, replay, team_no);
	}

	//-------------------------------
	//	ストーリー再開.
	//-------------------------------
	public static void Replay(string name, System.Action<bool> didEnd=null)
	{
		string text = StoryAssets.GetStory(name);
		if (text == null) {
			if (didEnd != null) {
				didEnd(true);
			}
			return;
		}

		GameObject go = MCUIManager.CreateChild(SharedInstance.gameObject, SharedInstance.Screen_Story).gameObject;
		// Same as Play, but always in replay mode with team number -1.
		go.GetComponent<Screen_Story>().Init(text, didEnd, true, -1);
	}

}
