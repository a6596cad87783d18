/*
 * Manages one grass patch and the character hidden in it, showing the character in stages chosen
 * by comparing server time with the unit's timestamps. Init binds the patch to an entry in
 * ForestData.UnitInfos and spawns the character. Update then polls State each frame, and
 * ChangeState reparents the character to the matching anchor, loads its atlas and walks it in,
 * making it catchable once the final stage has appeared. Catch runs a coroutine that flies the
 * character to the map's end point and reports through a callback, and polling pauses until that
 * exit ends.
 */
using UnityEngine;
using System.Collections;
using MIRORIA;
using MIRORIA.Net;
using System;

public class ForestGrass : MonoBehaviour
{
	/// <summary>
	/// Phases double as indexes into anchors: the character sits under anchors[phase] and walks in
	/// from anchors[phase - 1], so anchors needs at least four entries. Max only seeds oldState, so
	/// the first ChangeState never matches it.
	/// </summary>
	public enum MoguState
	{
		None,
		Phase_1,
		Phase_2,
		Phase_Final,
		Max,
	}

	public MoguState TutorialState;
	public bool IsTutorialTouch;

	/// <summary>
	/// Outside the tutorial, server time is checked against the three timestamps latest first, so
	/// the furthest stage reached wins. For example, a time past ChangeTime but before GetTime
	/// yields Phase_2. Missing info, or a time before AddTime, gives None.
	/// </summary>
	public MoguState State
	{
		get
		{
			if (TutorialController.IsPlayingTutorial)
			{
				return TutorialState;
			}


			if (ForestUnitInfo != null && ForestUnitInfo.Ro != null)
			{
				ulong t = ElbeRix.Unity.MCSystem.GetUnixServerTime();
				if (t >= (ulong)ForestUnitInfo.Ro.GetTime) return MoguState.Phase_Final;
				if (t >= (ulong)ForestUnitInfo.Ro.ChangeTime) return MoguState.Phase_2;
				if (t >= (ulong)ForestUnitInfo.Ro.AddTime) return MoguState.Phase_1;
			}
			return MoguState.None;
		}
	}
	public GameObject characterPrefab;

	public UISprite spriteGrass;
	public Transform[] anchors;
	private MoguState oldState = MoguState.Max;
	private bool bCatch = false;
	private bool bPlayWalkAnimation = false;
	private bool bVibration = false;
	private bool bOldContainsFlag = false;
	/// <summary>
	/// Without a collider the bounds collapse to a zero-size box at the origin.
	/// </summary>
	public Bounds Bound
	{
		get
		{
			if (collider == null)
			{
				return new Bounds(Vector3.zero, Vector3.zero);
			}
			return collider.bounds;
		}
	}
	/// <summary>
	/// True only when the final phase has finished appearing (bGetable), no catch is running, and
	/// the unit info carries a non-zero UnitStatusId.
	/// </summary>
	public bool IsCathcable
	{
		get
		{
			if (State != MoguState.Phase_Final) return false;
			if (IsCatching) return false;
			if (ForestUnitInfo == null) return false;
			if (ForestUnitInfo.Ro == null) return false;
			if (ForestUnitInfo.Ro.UnitStatusId == 0) return false;
			if (!bGetable) return false;
			return true;
		}
	}
	public bool IsCatching
	{
		get
		{
			return bCatch;
		}
	}
	public bool IsExiting
	{
		get;
		private set;
	}
	public int ForestUnitIndex
	{
		get;
		private set;
	}
	public ForestUnitInfo ForestUnitInfo
	{
		get;
		private set;
	}
	private GameObject goChara = null;
	private bool bGetable = false;

	private UISprite spriteChara = null;
	private ForestMap map = null;
	/// <summary>
	/// Id whose atlas was last requested, letting LoadUnit skip repeat requests.
	/// </summary>
	private int currentLoadUnitLooksId;
	/// <summary>
	/// Row y times 5, so each row gets its own depth band for the grass and character sprites.
	/// </summary>
	private int baseDepth = 0;
	private ForestSeList seList;
	/// <summary>
	/// Built on the first exit and reused, so its curves keep the positions captured then.
	/// </summary>
	private Animation exitAnimation;

