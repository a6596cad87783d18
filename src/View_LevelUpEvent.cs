/*
 * Plays a level-up presentation that goes from the unit's state before (bUnitInfo) to its state
 * after (aUnitInfo). Init shows the old level and experience bar and starts ScenePlay. ScenePlay
 * runs SceneLevelUp until bEnd is set, either by SceneLevelUp after at least 11 seconds or by the
 * skip button. It then shows the final values, plays an evolution cut-in when the unit ID changed,
 * calls the optional callback and destroys itself.
 */
using UnityEngine;
using System.Collections;
using MIRORIA;
using Net = MIRORIA.Net;

public class View_LevelUpEvent : MCView
{
	public GameObject LevelUpCutIn;
	public GameObject LevelUpEffect;
	public GameObject LevelUpEffectAnchor;
	public GameObject ScreenRoot;

	private int m_looksID;

	private System.Action m_didTap;

	private OwnUnitData m_bUnitInfo;
	private OwnUnitData m_aUnitInfo;
	
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}

	public void Init (OwnUnitData bUnitInfo, OwnUnitData aUnitInfo, System.Action didTap = null)
	{
		m_didTap = didTap;

		m_bUnitInfo = bUnitInfo;
		m_aUnitInfo = aUnitInfo;

		InitInternalSprite();
		InitInternalButton();
		InitInternalSysFontLabel();

		SysFontLabels["PGM_Level"].Text = m_bUnitInfo.Level.ToString();
		Sprites["Foreground"].fillAmount = UnitList.GetExpRate(m_bUnitInfo.Level, m_bUnitInfo.Exp);

		Buttons["SkipButton"].target = gameObject;
		Buttons["SkipButton"].functionName = "DidTapSkip";

		StartCoroutine(ScenePlay());

		TutorialController.UpdatePoint(TutorialController.Point.LevelUpEvent, gameObject);
	}

	public int GetLooksID (int statusID, int level, int levelMax)
	{
		// Returns 0 when no looks entry matches the status ID and level.
		var info = MIRORIAApp.ItemTemplateManager.Get<Net.Tm_unit_looks_info>().GetDataAllFromStatusIDWithLevel(statusID, level, levelMax);
		if (null == info) {
			return 0;
		}
		return info.unit_looks_id;
	}

	IEnumerator ScenePlay ()
	{
		// The coroutine is started by name so that StopCoroutine with the same name can stop it
		// when the player skips.
		StartCoroutine ("SceneLevelUp");

		while (bEnd == false) {
			yield return null;
		}
		StopCoroutine ("SceneLevelUp");

		// After a skip the display jumps straight to the final level and experience.
		SysFontLabels["PGM_Level"].Text = m_aUnitInfo.Level.ToString();
		Sprites["Foreground"].fillAmount = m_aUnitInfo.GetExpRate();

		// A changed ID means the unit evolved. The evolution cut-in and the main images both use
		// the new ID, followed by a 3-second wait.
		if (m_bUnitInfo.ID != m_aUnitInfo.ID) {
			StartCoroutine(PlayEvolution(m_aUnitInfo.ID));
			UpdateMainScreen(ScreenRoot, m_aUnitInfo.ID);
			yield return new WaitForSeconds(3);
		}

		if (null != m_didTap) {
			m_didTap();
		}
		
		Destroy (gameObject);
	}

	bool bEnd = false;
	IEnumerator SceneLevelUp () {

		float startTime = Time.time;

		var startLevel = m_bUnitInfo.Level;
		var endLevel = m_aUnitInfo.Level;

		var statusInfo = MIRORIAApp.ItemTemplateManager.Get<Net.Tm_unit_status_info>().GetDataFromStatusID (m_bUnitInfo.StatusID);
		m_looksID = m_bUnitInfo.ID;
		UpdateMainScreen(gameObject, m_looksID);
		yield return null;
				
		// Each level between the old and new level fills the bar to full, plays the effect and
		// resets the bar. The last level fills only to the final rate. For example, going from 3
		// to 5 fills fully at 3 and 4, then partly at 5.
		for (int i = startLevel; i <= endLevel; ++i) {
			SysFontLabels["PGM_Level"].Text = i.ToString();
			float expRate = 1.0f;
			if (i == endLevel) {
				expRate = UnitList.GetExpRate(m_aUnitInfo.Level, m_aUnitInfo.Exp);
			}
			float delay = Time.time;
			while (Sprites["Foreground"].fillAmount < expRate) {
				// Fills at 2 per second, so a full bar takes about half a second.
				Sprites["Foreground"].fillAmount += 2.0f * (Time.time - delay);
				if (Sprites["Foreground"].fillAmount > expRate) Sprites["Foreground"].fillAmount = expRate;
				delay = Time.time;
				yield return null;
			}
			Sprites["Foreground"].fillAmount = expRate;

			if (i == endLevel) {
				break;
			}

			var level = i + 1;
			SysFontLabels["PGM_Level"].Text = level.ToString();

			StartCoroutine(PlayLevelUpEffect());
			// Reaching a skill-unlock level adds the skill cut-in and a 3-second pause. Because of
			// the else-if, only one cut-in plays per level.
			if (statusInfo.skill_open_level_0 == level) {
				StartCoroutine(PlayAddSkill(m_looksID));

				yield return new WaitForSeconds(3);
			}
			else if (statusInfo.skill_open_level_1 == level) {
				StartCoroutine(PlayAddSkill(m_looksID));		
				yield return new WaitForSeconds(3);
			}
				
			yield return new WaitForSeconds(0.5f);
			// Stops at the unit's maximum level and leaves the bar full instead of resetting it.
			if (level >= m_aUnitInfo.LevelMax) {
				break;
			}

			Sprites["Foreground"].fillAmount = 0;
		}

		while (true) {
			// Keeps the scene on screen until at least 11 seconds have passed since it started,
			// unless the player skips.
			if (startTime <= Time.time - 11.0f) {
				break;
			}
			yield return null;
		}
		
		bEnd = true;
	}

	void UpdateMainScreen (GameObject obj, int unitID)
	{
		foreach(var t in obj.GetComponentsInChildren<Transform>(true)) {
			// Only objects whose names contain "Unit" get their image replaced.
			if(t.gameObject.name.IndexOf("Unit") < 0) continue;
			UpdateMainScreenFromUnit(t.gameObject, unitID);
		}
	}

	void UpdateMainScreenFromUnit (GameObject target, int unitID)
	{
		// The asset ID is the unit ID written as eight lowercase hex digits, so 255 becomes
		// "000000ff".
		var aid = unitID.ToString("x8");
		MIRORIAApp.UnitAssetManager.Load(aid, (Object bundle, bool isError) =>
		{
			if(isError || bundle == null) {
				return;
			}
			// The load completes later, so the target may already be destroyed by then.
			if(target == null) return;
			var atlas = ((GameObject)bundle).GetComponent<UIAtlas>();
			target.GetComponent<UISprite>().atlas = atlas;
		});
	}

	public IEnumerator PlayLevelUpEffect ()
	{
		var obj = MCUIManager.CreateChild(LevelUpEffectAnchor, LevelUpEffect);
		// Waits for the effect's animation to stop and then removes the effect.
		while (obj.animation.isPlaying) {
			yield return null;
		}
		Destroy(obj);
	}

	public IEnumerator PlayAddExp (float exp)
	{
		float delay = Time.time;
		while (Sprites["Foreground"].fillAmount < exp) {
			Sprites["Foreground"].fillAmount += 2.0f * (Time.time - delay);
			delay = Time.time;
			yield return null;
		}
		Sprites["Foreground"].fillAmount = exp;
	}

	public IEnumerator PlayAddSkill (int looksID)
	{
		var obj = MCUIManager.CreateChild(gameObject, LevelUpCutIn);
		var sim = obj.AddComponent<MCSimpleView>();
		sim.InitSprite();
		sim.InitSysFontLabel();
		sim.SysFontLabels["PGM_SkillName"].Text = Localization.Localize ("UNIT_LIST_LEVEL_UP_SKILL");
		CutinAvtUpdate (sim, looksID);

		bool bPlay = true;
		// The animation event on the cut-in ends the wait, and the cut-in is then destroyed.
		obj.GetComponent<AnimationEventListener>().Delegate += () =>
		{
			bPlay = false;
		};

		while (bPlay) {
			yield return null;
		}
		Destroy(obj);
	}



	public IEnumerator PlayEvolution (int looksID)
	{
		var obj = MCUIManager.CreateChild(gameObject, LevelUpCutIn);
		var sim = obj.AddComponent<MCSimpleView>();
		sim.InitSprite ();
		CutinAvtUpdate (sim, looksID);

		bool bPlay = true;
		obj.GetComponent<AnimationEventListener>().Delegate += () =>
		{
			bPlay = false;
		};

		while (bPlay) {
			yield return null;
		}
		Destroy(obj);
	}

	public void CutinAvtUpdate (MCSimpleView sim, int looksID)
	{
		var aid = looksID.ToString("x8");
		MIRORIAApp.UnitAssetManager.Load(aid, (Object bundle, bool isError) =>
		{
			if(isError || bundle == null) {
				return;
			}
			if(this == null) return;
			var atlas = ((GameObject)bundle).GetComponent<UIAtlas>();
			sim.Sprites["CutinAvt"].atlas = atlas;
		});
	}

	public void DidTapSkip ()
	{
		// ScenePlay checks this flag every frame and then finishes the scene.
		bEnd = true;
	}
}
