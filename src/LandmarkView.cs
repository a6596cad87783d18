/*
 * Shows one map landmark and keeps it current: its visual asset, cloud cover, unlock and flag
 * icons, hidden-square hint, cave fog, enemy sprite with HP bar, and an appearance timer. Init
 * stores the landmark data and builds its hit rectangle. SetAsset then attaches the visual and
 * runs the per-feature Set steps, and UpdateParameters reruns most of them when fresh data
 * arrives. Start reads Info, so Init must have run before the first frame. Each frame, Update
 * re-evaluates visibility unless paused, raises OnChangeDisplay when it flips, and refreshes HP,
 * timer and hint.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MIRORIA;
using MIRORIA.Net;
using ElbeRix.Unity;

public class LandmarkView : MonoBehaviour
{
	/// <summary>
	/// Each value is used as an index into mapVC.unlockPrefabs: Scout selects element 0 and Flag
	/// selects element 1.
	/// </summary>
	public enum UnlockPrefabType : int
	{
		Scout,
		Flag,
	}

	/// <summary>
	/// Raised only from Update, and only when a SetDisplayAsset pass changes IsDisplay while an
	/// asset is attached and IsStopUpdateAsset is false.
	/// </summary>
	public System.Action<LandmarkView> OnChangeDisplay;

	public MIRORIA.LandmarkInfo Info { get; private set; }
	public MIRORIA.LinkLandmarkInfo LinkLandmarkInfo { get; private set; }
	public MapView.CloudType Cloud { get; private set; }
	/// <summary>
	/// Map-space rectangle built in Init; IsCollidedRoute and IsTap both test against it.
	/// </summary>
	public Bounds Bound { get; private set; }
	public bool IsDisplay { get; private set; }
	/// <summary>
	/// While true, Update skips SetDisplayAsset, so an activity state set through SetActiveAsset is
	/// not overwritten each frame.
	/// </summary>
	public bool IsStopUpdateAsset { get; set; }

	private GameObject goCloud;
	private GameObject goAsset;
	private GameObject goArrow;
	private GameObject goHiddenHint;
	private GameObject goFog;
	private GameObject goEnemy;
	private GameObject goLmInfo;
	/// <summary>
	/// Makes queued _ChangeCloud coroutines wait until the running one has finished replacing
	/// goCloud.
	/// </summary>
	private bool bCloudChanging = false;
	/// <summary>
	/// Set by the cloud animation's listener callback; Update destroys goCloud on the next frame
	/// and clears the flag.
	/// </summary>
	private bool bVanished = false;
	private bool bCheckedDisplay = false;
	/// <summary>
	/// True while an enemy asset load started by SetEnemy is pending, so SetEnemy does not start a
	/// second load; the load callback clears it.
	/// </summary>
	private bool bLoadingEnemy = false;
	private Transform iconAnchor;
	private Transform unlockAnchor;
	private Transform unlockAnchorScout;
	private Transform targetAnchor;
	private Transform enemyAnchor;
	private MapEnemyInfo mapEnemyInfo;
	private MapViewController mapVC;
	/// <summary>
	/// Screen bounds of the info pin, computed once in SetAsset. It stays a zero-sized box at the
	/// origin when the asset has no IconAnchor.
	/// </summary>
	private Bounds infoBounds = new Bounds(Vector3.zero, Vector3.zero);
	/// <summary>
	/// Created at most once by SetRuinTimer; while it is null, SetRuinTimerText does nothing.
	/// </summary>
	private MCSimpleView viewRuinTimer;

	// ランドマークの初期化
	public void Init(MIRORIA.LandmarkInfo _info, MapViewController ctrl)
	{
		// Cloud starts as None here; Start may then create a cloud from the template.
		Info = _info;
		mapVC = ctrl;
		Cloud = MapView.CloudType.None;

		// マスでのイベント対象領域と一致する判定
		Vector2 v0 = new Vector2(
			(float)(Info.PointTemplate.position_x + Info.PointTemplate.collision_x + 4),
			(float)(Info.PointTemplate.position_y + Info.PointTemplate.collision_y + 4));
		// The collision rectangle is shrunk by 4 on every side. Example: position_x 100,
		// collision_x 0 and collision_w 64 give v0.x 104 and v1.x 56, so the bound spans 104 to
		// 160 instead of 100 to 164.
		Vector2 v1 = new Vector2(
			(float)(Info.PointTemplate.collision_w - 8),
			(float)(Info.PointTemplate.collision_h - 8));
		Vector2 c = v0 + v1 * 0.5f;
		// Z座標分ずれてしまうので小数点以下を無くす
		c.x = (int)c.x;
		c.y = (int)c.y;
		Bound = new Bounds(c, v1);

		// リンクランドマークの場合
		LinkLandmarkInfo = null;
		// Draw type 8 is treated as a link landmark; LinkLandmarkInfo stays null when no entry
		// matches, and IsValidLinkLandmark then treats it as invalid.
		if (Info.Template.draw_type == 8)
		{
			// Array.Find returns null when no link entry has this id.
			LinkLandmarkInfo = System.Array.Find(mapVC.MapInfo.LinkLandmarks,
				p => p.Template.link_landmark_id == Info.Template.draw_value0);
		}
	}

	void Start()
	{
		// A cloud is only put up while the landmark's cloud has not been opened. A template cloud
		// type of None makes _ChangeCloud only clear any existing cloud.
		if (Info.Ro.CloudOpenFlag == 0)
		{
			this.SetCloud((MapView.CloudType)Info.PointTemplate.cloud_type);
		}
	}

	void Update()
	{
		// The animation callback only sets bVanished, so the actual destruction of the cloud
		// happens here on the main update.
		if (this.bVanished)
		{
			Destroy(this.goCloud);
			this.goCloud = null;
			this.bVanished = false;
		}

		// Visibility is recomputed every frame because it depends on server time, clear state and
		// link state. The before/after comparison limits OnChangeDisplay to real transitions.
		if (!this.IsStopUpdateAsset &&
				this.goAsset != null)
		{
			bool before = this.IsDisplay;
			this.SetDisplayAsset();
			if (this.OnChangeDisplay != null &&
					before != this.IsDisplay)
			{
				this.OnChangeDisplay(this);
			}
		}

		// These three refreshes run even while IsStopUpdateAsset is set, and each relies on its
		// own early exits.
		this.SetEnemyHp();
		this.SetRuinTimerText();
		this.SetHiddenHint();
	}

	/// <summary>
	/// Returns false and leaves all state untouched for null data. Unlike Init, it does not reset
	/// LinkLandmarkInfo, so a previous lookup survives if the draw type is no longer the link type.
	/// </summary>
	public bool UpdateParameters(MIRORIA.LandmarkInfo _info)
	{
		if (_info == null)
		{
			return false;
		}

		Info = _info;

		// リンクランドマークの場合
		if (Info.Template.draw_type == 8)
		{
			LinkLandmarkInfo = System.Array.Find(mapVC.MapInfo.LinkLandmarks,
				p => p.Template.link_landmark_id == Info.Template.draw_value0);
		}

		// The anchors are searched under this transform rather than goAsset because SetAsset
		// reparents them here. Before SetAsset has run they are not found, and the unlock icons
		// are skipped.
		var utrans = transform.Find("UnLockAnchor");
		var utransS = transform.Find("UnLockAnchor_Scout");
		if (utrans != null)
		{
			SetUnlockIcon(utrans, utransS);
		}

		// クラウド解放フラグをチェック
		if (Info.Ro.CloudOpenFlag != 0)
		{
			// OpenCloud returns at once if no cloud is active, so repeating this on every update
			// with the flag still set is harmless.
			this.OpenCloud();
		}
		// 大地の種（基地化）
		SetBaseCampView();
		// 魔女の隻眼
		SetHiddenHint();
		// 敵
		SetEnemy();
		// 遺跡
		this.SetRuinTimer();
		return true;
	}

	/// <summary>
	/// The asset is parented under this landmark and reset to unit scale and zero offset, so the
	/// Bound built from map data lines up with it.
	/// </summary>
	public void SetAsset(GameObject go)
	{
		goAsset = go;
		goAsset.transform.parent = this.transform;
		goAsset.transform.localScale = Vector3.one;
		goAsset.transform.localPosition = Vector3.zero;

		// ピンとなる地表部分
		iconAnchor = goAsset.transform.Find("IconAnchor");
		if (iconAnchor != null)
		{
			// Moving the pin anchor out of goAsset means that hiding goAsset no longer hides the
			// pin implicitly. That is why SetDisplayAsset, SetArk and the cloud code toggle it
			// explicitly.
			iconAnchor.parent = this.transform;
			goLmInfo = UnityEngine.Object.Instantiate(mapVC.lmInfoPrefab) as GameObject;
			goLmInfo.transform.parent = iconAnchor;
			goLmInfo.transform.localScale = Vector3.one;
			goLmInfo.transform.localPosition = Vector3.zero;
			NGUITools.SetLayer(goLmInfo, 8);// 8:TouchableUI
			// Computed once here, so later movement of the pin is not reflected in IsTap.
			infoBounds = NGUIMath.CalculateAbsoluteWidgetBounds(goLmInfo.transform);
		}

		// 解放先を示すアイコン
		unlockAnchor = goAsset.transform.Find("UnLockAnchor");
		unlockAnchorScout = goAsset.transform.Find("UnLockAnchor_Scout");
		if (unlockAnchor != null)
		{
			unlockAnchor.parent = this.transform;
			if (unlockAnchorScout != null)
				unlockAnchorScout.parent = this.transform;
			SetUnlockIcon(unlockAnchor, unlockAnchorScout);
		}

		NGUITools.SetLayer(goAsset, 8);// 8:TouchableUI
		// IsDisplay is cleared before the Set steps and resynced from the actual activity
		// afterwards. SetArk may change goAsset directly while SetDisplayAsset skips ark
		// landmarks.
		IsDisplay = false;
		this.SetDisplayAsset();
		this.SetBaseCampView();
		this.SetHiddenHint();
		this.SetCave();
		this.SetArk();
		this.SetEnemy();
		this.SetRuinTimer();
		IsDisplay = goAsset.activeSelf;
	}

	/// <summary>
	/// Derives IsDisplay from the template draw type and applies it to the asset and its reparented
	/// anchors. A draw type missing from the switch leaves IsDisplay at its previous value.
	/// </summary>
	public void SetDisplayAsset()
	{
		if (Info.Template == null)
			return;
		if (goAsset == null)
			return;
		if (Info.Template.type == MapConst.LandmarkType.ARK)
		{	// 方舟は SetArk で表示を判定するので処理しない
			return;
		}

		switch (Info.Template.draw_type)
		{
			case (int)MapConst.DrawType.NONE:
				// 非表示
				IsDisplay = false;
				break;
			case (int)MapConst.DrawType.ALWAYS_DISPLAY:
				// 常に表示
				IsDisplay = true;
				break;
			// WITH_PIONEER has no body and falls through, so both draw types share the
			// pioneer-count test.
			case (int)MapConst.DrawType.WITH_PIONEER:
				// 開拓ユニットのコマを一度でも踏んだことがある場合のみ表示
			case (int)MapConst.DrawType.NEED_SUMMON:
				// 魔女の隻眼
				IsDisplay = (Info.Ro.PioneerCount > 0);
				break;
			case (int)MapConst.DrawType.NEED_CLEAR:
				// 指定ランドマークをクリア済みなら表示
			case (int)MapConst.DrawType.ENEMY_CLEAR:
				IsDisplay = CheckClearLandmark();
				break;
			case (int)MapConst.DrawType.TIME_LIMIT:
				// 開催中（制限時間内）
				IsDisplay = IsValidTime();
				break;
			case (int)MapConst.DrawType.LINK:
				// リンクランドマークが出現中
				IsDisplay = IsValidLinkLandmark();
				break;
		}

		// SetActive is only called on an actual change, because this runs every frame.
		if (this.goAsset.activeSelf != this.IsDisplay)
		{
			this.goAsset.SetActive(this.IsDisplay);
		}

		if (this.iconAnchor != null)
		{
			// The pin shows only while the asset is visible and no cloud covers it.
			this.iconAnchor.gameObject.SetActive(goAsset.activeSelf && Cloud == MapView.CloudType.None);
		}

		if (this.unlockAnchor != null)
		{
			this.unlockAnchor.gameObject.SetActive(goAsset.activeSelf);
		}
		if (this.unlockAnchorScout != null)
		{
			this.unlockAnchorScout.gameObject.SetActive(goAsset.activeSelf);
		}
	}

	// 指定ランドマークをクリア済みかチェック
	private bool CheckClearLandmark()
	{
		// Builds a bitmask of which of the four draw_value slots hold a landmark, and requires the
		// cleared mask to match it exactly. Example: only draw_value0 and draw_value2 set gives
		// 0x05. A cleared value of 0x05 passes, while 0x04 or 0x07 fails.
		int clearID = 0;
		if (Info.Template.draw_value0 > 0) clearID = clearID | 0x01;
		if (Info.Template.draw_value1 > 0) clearID = clearID | 0x02;
		if (Info.Template.draw_value2 > 0) clearID = clearID | 0x04;
		if (Info.Template.draw_value3 > 0) clearID = clearID | 0x08;
		if (Info.Ro.ClearedDrawValue != clearID) { return false; }

		// 出現制限時間をマスタから取得
		if (Info.Template.appearance_time == 0) { return true; }
		// ルートオブジェクトの出現時刻が未設定
		if (Info.Ro.LastAppearTime == 0) { return false; }

		// Example: LastAppearTime 1000 and appearance_time 600 keep the landmark visible while
		// server time is at most 1599.
		return MCSystem.GetUnixServerTime() < (ulong)(Info.Ro.LastAppearTime + Info.Template.appearance_time);
	}

	/// <summary>
	/// Toggles the asset directly. Unless bSetDisplay is passed or IsStopUpdateAsset is set, the
	/// next SetDisplayAsset in Update can switch it back.
	/// </summary>
	public void SetActiveAsset(bool flag, bool bSetDisplay = false)
	{
		if (this.goAsset == null)
			return;
		this.goAsset.SetActive(flag);
		if (bSetDisplay)
			this.IsDisplay = this.goAsset.activeSelf;
	}

	// 開拓ユニットの移動ルートに掛かっているかどうか
	public bool IsCollidedRoute(List<Vector2> routes, bool beginIgnored = false)
	{
		// Walks the route as a polyline. It tests each point for containment and each segment from
		// the previous point against the four edges. While isPrevious is true, hits are ignored,
		// and the skipping ends at the first point whose containment and incoming segment are both
		// clear. An empty route returns false.
		bool isPrevious = beginIgnored;
		for (int i = 0; i < routes.Count; ++i)
		{
			bool isCollided = false;
			Vector2 current = routes[i];
			// ルート上の点を含む場合
			if (this.Bound.Contains(current))
			{
				isCollided = true;
			}
			// The first point has no incoming segment, so only containment is tested for it.
			if (i > 0)
			{
				// ルートの線分との交点がある場合
				Vector2 ulb = new Vector2(Bound.center.x - Bound.extents.x,
					Bound.center.y + Bound.extents.y);
				Vector2 urb = new Vector2(Bound.center.x + Bound.extents.x,
					Bound.center.y + Bound.extents.y);
				Vector2 dlb = new Vector2(Bound.center.x - Bound.extents.x,
					Bound.center.y - Bound.extents.y);
				Vector2 drb = new Vector2(Bound.center.x + Bound.extents.x,
					Bound.center.y - Bound.extents.y);
				Vector2 prev = routes[i - 1];
				Vector2 crossed = Vector2.zero;
				if (Util.CalcCrossedVector(prev, current, ulb, urb, out crossed))
				{	// 上面
					isCollided = true;
				}
				if (Util.CalcCrossedVector(prev, current, urb, drb, out crossed))
				{	// 右面
					isCollided = true;
				}
				if (Util.CalcCrossedVector(prev, current, drb, dlb, out crossed))
				{	// 下面
					isCollided = true;
				}
				if (Util.CalcCrossedVector(prev, current, dlb, ulb, out crossed))
				{   // 左面
					isCollided = true;
				}
			}
			// Example with beginIgnored: points 0 and 1 lie inside and are skipped. The segment
			// leaving the box still crosses an edge, so skipping continues. Point 3 lies outside
			// with a clear segment, which ends the skip, and a later re-entry returns true.
			if (isPrevious)
			{ // 開始時は野良ユニットでコマイベントが発生しないようにする
				isPrevious = isCollided;
			}
			else if (isCollided)
			{
				return true;
			}
		}
		return false;
	}

	// クラウド開放
	public void OpenCloud()
	{
		// Cloud becomes None before any animation runs, so IsTappableLandmark and the pin checks
		// treat the landmark as uncovered immediately.
		if (Cloud == MapView.CloudType.None)
			return;

		// 解放フラグを上げる
		Info.Ro.CloudOpen();

		Cloud = MapView.CloudType.None;
		if (goCloud == null)
			return;

		// Without an Animator the cloud is removed at once and the pin refreshed. Otherwise the
		// clear animation plays and removal waits for the listener callback.
		Animator animator = goCloud.GetComponent<Animator>();
		if (animator == null)
		{   // アニメーションがないならすぐ削除
			Destroy(goCloud);
			goCloud = null;
			if (this.iconAnchor != null)
			{
				this.iconAnchor.gameObject.SetActive(goAsset.activeSelf && Cloud == MapView.CloudType.None);
			}
			return;
		}

		// Enabling the Animator starts the clearing animation. The callback then flags the cloud
		// for removal in Update and re-evaluates the pin.
		animator.enabled = true;
		AnimationEventListener listener = goCloud.GetComponent<AnimationEventListener>();
		if (listener != null)
			listener.Delegate += () =>
			{
				this.bVanished = true;
				if (this.iconAnchor != null)
				{
					this.iconAnchor.gameObject.SetActive(goAsset.activeSelf && Cloud == MapView.CloudType.None);
				}
			};
	}

	void SetCloud(MapView.CloudType type)
	{
		// Runs as a coroutine so it can wait for any cloud change already in progress.
		StartCoroutine(this._ChangeCloud(type));
	}

	IEnumerator _ChangeCloud(MapView.CloudType type)
	{
		// Waits one frame at a time while another _ChangeCloud holds the flag.
		while (this.bCloudChanging)
		{
			yield return null;
		}

		this.bCloudChanging = true;

		if (goCloud != null)
		{
			Destroy(goCloud);
			goCloud = null;
		}

		Cloud = type;
		if (type != MapView.CloudType.None)
		{
			// The prefab array is indexed by the CloudType value minus one; for example, value 1
			// selects element 0.
			goCloud = UnityEngine.Object.Instantiate(mapVC.cloudPrefabs[(int)type - 1]) as GameObject;
			goCloud.transform.parent = this.transform;
			goCloud.transform.localPosition = Vector3.zero;
			NGUITools.SetLayer(goCloud, 8);// 8 : TouchableUI
			if (this.iconAnchor != null)
			{
				this.iconAnchor.gameObject.SetActive(goAsset.activeSelf && Cloud == MapView.CloudType.None);
			}
		}

		this.bCloudChanging = false;
		yield break;
	}

	// 基地とその占有地
	private void SetBaseCampView()
	{
		// Only base camps (open or occupied) are styled here. The sprite is grey until the base is
		// opened, and each child except the anchors follows the open state.
		if (Info.Template.type != MapConst.LandmarkType.BASECAMP &&
				Info.Template.type != MapConst.LandmarkType.BASECAMP_OCCUPIED)
			return;
		// Calls from UpdateParameters can reach this with goAsset unset, so it is checked first.
		if (goAsset == null || !goAsset.activeSelf)
			return;

		UISprite sprite = goAsset.GetComponent<UISprite>();
		bool isOpen = Info.Ro.BaseOpenFlag != 0;
		if (sprite != null)
		{
			sprite.color = (isOpen) ? Color.white : Color.gray;
		}

		// Children whose names contain "Anchor" are skipped. This keeps anchors that stay under
		// goAsset, such as UnLockAnchor_Flag, from being hidden.
		foreach (Transform child in goAsset.transform)
		{
			if (child.name.Contains("Anchor"))
				continue;
			child.gameObject.SetActive(isOpen);
		}

		SetFlag(isOpen);
	}

	/// <summary>
	/// 旗を立てる
	/// </summary>
	/// <param name="bActive">true ならば旗を立てる</param>
	private void SetFlag(bool bActive)
	{
		// The flag is reused if one is already attached; otherwise it is created from
		// unlockPrefabs[Flag] when that element exists. Lowering the flag destroys the children.
		Transform flag = goAsset.transform.Find("UnLockAnchor_Flag");
		if (flag == null)
		{
			return;
		}
		if (bActive)
		{
			if (flag.childCount > 0)
			{
				flag.GetChild(0).gameObject.SetActive(true);
			}
			else
			{
				if ((int)UnlockPrefabType.Flag >= mapVC.unlockPrefabs.Length)
				{
					return;
				}

				var prefab = mapVC.unlockPrefabs[(int)UnlockPrefabType.Flag];
				var icon = UnityEngine.Object.Instantiate(prefab) as GameObject;
				icon.transform.parent = flag;
				icon.transform.localScale = Vector3.one;
				icon.transform.localPosition = Vector3.zero;
				NGUITools.SetLayer(icon, 8);
			}
		}
		else
		{
			foreach (Transform child in flag)
				Destroy(child.gameObject);
		}
	}

	// 周辺ランドマークに魔女の隻眼出現時のヒントを表示する
	private void SetUnlockIcon(Transform unLockAnchor, Transform scoutAnchor)
	{
		// ベースキャンプ以外は終了
		if (Info.Template.type != MapConst.LandmarkType.BASECAMP)
		{
			return;
		}

		// 子を全て破棄
		foreach (Transform child in unLockAnchor)
			Destroy(child.gameObject);
		if (scoutAnchor != null && scoutAnchor.childCount > 0)
		{
			scoutAnchor.GetChild(0).gameObject.SetActive(false);
		}

		// 解放されていれば終了
		if (Info.Ro.BaseOpenFlag != 0)
		{
			return;
		}

		// ベースキャンプの場合
		if (Info.Template.type == MapConst.LandmarkType.BASECAMP)
		{
			// 魔女の居場所リストを参照し、解放先アイコンを表示する。
			Tm_unlock_list tp = MIRORIAApp.ItemTemplateManager.Get<Tm_unlock_list>();
			// The scout icon is shown when any entry in the unlock list names this landmark's id
			// and the base is still closed.
			if (tp.items.Where(p => p.unlock_id == Info.Ro.LandmarkId).Count() > 0)
			{
				SetScoutIcon(scoutAnchor, mapVC.unlockPrefabs[(int)UnlockPrefabType.Scout]);
			}
		}
	}

	// 解放アイコン（旗 or 偵察済み旗）の設置
	private void SetScoutIcon(Transform scoutAnchor, GameObject prefab)
	{
		// The first child is reused if present; otherwise a new icon is created under the anchor.
		if (scoutAnchor == null)
		{
			return;
		}

		// すでに表示されている場合は表示中
		if (scoutAnchor.childCount > 0)
		{
			scoutAnchor.GetChild(0).gameObject.SetActive(true);
		}
		// 表示されていない場合は表示
		else
		{
			var icon = MCUIManager.CreateChild(scoutAnchor.gameObject, prefab);
			NGUITools.SetLayer(icon, 8);
		}
	}

	// 隠しマスに周辺ランドマークがあればON/無ければOFFにする
	private void SetHiddenHint()
	{
		// Applies only to WITH_PIONEER squares. MakeHintObject takes true to remove the hint. The
		// hint is lifted once any NEED_CLEAR landmark that depends on this one is displayed.
		// Without such dependants, landmark_asset_id 0x600000 lifts it outright, and otherwise it
		// is lifted once a pioneer has stepped here.
		if (Info.Template.draw_type != MapConst.DrawType.WITH_PIONEER)
			return;
		// This runs every frame from Update and scans every landmark view each time.
		var lms = this.GetOtherLandmarkTrigger();
		if (lms.Count > 0)
		{
			bool hint = false;
			foreach (var lm in lms)
			{
				// 出ていなかったら文字をフェードさせない
				if (lm.IsDisplay == false)
				{
					continue;
				}
				hint = true;
				break;
			}
			MakeHintObject(hint);
			return;
		}
		if (Info.Template.landmark_asset_id == 0x600000)
		{
			MakeHintObject(true);
			return;
		}
		MakeHintObject(Info.Ro.PioneerCount > 0);
	}

	// 次にクリアしなければならないランドマークを取得
	private List<LandmarkView> GetOtherLandmarkTrigger()
	{
		// Collects the other views whose NEED_CLEAR draw values name this landmark's id, skipping
		// this one's own template. It returns an empty list when the controller has no views yet.
		List<LandmarkView> list = new List<LandmarkView>();
		var lms = mapVC.LandmarkViews;
		if (lms == null)
			return list;

		foreach (var p in lms.Values)
		{
			Tm_pioneer_landmark_info_list lmtp = p.Info.Template;
			if (lmtp.landmark_id == this.Info.Template.landmark_id)
				continue;
			if (lmtp.draw_type != MapConst.DrawType.NEED_CLEAR)
				continue;
			if (lmtp.draw_value0 == this.Info.Template.landmark_id ||
					lmtp.draw_value1 == this.Info.Template.landmark_id ||
					lmtp.draw_value2 == this.Info.Template.landmark_id ||
					lmtp.draw_value3 == this.Info.Template.landmark_id)
			{
				list.Add(p);
			}
		}
		return list;
	}

	// ヒントオブジェクト生成
	private void MakeHintObject(bool flag)
	{
		// The flag is inverted relative to the hint: true destroys the hint, and false creates it
		// once from hiddenLmHintPrefab.
		if (flag)
		{
			if (goHiddenHint != null)
			{
				UnityEngine.Object.Destroy(goHiddenHint);
				goHiddenHint = null;
			}
			return;
		}
		if (goHiddenHint == null)
		{
			goHiddenHint = MCUIManager.CreateChild(gameObject, mapVC.hiddenLmHintPrefab);
			NGUITools.SetLayer(goHiddenHint, 8);
		}
	}

	// 洞窟設定
	void SetCave()
	{
		// The fog is cached in goFog. It stays shown only while the current main quest is on this
		// landmark's map and has not reached FULL_EVENT_CLEAR.
		if (Info.Template.type != MapConst.LandmarkType.CAVE)
			return;
		if (goAsset == null)
			return;
		Transform trans = goAsset.transform.Find("Fog");
		if (trans == null)
			return;

		goFog = trans.gameObject;
		MapQuestInfo cmqi = MapQuestList.GetCurrentMain(true);
		if (cmqi == null || cmqi.Template.map_template_id != Info.Ro.MapTemplateId ||
				cmqi.Ro.Step >= MapConst.MapQuestType.FULL_EVENT_CLEAR)
		{
			goFog.SetActive(false);
		}
		else
		{
			goFog.SetActive(true);
		}
	}

	// 霧を晴らす
	public void OpenCave(System.Action callback)
	{
		// Each early return still invokes the callback, so a caller waiting on it continues even
		// when there is nothing to clear.
		if (goFog == null || !goFog.activeSelf)
		{
			if (callback != null) callback();
			return;
		}

		MapQuestInfo cmqi = MapQuestList.GetCurrentMain(true);
		if (cmqi == null ||
				cmqi.Template.map_template_id != Info.Ro.MapTemplateId)
		{
			if (callback != null) callback();
			return;
		}

		Animation ani = goFog.GetComponent<Animation>();
		// A clear already in progress makes this call report completion at once without waiting.
		if (ani != null && ani.IsPlaying("Fog_Clear"))
		{ // 多重実行防止
			if (callback != null) callback();
			return;
		}

		if (ani == null)
		{
			goFog.SetActive(false);
			if (callback != null) callback();
			return;
		}

		StartCoroutine(PlayFogClear(ani, callback));
	}

	/// <summary>
	/// After the clear animation stops, the fog is hidden. If the landmark has an enemy, the
	/// callback is passed to LoadEnemy so it runs only after the enemy load completes.
	/// </summary>
	IEnumerator PlayFogClear(Animation anm, System.Action callback)
	{
		anm.Play("Fog_Clear");
		while (anm.isPlaying)
		{
			yield return null;
		}
		goFog.SetActive(false);
		if (Info.Template.enemy_id != 0 && Info.Template.enemy_draw_type != 0)
		{
			LoadEnemy(Info.EnemyTemplate.enemy_asset_id, callback);
		}
		else
		{
			if (callback != null) callback();
		}
	}

	// 方舟設定
	public void SetArk()
	{
		// The ark's asset is visible only while some sub quest of this map is in the AVAILABLE
		// step. SetDisplayAsset skips arks, so this is the only place that sets their visibility.
		if (Info.Template.type != MapConst.LandmarkType.ARK)
			return;
		if (goAsset == null)
			return;

		bool bValid = false;
		var mqis = MapQuestList.GetByMapId(Info.Ro.MapTemplateId, false);
		foreach (var mqi in mqis)
		{
			if (!mqi.IsSub)
				continue;
			if (mqi.Ro.Step != MapConst.MapQuestType.AVAILABLE)
				continue;
			bValid = true;
			break;
		}
		goAsset.SetActive(bValid);
		if (iconAnchor != null)
		{
			iconAnchor.gameObject.SetActive(goAsset.activeSelf && Cloud == MapView.CloudType.None);
		}
	}

	#region Enemy

	// 敵設定
	void SetEnemy()
	{
		// 敵が居なければ終了
		if (Info.Template.enemy_id == 0 || Info.Template.enemy_draw_type == 0)
		{
			return;
		}

		if (goAsset == null)
			return;

		if (bLoadingEnemy)
			return;

		// クラウドをクリアしていない場合
		if (Info.Template.type == MapConst.LandmarkType.CAVE)
		{
			MapQuestInfo cmqi = MapQuestList.GetCurrentMain(true);
			if (cmqi == null ||
					cmqi.Template.map_template_id != Info.Ro.MapTemplateId ||
					cmqi.Ro.Step < MapConst.MapQuestType.FULL_EVENT_CLEAR)
			{
				if (goEnemy != null)
				{
					// Destroy only takes effect at frame end, so the objects are deactivated first
					// to vanish immediately.
					goEnemy.SetActive(false);
					Destroy(goEnemy);
					goEnemy = null;
				}
				if (mapEnemyInfo != null)
				{
					mapEnemyInfo.gameObject.SetActive(false);
					Destroy(mapEnemyInfo.gameObject);
					mapEnemyInfo = null;
				}
				return;
			}
		}

		// すでに撃破している場合
		if (Info.Ro.BattleWinFlag != 0 &&
			Info.Template.enemy_draw_type != MapConst.EnemyDrawType.ALWAYS &&
			Info.Template.enemy_draw_type != MapConst.EnemyDrawType.TWO_EVENT)
		{
			if (goEnemy != null)
			{
				goEnemy.SetActive(false);
				Destroy(goEnemy);
				goEnemy = null;
			}
			if (mapEnemyInfo != null)
			{
				mapEnemyInfo.gameObject.SetActive(false);
				Destroy(mapEnemyInfo.gameObject);
				mapEnemyInfo = null;
			}
			return;
		}

		if (goEnemy == null)
		{
			this.bLoadingEnemy = true;
			this.LoadEnemy(Info.EnemyTemplate.enemy_asset_id, null);
		}
		else
		{
			this.SetEnemyColor();
			this.SetEnemyHp();
		}
	}

	void LoadEnemy(int asset_id, System.Action callback)
	{
		// The anchor is resolved once: MonsterAnchor if present, otherwise goAsset itself. For
		// ONE_EVENT and TWO_EVENT, MonsterAnchor moves to this landmark's parent, so the enemy no
		// longer follows goAsset's activity or its scale tween.
		if (enemyAnchor == null)
		{
			Transform trans = goAsset.transform.Find("MonsterAnchor");
			enemyAnchor = (trans != null) ? trans : goAsset.transform;
			if (trans != null)
			{
				if (Info.Template.enemy_draw_type == MapConst.EnemyDrawType.ONE_EVENT || Info.Template.enemy_draw_type == MapConst.EnemyDrawType.TWO_EVENT)
				{
					trans.parent = this.transform.parent;
				}
			}
		}

		// The asset id is formatted as eight lowercase hex digits; for example, 0x1A2B loads
		// "monster/00001a2b". Both outcomes clear bLoadingEnemy and end by invoking the callback.
		MIRORIAApp.PioneerLogAssetManager.Load("monster/" + asset_id.ToString("x8"), delegate(UnityEngine.Object bundle, bool isError)
		{
			this.bLoadingEnemy = false;
			if (bundle == null || isError)
			{ // Asset Load Fail
				if (callback != null) callback();
				return;
			}

			goEnemy = MCUIManager.CreateChild(enemyAnchor.gameObject, bundle as GameObject);
			// Direct children whose names contain "_Down" start hidden.
			foreach (Transform child in goEnemy.transform)
			{
				if (child.name.Contains("_Down"))
				{
					child.gameObject.SetActive(false);
				}
			}

			// map_scale is a percentage applied on top of a base of one half: 100 gives 0.5, and
			// 150 gives 0.75.
			float scale = 0.5f * Info.EnemyTemplate.map_scale /100.0f;
			goEnemy.transform.localScale = new Vector3(scale, scale, 1);

			UIPanel uiPanel = this.goEnemy.GetComponent<UIPanel>();
			if (uiPanel != null) uiPanel.depth = -99;

			Animation anim = goEnemy.animation;
			if (anim != null) anim.wrapMode = WrapMode.Loop;

			this.SetEnemyColor();
			this.SetEnemyHp();

			NGUITools.SetLayer(enemyAnchor.gameObject, 8);// 8:TouchableUI
			if (callback != null) callback();
			return;
		});
	}

	// 敵の色調（シルエット）
	void SetEnemyColor()
	{
		if (goEnemy == null)
			return;

		// The enemy is drawn as a black silhouette until the first battle if the template asks for
		// it. Inactive sprites are included, so hidden parts match when shown.
		Color color = (Info.Ro.BattleFlag == 0 && Info.Template.enemy_silhouette_flag != 0) ?
			Color.black :
			Color.white;

		foreach (UISprite sprites in goEnemy.GetComponentsInChildren<UISprite>(true))
		{
			sprites.color = color;
		}
	}

	void SetEnemyHp()
	{
		// The checks use Unity's object truthiness, so destroyed objects count as missing. The HP
		// display is created once under the enemy anchor.
		if (!mapVC.enemyHpPrefab)
		{
			return;
		}

		if (!enemyAnchor || !goEnemy)
		{
			return;
		}

		if (!mapEnemyInfo)
		{
			mapEnemyInfo = MCUIManager.CreateChildWithComponent<MapEnemyInfo>(enemyAnchor.gameObject, mapVC.enemyHpPrefab);
			mapEnemyInfo.labelText.Text = Localization.Localize("LANDMARK_INFO_RECOVERY");
			mapEnemyInfo.transform.localScale = new Vector3(0.5f, 0.5f, 0f);
		}

		int lifeNow = GetLifeNow();
		// The bar hides at full life. Otherwise its fill is lifeNow / LifeMax; for example, 30 of
		// 120 fills a quarter.
		if (lifeNow == Info.Ro.LifeMax)
		{
			mapEnemyInfo.gameObject.SetActive(false);
		}
		else
		{
			// Sprite colours are reset to white only when the bar goes from hidden to shown.
			if (!mapEnemyInfo.gameObject.activeSelf)
			{
				// 色調初期化
				foreach (var sprite in mapEnemyInfo.GetComponentsInChildren<UISprite>(true))
				{
					sprite.color = Color.white;
				}
			}
			mapEnemyInfo.gameObject.SetActive(true);
			mapEnemyInfo.spriteHpBar.fillAmount = (float)lifeNow / Info.Ro.LifeMax;
			// 回復時間の残りを取得
			long recoveryTime = GetRecoveryTime();
			// The recovery labels hide once no healing time remains.
			if (recoveryTime <= 0)
			{
				mapEnemyInfo.labelText.enabled = false;
				mapEnemyInfo.labelTime.enabled = false;
			}
			else
			{
				mapEnemyInfo.labelText.enabled = true;
				mapEnemyInfo.labelTime.enabled = true;
				mapEnemyInfo.labelTime.text = Util.TimeSpanToString(recoveryTime);
			}
		}
	}

	int GetLifeNow()
	{
		// HP回復&復活判定
		ulong now = MCSystem.GetUnixServerTime();
		if (Info.Ro.LifeNow <= 0)
		{
			// 死亡時間 + 復活時間が現在時刻より小さければ
			if (now < (ulong)(Info.Ro.DeathTime + Info.Template.resurrection_time))
			{
				return 0;
			}
			else
			{
				return Info.Ro.LifeMax;
			}
		}
		else if (Info.Template.healing_life > 0 &&
				Info.Ro.LifeNow < Info.Ro.LifeMax)
		{
			// A healing_time of zero is treated as instant full recovery.
			if (Info.Template.healing_time == 0)
			{
				return Info.Ro.LifeMax;
			}
			// Counts whole healing ticks since LastHealingTime. Example: LifeNow 40, LifeMax 100,
			// healing_life 15, healing_time 60 and 130 s elapsed give 2 ticks, so life is 70,
			// capped at LifeMax.
			int recovery = ((int)now - Info.Ro.LastHealingTime) / (int)Info.Template.healing_time;
			if (recovery > 0)
			{
				return Mathf.Min(Info.Ro.LifeNow + recovery * Info.Template.healing_life, Info.Ro.LifeMax);
			}
		}
		return Info.Ro.LifeNow;
	}

	long GetRecoveryTime()
	{
		if (Info.Ro.LifeNow >= Info.Ro.LifeMax)
		{
			return 0;
		}
		if (Info.Template.healing_life <= 0)
		{
			return 0;
		}
		if (Info.Template.healing_time == 0)
		{
			return 0;
		}
		ulong now = MCSystem.GetUnixServerTime();
		// The number of ticks to full is rounded up, then multiplied by the tick length and
		// measured from LastHealingTime. Same example: 60 missing life needs ceil(60/15) = 4
		// ticks, or 240 s, so 110 s remain after 130 s.
		long recoveryTime = ((long)(Info.Ro.LifeMax - Info.Ro.LifeNow + (Info.Template.healing_life - 1)) / Info.Template.healing_life) * (long)Info.Template.healing_time;
		recoveryTime = recoveryTime + Info.Ro.LastHealingTime - (long)now;
		if (recoveryTime < 0)
		{
			recoveryTime = 0;
		}

		return recoveryTime;
	}

	#endregion Enemy

	#region ルインズ
	private void SetRuinTimer()
	{

		// The timer is created once. TIME_LIMIT landmarks always get it, the clear and link types
		// only when they have an appearance limit, and all others never.
		if (this.goAsset == null)
		{
			return;
		}
		if (this.viewRuinTimer != null)
		{
			return;
		}
		switch (Info.Template.draw_type)
		{
			case MapConst.DrawType.TIME_LIMIT:
				break;
			case MapConst.DrawType.ENEMY_CLEAR:
			case MapConst.DrawType.NEED_CLEAR:
			case MapConst.DrawType.LINK:
				if (Info.Template.appearance_time == 0)
				{
					return;
				}
				break;
			default:
				return;
		}
		if (targetAnchor == null)
		{
			// The timer goes on TargetAnchor when the asset has one, and otherwise on the asset
			// root.
			targetAnchor = this.goAsset.transform.Find("TargetAnchor");
		}
		if (targetAnchor == null)
		{
			targetAnchor = this.goAsset.transform;
		}
		this.viewRuinTimer = MCUIManager.CreateChildWithComponent<MCSimpleView>(targetAnchor.gameObject, mapVC.ruinTimerPrefab);
		this.viewRuinTimer.InitLabel();

		// Each widget's depth is raised by 5 above its prefab value.
		foreach (UIWidget label in this.viewRuinTimer.GetComponentsInChildren<UIWidget>(true))
		{
			label.depth += 5;
		}

	}
	
	/// <summary>
	/// Refreshed every frame while the asset is visible. TIME_LIMIT asks Info for the time to its
	/// end; the other types count down to LastAppearTime + appearance_time and can go negative.
	/// Example: 1000 + 600 at server time 1450 shows 150.
	/// </summary>
	private void SetRuinTimerText()
	{
		if (this.viewRuinTimer == null)
		{
			return;
		}
		if (this.goAsset == null)
		{
			return;
		}
		if (!this.goAsset.activeSelf)
		{
			return;
		}
		long t = 0;
		if (Info.Template.draw_type == MapConst.DrawType.TIME_LIMIT)
		{
			t = Info.GetEndTimeSpan(MCSystem.GetUnixServerTime());
		}
		else if (Info.Template.draw_type == MapConst.DrawType.ENEMY_CLEAR ||
				Info.Template.draw_type == MapConst.DrawType.NEED_CLEAR ||
				Info.Template.draw_type == MapConst.DrawType.LINK)
		{
			/* 特殊印の場合 */
			t = Info.Ro.LastAppearTime + Info.Template.appearance_time - (long)MCSystem.GetUnixServerTime();
		}

		this.viewRuinTimer.Labels["PGM_Timer"].text = Util.TimeSpanToString(t);
	}
	#endregion Ruins.

	#region Effect System

	// 拡大縮小
	public void BeginScale(float duration, Vector3 scale)
	{
		// Only one scale tween runs at a time, and only on a displayed asset. The ping-pong style
		// swings between the current scale and the target until EndScale.
		if (goAsset == null)
			return;

		if (goAsset.GetComponent<TweenScale>())
			return;

		if (!IsDisplay)
			return;

		TweenScale ts = TweenScale.Begin(this.goAsset, duration, scale);
		ts.style = UITweener.Style.PingPong;
	}

	public void EndScale()
	{
		if (goAsset == null)
			return;
		TweenScale ts = goAsset.GetComponent<TweenScale>();
		if (ts == null)
			return;
		// The tween can stop mid-swing, so the scale is reset to one after it is removed.
		Destroy(ts);
		this.goAsset.transform.localScale = Vector3.one;
	}

	// 色調（赤み）
	public void BeginColor(float duration)
	{
		if (goAsset == null)
			return;

		if (!IsDisplay)
			return;

		// Darkens each sprite that is not already tweening by 128/255 per channel, with a floor of
		// 0x40/255. A channel at 1.0 targets about 0.498, and one at 0.3 is clamped to about
		// 0.251. The tween then pulses between the two colours.
		foreach (UISprite sprites in goAsset.GetComponentsInChildren<UISprite>(true))
		{
			if (sprites.gameObject.GetComponent<TweenColor>() != null)
				continue;

			Color color = sprites.color;
			float v = 128.0f / 255.0f;
			color.r -= v;
			color.g -= v;
			color.b -= v;
			if (color.r < 0x40 / 255.0f) color.r = 0x40 / 255.0f;
			if (color.g < 0x40 / 255.0f) color.g = 0x40 / 255.0f;
			if (color.b < 0x40 / 255.0f) color.b = 0x40 / 255.0f;

			TweenColor tc = TweenColor.Begin(sprites.gameObject, duration, color);
			tc.style = UITweener.Style.PingPong;
		}
	}

	public void EndColor()
	{
		if (goAsset == null)
			return;

		foreach (UISprite sprites in goAsset.GetComponentsInChildren<UISprite>(true))
		{
			TweenColor tc = sprites.gameObject.GetComponent<TweenColor>();
			if (tc == null)
				continue;

			// tc.from is the colour the tween started from, so each sprite returns to its colour
			// from before BeginColor.
			sprites.color = tc.from;
			Destroy(tc);
		}
	}

	// Arrow
	public void LoadArrow(GameObject prefab)
	{
		// A null prefab or an existing arrow leaves things unchanged. The arrow sits 50 units
		// above the landmark's centre.
		if (prefab == null)
			return;
		if (goArrow != null)
			return;

		goArrow = MCUIManager.CreateChild(this.gameObject, prefab);
		NGUITools.SetLayer(goArrow, 8);// 8:TouchableUI
		goArrow.transform.localPosition = new Vector3(0.0f, 50.0f, 0.0f);
	}

	public void DestroyArrow()
	{
		if (goArrow == null)
			return;

		Destroy(goArrow);
		goArrow = null;
	}
	#endregion Effect System

	#region Utility

	public bool IsValidTime()
	{
		// Uses server time, not device time, so visibility matches the server's schedule.
		return Info.IsValidTime((ulong)MCSystem.GetUnixServerTime());
	}

	public bool IsValidLinkLandmark()
	{
		// リンクランドマークIDが出現中のランドマークと違うなら無効
		if (LinkLandmarkInfo == null || LinkLandmarkInfo.Ro.AppearLandmarkId != Info.Ro.LandmarkId)
		{
			return false;
		}
		// 敵の形態が異なるなら無効
		if (Info.Ro.LifeNow <= 0) { return false; }
		// 出現制限時間をマスタから取得
		if (Info.Template.appearance_time == 0) { return true; }
		return MCSystem.GetUnixServerTime() < (ulong)(Info.Ro.LastAppearTime + Info.Template.appearance_time);
	}

	/// <summary>
	/// タップ可能か判定
	/// </summary>
	/// <returns>
	/// true タップ可能<br/>
	/// false タップ不可能
	/// </returns>
	public bool IsTappableLandmark()
	{
		// landmark_asset_id 0x600000 is never tappable. Otherwise a tap needs a displayed landmark
		// with no cloud over it.
		if (Info.Template.landmark_asset_id == 0x600000)
		{
			return false;
		}
		if (!IsDisplay)
		{
			return false;
		}
		if (Cloud != MapView.CloudType.None)
		{
			return false;
		}

		// タップ可能
		return true;
	}

	// タップ判定
	public bool IsTap(Vector2 pos)
	{
		// pos counts as a tap when it falls in either the map rectangle or the info pin's bounds,
		// with both tested as given.
		if (this.Bound.Contains(pos))
			return true;

		if (this.infoBounds.Contains(pos))
			return true;

		return false;
	}

	#endregion Utility
}