	/// <summary>
	/// The character starts inactive on layer 0, and the first sprite found, inactive ones
	/// included, becomes spriteChara. The initial state is applied immediately, without the
	/// walk-in.
	/// </summary>
	public void Init(int index, ForestMap _map, int y, ForestSeList _seList)
	{
		ForestUnitIndex = index;
		ForestUnitInfo = ForestData.UnitInfos[ForestUnitIndex];
		ForestUnitIndex = index;
		map = _map;
		seList = _seList;

		goChara = MCUIManager.CreateChild(gameObject, characterPrefab);
		goChara.SetActive(false);
		NGUITools.SetLayer(goChara, 0);

		foreach (UISprite sp in goChara.GetComponentsInChildren<UISprite>(true))
		{
			spriteChara = sp;
			break;
		}

		bCatch = false;
		baseDepth = y * 5;
		ChangeState(State, true);
	}
	/// <summary>
	/// ChangeState still does nothing if the phase is unchanged, and the call is skipped entirely
	/// during an exit.
	/// </summary>
	public void UpdateInfo()
	{
		ForestUnitInfo = ForestData.UnitInfos[ForestUnitIndex];
		bCatch = false;
		if (IsExiting) return;
		ChangeState(State, true);
	}
	/// <summary>
	/// A second call while a catch runs is ignored. Coroutines are started and stopped by name,
	/// since Unity's name-based StopCoroutine only halts coroutines started with a string.
	/// </summary>
	public void Catch(System.Action<ForestGrass> didFinished)
	{
		if (bCatch)
		{
			return;
		}
		bCatch = true;

		StopCoroutine("GetWaitAnimation");
		StopCoroutine("ExitChara");
		StartCoroutine("ExitChara", didFinished);

		TutorialState = MoguState.None;
		IsTutorialTouch = false;
	}
	/// <summary>
	/// Edge-triggered: the sound and shake happen only when the flag goes from false to true, and
	/// repeated calls with the same value do nothing.
	/// </summary>
	public void PlayGetDisableSe(bool bContain)
	{
		if (bOldContainsFlag == bContain) return;
		bOldContainsFlag = bContain;

		if (!bContain)
		{ // 出た
			return;
		}
		NGUITools.PlaySound(seList.getDisable);
		VibrationGrass();
	}
	/// <summary>
	/// Frozen during an exit so state polling cannot pull the character back to an anchor
	/// mid-flight.
	/// </summary>
	void Update()
	{
		if (IsExiting) return;
		ChangeState(State);
	}

