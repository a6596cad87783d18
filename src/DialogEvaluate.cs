/*
 * Shows a result screen with four letter ranks (total, battle, discovery, skill) and one reward
 * item for each rank. Init must be called after the dialog is created. It sets each rank sprite
 * from the static rank table, looks up a reward row by map id and rank, and spawns a reward list
 * item under each anchor. It then toggles the high-rank effect and only then caches the child
 * Animation that Update uses. Update lets a mouse press jump running animation states to their
 * end, and OnClickReturn runs the OnReturn callback before destroying the dialog.
 */
using System;
using System.Collections.Generic;
using MIRORIA;
using MIRORIA.Net;
using UnityEngine;

public class DialogEvaluate : MonoBehaviour
{
	public GameObject	listItemEvaluateRewardPrefab;
	
	public GameObject	goHighRankEffect;
	
	public GameObject	goRewardAnchor_Battle;
	public GameObject	goRewardAnchor_Discovery;
	public GameObject	goRewardAnchor_Skill;
	public GameObject	goRewardAnchor_Total;
		
	public UISprite spriteTotalRank;
	public UISprite spriteBattleRank;
	public UISprite spriteDiscaoveryRank;
	public UISprite spriteSkillRank;

	public Action	OnReturn;

	/// <summary>
	/// Ranks 0 through 5 map to sprite names; any other rank makes SetRankSprite hide the sprite.
	/// </summary>
	static readonly Dictionary<int, string> rankSpriteNames
			= new Dictionary<int, string>()
	{
		{5, "Evaluate_RankS"},
		{4, "Evaluate_RankA"},
		{3, "Evaluate_RankB"},
		{2, "Evaluate_RankC"},
		{1, "Evaluate_RankD"},
		{0, "Evaluate_RankE"},
	};
	
	private Animation	anim;
	/// <summary>
	/// Set once a click has jumped an animation forward, so later clicks in this dialog do nothing.
	/// </summary>
	bool	bSkipAlready;

	void Update()
	{
		// anim stays null until Init runs, so clicks before Init are ignored.
		if( this.bSkipAlready == false && anim != null && Input.GetMouseButtonDown(0) == true)
		{
			foreach( AnimationState v in anim)
			{
				// Only states in mid-play are moved. If no state qualifies, bSkipAlready stays
				// false and a later click can still skip.
				if( v.time > 0 && v.time < v.length)
				{
					v.time = v.length;
					this.bSkipAlready = true;
				}
			}
		}
	}

	public void Init(RocPioneerEvaluationInfo evalInfo, int mapId)
	{
		SetRankSprite(this.spriteTotalRank, evalInfo.RankAll);
		SetRankSprite(this.spriteBattleRank, evalInfo.RankBattle);
		SetRankSprite(this.spriteDiscaoveryRank, evalInfo.RankSearch);
		SetRankSprite(this.spriteSkillRank, evalInfo.RankSkill);
		
		var rewards = MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_evaluation_reward>();
		// Each category looks up the row keyed by the map and that category's own rank, but reads
		// only that category's columns. For example, RankBattle 3 on map 10 reads the battle
		// columns of the (10, 3) row.
		Tm_pioneer_evaluation_reward_list reward = rewards.Get(mapId, evalInfo.RankAll);
		if (reward == null)
			SetRewardItem(this.goRewardAnchor_Total, 0, 0);
		else
			SetRewardItem(this.goRewardAnchor_Total, reward.gain_item_template_id_total, reward.gain_item_count_total);
		
		reward = rewards.Get(mapId, evalInfo.RankBattle);
		if (reward == null)
			SetRewardItem(this.goRewardAnchor_Battle, 0, 0);
		else
			SetRewardItem(this.goRewardAnchor_Battle, reward.gain_item_template_id_battle, reward.gain_item_count_battle);
		
		reward = rewards.Get(mapId, evalInfo.RankSearch);
		if (reward == null)
			SetRewardItem(this.goRewardAnchor_Discovery, 0, 0);
		else
			SetRewardItem(this.goRewardAnchor_Discovery, reward.gain_item_template_id_search, reward.gain_item_count_search);
		
		reward = rewards.Get(mapId, evalInfo.RankSkill);
		if (reward == null)
			SetRewardItem(this.goRewardAnchor_Skill, 0, 0);
		else
			SetRewardItem(this.goRewardAnchor_Skill, reward.gain_item_template_id_skill, reward.gain_item_count_skill);
		
		// Ranks 4 and 5 (RankA and RankS in the sprite table) turn the effect on; lower ranks turn
		// it off.
		this.goHighRankEffect.SetActive(evalInfo.RankAll >= 4);
		// Cached last, so Update's skip only works once the dialog has been filled in.
		this.anim = this.gameObject.GetComponentInChildren<Animation>();
	}
	
	void SetRankSprite(UISprite sprite, int rank)
	{
		if (rankSpriteNames.ContainsKey(rank))
		{
			sprite.spriteName = rankSpriteNames[rank];
		}
		else
		{
			// The sprite is disabled rather than given a default name, and nothing here enables it
			// again.
			sprite.enabled = false;
		}
	}

	void SetRewardItem(GameObject parent, int item_id, int count)
	{
		ListItemEvaluateReward reward = MCUIManager.CreateChildWithComponent<ListItemEvaluateReward>(parent, this.listItemEvaluateRewardPrefab);
		reward.Init(item_id, count);
	}
	
	void OnClickReturn()
	{
		if(null != OnReturn)
		{
			OnReturn();
		}
		// The callback runs first, while this object still exists.
		UnityEngine.GameObject.Destroy(this.gameObject);
	}
}
