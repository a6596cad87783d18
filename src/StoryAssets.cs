/*
 * Holds the story text assets and keyed lookup tables set in the inspector, and serves them
 * through static lookups on a single live StoryAssets. Each lookup returns null when no instance
 * exists, so callers get null both for a missing instance and for an unknown key. The small
 * serializable classes are the entry types of those tables.
 */
using UnityEngine;

[System.Serializable]
public class StoryIDDefine
{
	[SerializeField]
	public string	key;
	[SerializeField]
	public string	id;
}


[System.Serializable]
public class StoryPosition
{
	[SerializeField]
	public string	key;
	[SerializeField]
	public Vector3	pos;
	[SerializeField]
	public TURN		turn;

	/// <summary>
	/// Each class declares its own TURN enum, so StoryPosition.TURN and StorySuffixDB.TURN are
	/// distinct types even though their members match.
	/// </summary>
	public enum TURN
	{
		TURN_RIGHT,
		TURN_LEFT,
	};
}


[System.Serializable]
public class StorySuffixDB
{
	public string	key;
	/// <summary>
	/// Unlike in StoryPosition, the position here is held as a string.
	/// </summary>
	public string	pos;
	[SerializeField]
	public TURN		turn;

	public enum TURN
	{
		TURN_RIGHT,
		TURN_LEFT,
	};
}


[System.Serializable]
public class StorySuffix
{
	[SerializeField]
	public string		key;
	[SerializeField]
	public string[]	suffix;
}


//-------------------------------
//	ストーリーアセットクラス.
//-------------------------------
public class StoryAssets : MonoBehaviour
{
	//-------------------------------------------------------------------
	[Button("SetExistStory","テキストセット")]
	public int			hoge;
	// ストーリー一覧.
	public TextAsset[]	StoryList;
	// ストーリーID関係
	public StorySuffix[]	StorySuffixList;
	public StoryIDDefine[]	StoryIDDefineList;
	// 位置定義
	public StoryPosition[]	StoryPositionList;
	
	// シングルトン.
	public static StoryAssets SharedInstance = null;

	//-------------------------------
	//	初期化.
	//-------------------------------
	void Awake()
	{
		// The newest instance wins: the older one's whole GameObject is destroyed before the
		// static is replaced.
		if (SharedInstance != null) {
			GameObject.Destroy(SharedInstance.gameObject);
		}
		SharedInstance = this;
	}

	//-------------------------------
	//	ストーリーテキスト取得.
	//-------------------------------
	public static string GetStory(string name)
	{
		StoryAssets assets = StoryAssets.SharedInstance;
		if (assets == null) {
			return null;
		}
		
		// Linear search by asset name; null entries are skipped and the first match wins.
		foreach (TextAsset ta in assets.StoryList) {
			if (ta == null) {
				continue;
			}
			if (ta.name != name) {
				continue;
			}
			return ta.text;
		}
		return null;
	}
	
	//-------------------------------
	//	ストーリーID取得.
	//-------------------------------
	public static StoryIDDefine GetIDDefine(string key)
	{
		StoryAssets assets = StoryAssets.SharedInstance;
		if (assets == null) {
			return null;
		}
		
		// Array.Find returns the first entry with a matching key, or null when none matches.
		return System.Array.Find(assets.StoryIDDefineList, i => i.key == key);
	}

	//-------------------------------
	//	ストーリー基準点位置取得.
	//-------------------------------
	public static StoryPosition GetPosition(string key)
	{
		StoryAssets assets = StoryAssets.SharedInstance;
		if (assets == null) {
			return null;
		}
		
		return System.Array.Find(assets.StoryPositionList, i => i.key == key);
	}
	
	//-------------------------------
	//	ストーリーID一覧取得.
	//-------------------------------
	public static StorySuffix[] GetSuffixList()
	{
		StoryAssets assets = StoryAssets.SharedInstance;
		if (assets == null) {
			return null;
		}
		
		// The stored array itself is returned, so changes a caller makes to it affect later
		// lookups.
		return assets.StorySuffixList;
	}
	
	//-------------------------------
	void SetExistStory()
	{
	}
	
}