	void ChangeState(MoguState state, bool bImmediate = false)
	{
		if (oldState == state)
		{
			return;
		}
		// Cleared on every change and set again only when the final phase finishes appearing.
		bGetable = false;
		if (state == MoguState.Phase_1 || state == MoguState.Phase_2 || state == MoguState.Phase_Final)
		{ // 表示できる状態
			goChara.SetActive(true);
			goChara.transform.parent = anchors[(int)state];
			// Parented to the new anchor but placed at the previous one, so its local position is
			// the offset to walk. For Phase_2 it starts at anchors[1] under anchors[2].
			goChara.transform.position = anchors[(int)state - 1].position;
			goChara.transform.localScale = new Vector3(1, 1, 0);
			StopCoroutine("PlayWalkAnimation");
			// Immediate mode snaps to the anchor and enables catching at once. Otherwise the walk
			// runs after the atlas load returns, and catching is enabled when the walk ends.
			if (bImmediate)
			{
				goChara.transform.localPosition = Vector3.zero;
				LoadUnit(ForestUnitInfo.UnitLooksId, null);
				if (state == MoguState.Phase_Final)
				{
					spriteChara.color = Color.white;
					spriteGrass.color = new Color(1, 1, 1, 0.5f);
					StopCoroutine("GetWaitAnimation");
					StartCoroutine("GetWaitAnimation");
					bGetable = true;
				}
			}
			else
			{
				LoadUnit(ForestUnitInfo.UnitLooksId, delegate
				{
					goChara.transform.position = anchors[(int)state - 1].position;
					System.Action afterAnimation = null;
					if (state == MoguState.Phase_Final)
					{
						TweenColor.Begin(spriteChara.gameObject, 1, Color.white);
						TweenColor.Begin(spriteGrass.gameObject, 1, new Color(1, 1, 1, 0.5f));
						afterAnimation = delegate
						{
							StopCoroutine("GetWaitAnimation");
							StartCoroutine("GetWaitAnimation");
							bGetable = true;
						};
					}
					StartCoroutine("PlayWalkAnimation", new object[] { Vector3.zero, afterAnimation });
				});
			}

			// The final phase draws the character above the grass; earlier phases put it behind
			// and tint it black.
			if (state == MoguState.Phase_Final)
			{
				spriteGrass.depth = baseDepth;
				spriteChara.depth = baseDepth + 1;
			}
			else
			{
				spriteChara.depth = baseDepth;
				spriteGrass.depth = baseDepth + 1;
				spriteChara.color = Color.black;
			}
		}
		else
		{ // 表示できない状態
			goChara.SetActive(false);
		}
		oldState = state;
	}
	/// <summary>
	/// Arguments come packed in one array because a coroutine started by name receives a single
	/// object: the local target and an optional callback.
	/// </summary>
	IEnumerator PlayWalkAnimation(params object[] objs)
	{
		Vector3 dst = (Vector3)objs[0];
		System.Action callback = objs[1] as System.Action;
		bPlayWalkAnimation = true;
		Vector3 posOld = goChara.transform.localPosition;
		Vector3 posOldSprite = spriteChara.transform.localPosition;

		// The walk lasts 0.1 s in the tutorial and 1 s otherwise, while the sprite bobs 4 units in
		// ping-pong.
		TweenPosition tween = TweenPosition.Begin(goChara, (TutorialController.IsPlayingTutorial ? 0.1f : 1), dst);
		TweenPosition twH = TweenPosition.Begin(spriteChara.gameObject, 0.1f, posOldSprite + new Vector3(0, 4, 0));
		twH.style = UITweener.Style.PingPong;
		while (tween.enabled)
		{
			yield return null;
			// Flips to -1 x scale whenever the character is left of its start.
			float x = goChara.transform.localPosition.x - posOld.x;
			goChara.transform.localScale = new Vector3(x < 0 ? -1 : 1, 1, 0);
		}
		twH.enabled = false;
		bPlayWalkAnimation = false;
		goChara.transform.localScale = new Vector3(1, 1, 0);
		spriteChara.transform.localPosition = posOldSprite;
		if (callback != null)
		{
			callback();
		}
		yield break;
	}
	public void VibrationGrass()
	{
		// Ignored while a shake runs, so a new shake never records a displaced position as its
		// base.
		if (bVibration) return;
		bVibration = true;
		StartCoroutine("_Vibration");
	}
	IEnumerator _Vibration()
	{
		Vector3 basePos = spriteGrass.transform.localPosition;

		// Ping-pong of 8 units at 0.1 s per leg, stopped after 0.4 s and snapped back to the base.
		TweenPosition tween = TweenPosition.Begin(spriteGrass.gameObject, 0.1f, basePos + new Vector3(8, 0, 0));
		tween.style = UITweener.Style.PingPong;
		float t = 0;
		while (t < 0.4f)
		{
			yield return null;
			t += Time.deltaTime;
		}
		tween.enabled = false;
		spriteGrass.transform.localPosition = basePos;
		bVibration = false;
		yield break;
	}
	IEnumerator ExitChara(System.Action<ForestGrass> didFinished)
	{
		IsExiting = true;

		TweenColor.Begin(spriteGrass.gameObject, 1, Color.white);

		// Moves the sprite's offset onto goChara before reparenting; assigning Transform.parent
		// keeps the world position, so the character stays put under moguEndPoint.
		Vector3 spriteWaitBasePos = spriteChara.transform.localPosition;
		spriteChara.transform.localPosition = Vector3.zero;
		goChara.transform.localPosition = spriteWaitBasePos;
		goChara.transform.parent = map.moguEndPoint;
		spriteChara.ParentHasChanged();

		NGUITools.PlaySound(seList.getTap);

		// Hops 16 units over 0.5 s while squashing: a y stretch of 0.6, then 0.2 on both axes, 0.1
		// s each.
		Vector3 baseScale = goChara.transform.localScale;
		{
			TweenPosition tw = TweenPosition.Begin(goChara, 0.5f, goChara.transform.localPosition + new Vector3(0, 16, 0));
			tw.method = UITweener.Method.EaseOut;
		}

		{
			TweenScale tw = TweenScale.Begin(goChara, 0.1f, baseScale + new Vector3(0, 0.6f, 0));
			while (tw.enabled)
			{
				yield return null;
			}
		}

		{
			TweenScale tw = TweenScale.Begin(goChara, 0.1f, baseScale + new Vector3(0.2f, 0.2f, 0));
			while (tw.enabled)
			{
				yield return null;
			}
		}

		// Curves run from the current position, through moguRelayPoint0 converted into
		// moguEndPoint's space, to its origin at 0.8 s. Scale holds until 0.5 s, then shrinks to
		// zero.
		if (exitAnimation == null)
		{
			exitAnimation = goChara.GetComponent<Animation>();

			if (exitAnimation == null)
			{
				exitAnimation = goChara.AddComponent<Animation>();
			}

			Vector3 v0 = goChara.transform.localPosition;
			Vector3 v1 = map.moguEndPoint.InverseTransformPoint(map.moguRelayPoint0.position);
			Vector3 v2 = Vector3.zero;

			AnimationCurve ac_px = new AnimationCurve();
			AnimationCurve ac_py = new AnimationCurve();
			AnimationCurve ac_sca = new AnimationCurve();

			float pos_time_1 = 0.5f;
			float sca_time_1 = 0.5f;
			float end_time = 0.8f;

			ac_px.AddKey(0, v0.x);
			ac_py.AddKey(0, v0.y);
			ac_px.AddKey(pos_time_1, v1.x);
			ac_py.AddKey(pos_time_1, v1.y);
			ac_px.AddKey(end_time, v2.x);
			ac_py.AddKey(end_time, v2.y);

			float bs = goChara.transform.localScale.x;

			ac_sca.AddKey(0, bs);
			ac_sca.AddKey(sca_time_1, bs);
			ac_sca.AddKey(end_time, 0);

			AnimationClip clip = new AnimationClip();
			clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", ac_px);
			clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", ac_py);
			clip.SetCurve(string.Empty, typeof(Transform), "localScale.x", ac_sca);
			clip.SetCurve(string.Empty, typeof(Transform), "localScale.y", ac_sca);

			exitAnimation.AddClip(clip, "exit");
		}

		// Waits 0.5 s, then plays the get sound and spins 10 degrees per frame while the clip
		// plays.
		yield return new WaitForSeconds(0.5f);
		seList.PlayGet();

		Transform t = goChara.transform;
		exitAnimation.Play("exit");

		while (exitAnimation.isPlaying)
		{
			t.localEulerAngles += new Vector3(0, 0, 10);
			yield return null;
		}

		// Zero scale hides the character until ChangeState resets its scale and parent.
		t.localEulerAngles = Vector3.zero;
		t.localScale = new Vector3(0, 0, 1);

		spriteChara.transform.localPosition = spriteWaitBasePos;

		IsExiting = false;
		if (didFinished != null)
		{
			didFinished(this);
		}
		yield break;
	}

