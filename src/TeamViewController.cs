/*
 * Drives one team's marker on the pioneer map: its walking or sleeping sprite, its unread-log
 * badge and a sibling RouteSprite that draws its route. Init must run first; it resolves world
 * info, creates the route sprite and places the marker according to team state. Each frame
 * UpdatePioneer picks a target on the route from server time, and UpdateMove walks the marker
 * toward targetPos. GetCurrentRoute turns the team's route progress ratio into a position and
 * heading on the stored polyline.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using ElbeRix.Unity;
using MIRORIA;
using MIRORIA.Net;


public class TeamViewController : MonoBehaviour {
	public GameObject goCharaWalk;
	public GameObject goCharaSleep;
	public UISprite	spriteBadge;
	public AudioClip seGetLog;

	/// チーム情報
	public TeamInfo Team {get; private set;}

	/// 現在のHP
	public int StaminaNow {
		get {
			if(Team == null) return 0;
			// Integer math truncates: stamina 250 with stamina_scale 80 gives 250 * 80 / 100 =
			// 200.
			return (Team.TeamStamina * worldInfo.stamina_scale)  / 100;
		}
	}

	/// チームが探索中か
	public bool IsPioneerNow {
		get {
			return (Team.Info.State == TeamStateType.Search) || (Team.Info.State == TeamStateType.Returning);
		}
	}

	/// <summary>
	/// The server time that marker playback has reached; during Search it advances by one each time
	/// the marker arrives, not each frame.
	/// </summary>
	UInt64 lastUpdateTime;

	RouteSprite routeSprite;
	List<Vector2> currentRoutes;

	int teamNumber;
	int currentLeaderLooksId;
	
	MapInfo mapInfo;
	Tm_pioneer_world_info_list worldInfo;

	void OnDestroy() {
		if(routeSprite!=null) {
			UnityEngine.Object.Destroy(routeSprite.gameObject);
			routeSprite = null;
		}

	}

	public void Init(TeamInfo _team, MapInfo _mapInfo, GameObject routeSpritePrefab) {
		Team = _team;
		mapInfo = _mapInfo;
		worldInfo = Array.Find(MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_world_info>().items,
		                       p => p.map_template_id == mapInfo.Ro.MapTemplateId);

		teamNumber = Team.Info.TeamNumber;
		transform.localScale = Vector3.one;
		// The marker can only be tapped while the team is in Search.
		if(collider!=null) collider.enabled = (Team.Info.State == TeamStateType.Search);

		spriteBadge.enabled = false;

		// The route sprite is created once, beside this marker under the same parent; it gets a
		// UIPanel if the prefab has none, so its depth can be set below.
		if(routeSprite == null) {
			GameObject go = UnityEngine.Object.Instantiate(routeSpritePrefab) as GameObject;

			go.transform.parent = transform.parent;
			go.transform.localScale = Vector3.one;

			var panel = go.GetComponent<UIPanel>() ;
			
			if(panel == null) {
				go.AddComponent<UIPanel>();
			}

			routeSprite = go.GetComponent<RouteSprite>();
		}

		routeSprite.transform.localPosition = new Vector3(0, 0, -20);
		// Pioneering routes draw at depth -97, all others at -85.
		routeSprite.gameObject.GetComponent<UIPanel>().depth = IsPioneerNow ? -97 : -85;

		SetEnableRouteSprite(Team.Info.State != TeamStateType.None);

		// 最初の状態は歩く状態にしておく
		SetWalk();

		lastUpdateTime = MCSystem.GetUnixServerTime();
		if(Team.Info.State == TeamStateType.None) {
			transform.localPosition = mapInfo!=null ? 
				new Vector3(mapInfo.Template.first_x, mapInfo.Template.first_y, 0) : new Vector3(80, 80, 0);
		}
		else {
			if(IsPioneerNow) {
				if(lastUpdateTime >= (UInt64)Team.Info.EndDateReal) {
					SetSleep();
				}

				SetRoute(Team.Routes);
				Vector2[] rr = GetCurrentRoute(lastUpdateTime);

				// Starts one unit behind the current route point, against the heading, so
				// UpdateMove walks onto it and sets the facing.
				transform.localPosition = rr[0] - rr[1].normalized;
				bMove = true;
				targetPos = rr[0];
				UpdateMove();
			}
		}
		// Resetting to -1 makes LoadAtlas load the leader atlas unless the looks id is itself -1.
		currentLeaderLooksId = -1;
		LoadAtlas();
	}

	public void UpdateParameters() {
		Team = TeamList.Get(teamNumber);
		LoadAtlas();
	}

	public void SetView() {
		if(collider!=null) collider.enabled = (Team.Info.State == TeamStateType.Search);
		routeSprite.gameObject.GetComponent<UIPanel>().depth = IsPioneerNow ? -97 : -85;

		SetEnableRouteSprite(Team.Info.State != TeamStateType.None);
	}

	public void SetRouteSpriteSize(int w, int h) {
		routeSprite.width = w;
		routeSprite.height  = h;
	}

	public void SetEnableRouteSprite(bool flag) {
		routeSprite.gameObject.SetActive(flag);
	}

	public void SetRoute(List<Vector2> p) {
		currentRoutes = new List<Vector2>(p);
		routeSprite.SetRoute(p);
	}

	public void SetRoute(RocPioneerRouteInfo[] routes) {
		if(routes ==null) return;

		if(routes.Length > 1) {
			// Sorts the caller's array in place by Step; arrays with zero or one entry are ignored
			// and the previous route stays.
			Array.Sort<RocPioneerRouteInfo>(routes, (a, b) => a.Step - b.Step);

			var list = new List<Vector2>();
			foreach(var r in routes) {
				list.Add(new Vector2(r.VectorX, r.VectorY));
			}
			SetRoute(list);
		}
	}

	public List<Vector2> GetRoutes() {
		// This is the sprite's vertex list, which for a two-point route also holds the inserted
		// midpoint, so it can differ from currentRoutes.
		return routeSprite.vertexList;
	}

	public void SetWalk() {
		if(goCharaWalk!=null) {
			goCharaWalk.SetActive(true);
		}
		if(goCharaSleep!=null) {
			goCharaSleep.SetActive(false);
		}
	}

	public void SetSleep() {
		if(goCharaWalk!=null) {
			goCharaWalk.SetActive(false);
		}
		if(goCharaSleep!=null) {
			goCharaSleep.SetActive(true);
		}
	}

	public void WalkToStartPos(Vector2 pos) {
		bMove = true;
		targetPos = pos;

		// マップに入る位置は右から左
		float x = -30;
		// Enters from the nearer side edge: with vector_w 1000, pos.x 600 rounds to 1 and enters
		// from x = 1030, while pos.x 400 rounds to 0 and enters from x = -30.
		if((int)(pos.x/(mapInfo.Template.vector_w) + 0.5f) > 0) x = mapInfo.Template.vector_w + 30;

		var y = pos.y + UnityEngine.Random.Range (-100f, 100f);
		transform.localPosition = new Vector2 (x, y);
		SetWalk();
	}

	/// 旅立つ感じに歩いてフェードアウト
	public void StartOut() {
		bMove = true;
		targetPos = transform.localPosition;

		// 戻る位置は左から右
		float x = -30;
		// Uses the same edge rule as WalkToStartPos, but from the current position, and walks out
		// instead of in.
		if((int)(targetPos.x/(mapInfo.Template.vector_w) + 0.5f) > 0) x = mapInfo.Template.vector_w + 30;

		var y = targetPos.y + UnityEngine.Random.Range (-100f, 100f);
		targetPos = new Vector2 (x, y);
		SetWalk();
	}

	public void SetRouteSpriteCollision(Dictionary<int, LandmarkView> landmarks) {
		var t = MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_landmark_info>();
		if(t == null) return;

		var bounds = new List<Bounds>();

		foreach(var v in landmarks.Values) {
			var info = v.Info;

			if(info == null) continue;
			if(v.IsDisplay == false) continue;

			// Each landmark box is inset by 4 on every side, and its center is truncated to whole
			// units.
			var pos = new Vector2(info.PointTemplate.position_x + info.PointTemplate.collision_x + 4,
			                      info.PointTemplate.position_y + info.PointTemplate.collision_y + 4);

			var size = new Vector2(
				info.PointTemplate.collision_w - 8, 
			                  info.PointTemplate.collision_h - 8);
			var center = pos + (size * 0.5f);
			center.x = (int)center.x;
			center.y = (int)center.y;

			bounds.Add( new Bounds(center, size));
		}
		routeSprite.SetCollision(bounds);
	}


	#region Mono Behaviour
	void Update() {
		UpdatePioneer();
		UpdateMove();
	}

	void UpdatePioneer() {
		// Outside Search the badge is hidden and the cloud checks are skipped.
		if(Team.Info.State != TeamStateType.Search) {
			spriteBadge.enabled = false;
			return;
		}

		var time = MCSystem.GetUnixServerTime();
		// Once the end time passes, the marker snaps to the route's final point and sleeps.
		if(time >= (UInt64)Team.Info.EndDateReal) {
			var tt = GetCurrentRoute(time);

			SetSleep();

			bMove = false;
			transform.localPosition = tt[0];
		}
		else {

			if(bMove == false) {
				// 行動開始の前後関係でずれていたら１フレーム分時間さかのぼって修正する
				if(lastUpdateTime < (UInt64)Team.Info.StartDate ) {
					lastUpdateTime = (UInt64)Team.Info.StartDate;
				}

				// 最後に再生した時間と現在時間を比較して１フレーム分の時間を足して表示させる
				lastUpdateTime += 1;
				if(lastUpdateTime > time) lastUpdateTime = time;

				var rr = GetCurrentRoute(lastUpdateTime);

				targetPos = rr[0];
				bMove = true;
			}

			var b = Team.IsExistUnreadLog(time);
			// The sound plays only when the badge turns on, not while it stays on.
			if(!spriteBadge.enabled && b) {
				NGUITools.PlaySound(seGetLog);
			}
			spriteBadge.enabled = b;
		}

		UpdateCloudOpen(time);
	}

	void UpdateCloudOpen(UInt64 time) {
		if(OnCloudOpen == null) return;
		if(Team.CloudQueues == null) return;
		
		// Runs on every Search frame for each queue entry whose StartDate has been reached, for as
		// long as that entry remains in CloudQueues.
		foreach(var q in Team.CloudQueues) {
			if(time >= (UInt64)q.StartDate) {
				OnCloudOpen(q.LandmarkIndex);
			}
		}
	}

	bool bMove;
	Vector2 targetPos;

	void UpdateMove() {
		if(bMove == false) return;

		var p = transform.localPosition;
		var v = new Vector2(targetPos.x-p.x, targetPos.y-p.y);
		if(v.magnitude < 0.1f) {
			bMove = false;
			return;
		}

		var scale = transform.localScale;
		// Flips the sprite to face the direction of travel; purely vertical movement keeps the
		// last facing.
		if(v.x > 0) { 
			scale.x = 1.0f;
		}
		else if(v.x < 0) {
			scale.x = -1.0f;
		}
		transform.localScale = scale;
		v.Normalize();

		// The marker moves 128 units per second.
		var dp = v * 128 * Time.deltaTime;
		transform.localPosition = new Vector3(
			p.x + dp.x,
			p.y + dp.y
		);

		var n = new Vector2(targetPos.x-transform.localPosition.x, targetPos.y-transform.localPosition.y).normalized;
		// If the step overshot, the direction to the target has reversed, so the marker snaps onto
		// it.
		if(Vector2.Dot (v, n) <= 0) {
			transform.localPosition = targetPos;
			bMove = false;
			return;
		}
	}
	#endregion

	/// <summary>
	/// Returns a two-element array: the position, then the heading of the segment that holds it.
	/// </summary>
	public Vector2[] GetCurrentRoute(UInt64 time) {
		Vector2 dir = Vector2.zero;
		if(currentRoutes == null || currentRoutes.Count < 1) return new Vector2[]{Vector2.zero, dir};
		
		var r = Team.GetPioneerRouteRatio(time);
		
		if(r <= 0) {
			if(currentRoutes.Count > 1) dir = currentRoutes[1] - currentRoutes[0];
			return new Vector2[]{currentRoutes[0], dir};
		}
		else if(r >= 1) {
			if(currentRoutes.Count > 1) dir = currentRoutes[currentRoutes.Count-1] - currentRoutes[currentRoutes.Count-2];
			
			return new Vector2[]{currentRoutes[currentRoutes.Count-1], dir};
		}
		
		// Example: points (0,0), (10,0), (10,10) with ratio 0.75 give 20 * 0.75 = 15; the first
		// segment uses 10, leaving 5 on the second, so the result is position (10,5) with heading
		// (0,10).
		float total = 0;
		for(int i=0; i<currentRoutes.Count-1; ++i) {
			total += (currentRoutes[i+1] - currentRoutes[i]).magnitude;
		}
		
		total *= r;
		for(int i=0; i<currentRoutes.Count-1; ++i) {
			var dirWork = (currentRoutes[i+1] - currentRoutes[i]);
			var d = dirWork.magnitude;
			
			if((total-d) <= 0) {
				dir = dirWork;
				return new Vector2[]{currentRoutes[i] + dirWork.normalized * total, dir};
			}
			
			total -= d;
		}
		
		return new Vector2[]{Vector2.zero, Vector2.zero};
	}

	#region UI Event
	/// TeamViewのタップハンドラ
	public Action<TeamInfo> OnTapTeam;
	void OnClick() {
		if(OnTapTeam != null) OnTapTeam(Team);
	}

	/// 地図上の雲が開いた発生するイベント。現在の時間に合わせて編成情報で更新する
	public Action<int> OnCloudOpen = null;
	#endregion

	#region Load Atlas
	private void LoadAtlas()
	{
		if (currentLeaderLooksId == Team.Info.LeaderUnitLooksId) {
			return;
		}
		currentLeaderLooksId = Team.Info.LeaderUnitLooksId;

		var spriteWalk			= goCharaWalk.GetComponent<UISprite>();
		var spriteSleep			= goCharaSleep.GetComponent<UISprite>();

		// The bundle name is the looks id as eight hex digits; a failed load, or a bundle without
		// a UIAtlas, leaves both sprites' atlas unchanged.
		MIRORIAApp.UnitAssetManager.Load(Team.Info.LeaderUnitLooksId.ToString("x8"), (UnityEngine.Object bundle, bool isError) => {
			if (bundle == null || isError) {
				return;
			}

			var atlas = (bundle as GameObject).GetComponent<UIAtlas>();
			if (atlas == null) {
				return;
			}
			UISpriteAnimation anim = null;

			if (spriteWalk != null) {
				spriteWalk.atlas		= atlas;
				anim = spriteWalk.GetComponent<UISpriteAnimation>();
				if (anim != null) {
					anim.RebuildSpriteList();
				}
			}

			if (spriteSleep != null) {
				spriteSleep.atlas		= atlas;
				anim = spriteSleep.GetComponent<UISpriteAnimation>();
				if (anim != null) {
					anim.RebuildSpriteList();
				}
			}
		});
	}
	#endregion Load Atlas
}
