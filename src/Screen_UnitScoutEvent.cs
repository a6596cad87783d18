/*
 * Plays a scout event animation. A ScoutEventList tier is chosen from the success or failure
 * arrays by totalRate, then one event in it by weighted random. Its prefab is spawned, and named
 * sprites are filled from the gacha result and the team leader. The first Skip tap jumps a playing
 * animation to its end. A later tap raises OnSkip once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MIRORIA.Net;
using MIRORIA;

/// <summary>
/// One tier: successRate is its upper threshold, and events are its weighted candidates.
/// </summary>
[System.Serializable]
public class ScoutEventList
{
	[SerializeField]
	public int	successRate;
	
	[SerializeField]
	public ScoutEventData[]	events;
}

/// <summary>
/// rate is a relative weight within its tier; an entry without a prefab is ignored.
/// </summary>
[System.Serializable]
public class ScoutEventData
{
	[SerializeField]
	public int		rate;
	
	[SerializeField]
	public GameObject	prefab;
}

public class Screen_UnitScoutEvent : MonoBehaviour {
	public System.Action	OnSkip;
	
	[HideInInspector]
	public ScoutEventList[]	successEvents;
	
	[HideInInspector]
	public ScoutEventList[]	failedEvents;
	
	public UISysFontLabel labelButton2;
	
	Animation currentAnimation;
	ScoutEventData currentEvent;
	
	RocPioneerGachaCatch ro;
	TeamInfo teamInfo;
	
	/// <summary>
	/// Set once Skip has finished. After that, late atlas callbacks do nothing and further taps are
	/// ignored.
	/// </summary>
	bool bFinish;
	
	public void Init(TeamInfo _teamInfo, RocPioneerGachaCatch _ro, bool bSuccess, int totalRate)
	{
		teamInfo = _teamInfo;
		currentAnimation = null;
		bFinish = false;
		ro = _ro;
		
		MakeEvent(bSuccess, totalRate);
	}
	
	void MakeEvent(bool bSuccess, int totalRate)
	{
		currentEvent = GetEventData(bSuccess, totalRate);
		if(currentEvent == null)
			return;
		
		GameObject eventObj = MCUIManager.CreateChild(gameObject, currentEvent.prefab);
		
		// Sprites are filled only when the result has at least one gacha info, and only the first
		// one is used.
		if(ro != null && ro.PioneerGachaInfo.Length > 0)
		{
			RocPioneerGachaInfo gachaInfo = ro.PioneerGachaInfo[0];
			
			List<UISprite> itemIcons	= new List<UISprite>();
			List<UISprite> unit			= new List<UISprite>();
			List<UISprite> unit_t		= new List<UISprite>();
			UISprite getBg				= null;
			
			foreach(UISprite sprite in eventObj.GetComponentsInChildren<UISprite>(true))
			{
				// "Unit_t" is tested before "Unit" because every name containing "Unit_t" also
				// contains "Unit".
				if(sprite.name.Contains("Unit_t"))
				{
					unit_t.Add(sprite);
				}
				else if(sprite.name.Contains("Unit"))
				{
					unit.Add(sprite);
				}
				else if(sprite.name.Contains("ItemIcon"))
				{
					itemIcons.Add(sprite);
				}
				else if(sprite.name == "GetBg")
				{
					getBg = sprite;
				}
			}
			
			if(itemIcons.Count > 0)
			{
				foreach(UISprite item in itemIcons)
					item.enabled = false;
				
				if(ro.ItemList.Length > 0)
				{
					// The template id becomes 8 lowercase hex digits, which serve as both the
					// atlas name and the sprite name.
					string atlasName = ro.ItemList[0].ItemTemplateId.ToString("x8");
					LoadAtlas(MIRORIAApp.IconAssetManager, atlasName, atlasName, itemIcons);
				}
				
			}
			
			if(unit.Count > 0)
			{
				string leaderAtlasName = teamInfo.Info.LeaderUnitLooksId.ToString("x8");
				// A null sprite name keeps each sprite's existing name; only the atlas is swapped.
				LoadAtlas(MIRORIAApp.UnitAssetManager, leaderAtlasName, null, unit);
			}
			
			if(unit_t.Count > 0)
			{
				string atlasName = gachaInfo.UnitLooksId.ToString("x8");
				LoadAtlas(MIRORIAApp.UnitAssetManager, atlasName, null, unit_t);
			}
			
			if(getBg != null)
			{
				// Rarity 0 gives "R01" and rarity 4 gives "R05".
				getBg.spriteName = "R" + ((gachaInfo.Rarity+1).ToString("D2"));
			}
		}
		
		currentAnimation = eventObj.GetComponent<Animation>();
		StartCoroutine(WaitAnimation());
	}
	
	void LoadAtlas(AssetBundleManager mng, string fileName, string spriteName, List<UISprite> sprites)
	{
		mng.Load(fileName, (bundle, isError) =>
		{
			if(bFinish)
				return;
			
			if(isError || bundle == null)
				return;
			
			UIAtlas atlas = (bundle as GameObject).GetComponent<UIAtlas>();
			if(atlas == null)
				return;
			
			foreach(UISprite sprite in sprites)
			{
				sprite.enabled = true;
				sprite.atlas = atlas;
				if(!string.IsNullOrEmpty(spriteName))
					sprite.spriteName = spriteName;
			}
		});
	}
	
	ScoutEventData GetEventData(bool bSuccess, int totalRate)
	{
		// The chosen inspector array is sorted in place, by ascending successRate.
		ScoutEventList[] list = bSuccess ? successEvents : failedEvents;
		if(list.Length <= 0)
			return null;
		
		System.Array.Sort(list,	(ScoutEventList a, ScoutEventList b) => {
			return a.successRate - b.successRate;
		});
		
		for(int i = 0; i < list.Length; ++i)
		{
			// Takes the first tier whose threshold exceeds totalRate. With thresholds 30 and 70,
			// totalRate 50 picks the 70 tier, and 90 falls through to the last tier.
			if(totalRate < list[i].successRate)
			{
				return GetRandomEventData(list[i]);
			}
		}
		return GetRandomEventData(list[list.Length - 1]);
	}
	
	ScoutEventData GetRandomEventData(ScoutEventList list)
	{
		List<ScoutEventData> items = new List<ScoutEventData>();
		int totalRate = 0;
		
		foreach(ScoutEventData data in list.events)
		{
			if(data.prefab == null)
				continue;
			
			totalRate += data.rate;
			items.Add(data);
		}
		
		if(items.Count <= 0)
			return null;
		
		// Integer Range excludes its maximum. With weights 10 and 30 the total is 40; a roll of 25
		// drops to 15 after the first entry and to -15 after the second, so the second is picked.
		totalRate = UnityEngine.Random.Range(0, totalRate);
		
		foreach(ScoutEventData data in items)
		{
			totalRate -= data.rate;
			if(totalRate < 0)
			{
				return data;
			}
		}
		
		// Reached when every weight is zero: the roll is 0 and never goes negative, so the last
		// entry is returned.
		return items[items.Count-1];
	}
	
	IEnumerator WaitAnimation()
	{
		if(currentAnimation == null)
			yield break;
		
		while(currentAnimation.isPlaying)
			yield return null;
		// Changes the button label once the animation stops.
		labelButton2.Text = Localization.Localize("PIONEER_SCOUT_013");
	}
	
	//-------------------------------------
	
	void OnClickSkip()
	{
		if(currentAnimation != null && currentAnimation.isPlaying)
		{
			foreach(AnimationState state in currentAnimation)
			{
				// Moves every state to its end. The animation stops, and a later tap reaches the
				// branch that raises OnSkip.
				state.time = state.length;
			}
		}
		else
		{
			if(bFinish)
				return;
			bFinish = true;
			
			if(OnSkip != null)
				OnSkip();
		}
	}
}