	/// <summary>
	/// Skips the load when the id matches the last request and calls finished at once. The asset
	/// key is the id as 8-digit lowercase hex, so 255 becomes 000000ff. A failed load resets the
	/// cached id so the next call retries, and finished still runs so the walk proceeds.
	/// </summary>
	void LoadUnit(int unitLooksId, System.Action finished)
	{
		if (currentLoadUnitLooksId == unitLooksId)
		{
			if (finished != null) finished();
			return;
		}

		currentLoadUnitLooksId = unitLooksId;
		MIRORIAApp.UnitAssetManager.Load(unitLooksId.ToString("x8"), delegate(UnityEngine.Object bundle, bool isError)
		{
			if (bundle == null || isError)
			{
				currentLoadUnitLooksId = 0;
				if (finished != null) finished();
				return;
			}
			spriteChara.atlas = (bundle as GameObject).GetComponent<UIAtlas>();
			spriteChara.spriteName = "avt";
			if (finished != null) finished();
		});
	}

	/// <summary>
	/// Loops until stopped by name: it waits while a walk runs, then hops 2 units in 0.25 s,
	/// bounces back in 0.5 s and rests 1 s.
	/// </summary>
	IEnumerator GetWaitAnimation()
	{
		while (true)
		{
			if (bPlayWalkAnimation)
			{
				yield return null;
				continue;
			}

			Vector3 basePos = goChara.transform.localPosition;
			{
				TweenPosition tw = TweenPosition.Begin(goChara, 0.25f, basePos + new Vector3(0, 2, 0));
				tw.method = UITweener.Method.EaseOut;
				while (tw.enabled)
				{
					yield return null;
				}
			}

			{
				TweenPosition tw = TweenPosition.Begin(goChara, 0.5f, basePos);
				tw.method = UITweener.Method.BounceIn;
				while (tw.enabled)
				{
					yield return null;
				}
			}
			yield return new WaitForSeconds(1);
		}
	}
}
