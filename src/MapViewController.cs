using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;
using ElbeRix.Unity;

/// <summary>
/// 開拓マップの画面。マップ(MapView)とそのカメラ、マップ上の部隊とルート、サイドメニューを持つ。
/// In pioneer mode the landmarks tapped one after another make the route of the selected team,
/// starting at the map's entry point; the start button sends it (PIONEER_START).
/// </summary>
public class MapViewController : MCView
{
	public enum ControllMode
	{
		View,		// 見るだけ
		Pioneer,	// 出撃する部隊のルートを選ぶ
	}

	// ランドマークが使うPrefab
	public GameObject lmInfoPrefab;
	public GameObject[] cloudPrefabs;			// MapView.CloudType の Half, All の順
	public GameObject[] unlockPrefabs;			// LandmarkView.UnlockPrefabType の順
	public GameObject hiddenLmHintPrefab;
	public GameObject enemyHpPrefab;
	public GameObject ruinTimerPrefab;
	public GameObject landmarkArrowPrefab;		// ルートに選べるランドマークの矢印

	// マップ上の部隊とルート
	public GameObject teamViewPrefab;
	public GameObject routeSpritePrefab;

	public Camera mapCamera;
	public MapMenuViewController mapMenuVC;

	// ルートビュー(デバッグ)を表示するか
	public static bool IsRouteView = false;

	public Action<TeamInfo> OnTapTeam;
	public Action<RocFoodInfo> OnStart;
	public Action<TeamInfo> OnFinishPioneer;
	public Action<LandmarkInfo> OnTapLandmark;
	public Action OnTapMenuStartButton;

	public Camera MapCamera { get { return mapCamera; } }

	// カメラの拡大率(1 で画面の1ドットがマップの1)
	public float cameraScale
	{
		get { return mapCamera.orthographicSize / (MCCameraResizer2D.ScreenSize.y * 0.5f); }
	}

	// 画面でマップが見えている範囲の大きさと、画面の中心からの位置
	public Vector2 ViewSize { get; set; }
	public Vector2 ViewCenter { get; set; }

	public int CurrentMapId { get; private set; }
	public int CurrentTeamNumber { get; private set; }
	public MapInfo MapInfo { get; private set; }
	public Dictionary<int, LandmarkView> LandmarkViews { get { return mapView == null ? null : mapView.LandmarkViews; } }

	// ランドマークを読み終わったか
	public bool IsReady { get; private set; }
	// false の間はタップを受けない
	public bool IsEnabled { get; set; }
	public ControllMode Mode { get; private set; }

	MapView mapView;
	Dictionary<int, TeamViewController> teamViews = new Dictionary<int, TeamViewController>();
	List<Vector2> routes = new List<Vector2>();		// 出撃前の部隊のルート(最初が出発点)
	GameObject goRouteView;
	int finishedEndDate;

	// ボタンと押された時に呼ぶ関数
	static readonly string[,] kButtons = {
		{ "StartButton",	"OnClickStart" },
		{ "CancelButton",	"OnClickCancel" },
		{ "ReturnButton",	"OnClickReturn" },
		{ "AreaButton",		"OnClickArea" },
		{ "TeamEditButton",	"OnClickTeamEdit" },
		{ "LogButton",		"OnClickLog" },
		{ "ProgressButton",	"OnClickProgress" },
		{ "WithdrawButton",	"OnClickWithdraw" },
	};

	Action returnDelegate;
	Action areaDelegate;
	Action teamEditDelegate;
	Action<TeamInfo> logDelegate;
	Action progressDelegate;
	Action withdrawDelegate;

	void Awake()
	{
		InitInternalButton();
		InitInternalSysFontLabel();

		// The buttons show once the scene hands their delegates, the route buttons in pioneer mode.
		for (int i = 0; i < kButtons.GetLength(0); i++)
		{
			UIButtonMessage button = Buttons[kButtons[i, 0]];
			button.target = gameObject;
			button.functionName = kButtons[i, 1];
			button.gameObject.SetActive(false);
		}

		mapMenuVC.OnSelect = OnSelectMenuTeam;
		mapMenuVC.OnSelectTeamEdit = (int teamNumber) => { OnClickTeamEdit(); };
	}

	void Update()
	{
		if (goRouteView != null && goRouteView.activeSelf != IsRouteView)
			goRouteView.SetActive(IsRouteView);

		CheckFinishPioneer();
	}

	void SetButtonActive(string name, bool flag)
	{
		Buttons[name].gameObject.SetActive(flag);
	}

	#region 初期化
	/// <summary>
	/// Builds the map view for the map and shows the teams exploring it; teamNumber is the team in
	/// focus, -1 for none. IsReady turns true once the landmarks have loaded.
	/// </summary>
	public void Init(int mapId, int teamNumber)
	{
		CurrentMapId = mapId;
		MapInfo = MapList.Get(mapId);
		IsReady = false;
		Mode = ControllMode.View;

		SysFontLabels["Label_MapName"].Text = Localization.Localize("MAP_NAME_" + mapId.ToString("x8"));

		if (mapView != null)
			Destroy(mapView.gameObject);
		GameObject go = NGUITools.AddChild(gameObject);
		go.name = "MapView";
		// Init runs before the view's Start, which loads the landmarks.
		mapView = go.AddComponent<MapView>();
		mapView.Init(mapId, this);
		mapView.DidLoadLandmarks = OnLoadLandmarks;
		mapView.OnChangeDisplayLandmark = OnChangeDisplayLandmark;
		goRouteView = null;

		mapCamera.orthographicSize = MCCameraResizer2D.ScreenSize.y * 0.5f;

		mapMenuVC.Init(mapId);
		InitTeam(teamNumber);
	}

	/// <summary>
	/// マップを探検している部隊を置き直す
	/// </summary>
	public void InitTeam(int teamNumber)
	{
		CurrentTeamNumber = teamNumber;
		routes.Clear();
		finishedEndDate = 0;

		foreach (TeamViewController view in teamViews.Values)
		{
			Destroy(view.gameObject);
		}
		teamViews.Clear();

		foreach (TeamInfo team in TeamList.GetAll())
		{
			if (team.Info == null || team.Info.MapTemplateId != CurrentMapId) continue;
			if (team.Info.State != PioneerState.Play && team.Info.State != PioneerState.End) continue;
			CreateTeamView(team);
		}
	}

	TeamViewController CreateTeamView(TeamInfo team)
	{
		TeamViewController view = MCUIManager.CreateChildWithComponent<TeamViewController>(mapView.gameObject, teamViewPrefab);
		view.Init(team, MapInfo, routeSpritePrefab);
		view.OnTapTeam = OnTapTeamView;
		view.OnCloudOpen = mapView.CloudOpen;
		if (IsReady)
			view.SetRouteSpriteCollision(mapView.LandmarkViews);
		teamViews[team.Info.TeamNumber] = view;
		return view;
	}

	void OnLoadLandmarks()
	{
		foreach (LandmarkView lv in mapView.LandmarkViews.Values)
		{
			// ランドマークのタップはこの画面で受ける
			UIButtonMessage button = lv.gameObject.AddComponent<UIButtonMessage>();
			button.target = gameObject;
			button.functionName = "OnClickLandmark";
		}

		foreach (TeamViewController view in teamViews.Values)
		{
			view.SetRouteSpriteCollision(mapView.LandmarkViews);
		}

		if (Mode == ControllMode.Pioneer)
			StartLandmarkSelect();

		IsReady = true;
	}

	void OnChangeDisplayLandmark(LandmarkView lv)
	{
		foreach (TeamViewController view in teamViews.Values)
		{
			view.SetRouteSpriteCollision(mapView.LandmarkViews);
		}
	}

	/// <summary>
	/// 表示を最新のマップと部隊の情報にする
	/// </summary>
	public void UpdateParameters()
	{
		MapInfo = MapList.Get(CurrentMapId);
		if (mapView != null && MapInfo != null)
			mapView.UpdateParameters();

		foreach (TeamViewController view in teamViews.Values)
		{
			view.UpdateParameters();
		}
		UpdateMenu();
	}
	#endregion

	#region モード
	/// <summary>
	/// 見るだけのモード
	/// </summary>
	public void StartViewMode()
	{
		Mode = ControllMode.View;
		SetButtonActive("StartButton", false);
		SetButtonActive("CancelButton", false);
		if (mapView != null)
			mapView.EndLandmarkSelectMode();
	}

	/// <summary>
	/// 出撃する部隊のルートを選ぶモード
	/// </summary>
	public void StartPioneerMode()
	{
		// The scene opens the map for route choosing by this call alone.
		IsEnabled = true;
		Mode = ControllMode.Pioneer;
		SetButtonActive("StartButton", true);
		SetButtonActive("CancelButton", true);
		if (IsReady)
			StartLandmarkSelect();
	}

	void StartLandmarkSelect()
	{
		List<LandmarkInfo> enables = new List<LandmarkInfo>();
		foreach (LandmarkView lv in mapView.LandmarkViews.Values)
		{
			if (lv.IsTappableLandmark())
				enables.Add(lv.Info);
		}
		mapView.StartLandmarkSelectMode(enables, landmarkArrowPrefab);
	}

	/// <summary>
	/// Selects the team to send out. A team not out yet walks in to the map's entry point, where
	/// its route starts.
	/// </summary>
	public void OnSelectTeam(int teamNumber, Action callback)
	{
		CurrentTeamNumber = teamNumber;
		routes.Clear();

		TeamInfo team = TeamList.Get(teamNumber);
		if (mapView != null && team != null && team.Info != null && team.Info.State != PioneerState.Play && team.Info.State != PioneerState.End)
		{
			TeamViewController view;
			if (!teamViews.TryGetValue(teamNumber, out view))
				view = CreateTeamView(team);

			Vector2 start = StartPoint();
			routes.Add(start);
			view.WalkToStartPos(start);
			view.SetRoute(routes);
			if (IsReady)
				mapView.SetLandmarkScaling(routes);
		}

		UpdateMenu();
		if (callback != null)
			callback();
	}

	Vector2 StartPoint()
	{
		if (MapInfo == null || MapInfo.Template == null)
			return Vector2.zero;
		return new Vector2(MapInfo.Template.first_x, MapInfo.Template.first_y);
	}

	/// <summary>
	/// Adds the landmark to the route, unless the team's stamina cannot walk that far.
	/// </summary>
	void AddRoute(LandmarkView lv)
	{
		TeamViewController view;
		if (routes.Count <= 0 || !teamViews.TryGetValue(CurrentTeamNumber, out view))
			return;

		// The route runs through the middle of the landmark's event area.
		Vector2 pos = lv.Bound.center;
		float length = (pos - routes[routes.Count - 1]).magnitude;
		for (int i = 1; i < routes.Count; i++)
		{
			length += (routes[i] - routes[i - 1]).magnitude;
		}
		if (length > view.StaminaNow)
			return;

		routes.Add(pos);
		view.SetRoute(routes);
		mapView.SetLandmarkScaling(routes);
	}

	// ルートを出発点だけに戻す
	void OnClickCancel()
	{
		TeamViewController view;
		if (!IsEnabled || routes.Count <= 1 || !teamViews.TryGetValue(CurrentTeamNumber, out view))
			return;

		routes.RemoveRange(1, routes.Count - 1);
		view.SetRoute(routes);
		mapView.SetLandmarkScaling(routes);
	}

	// 出撃
	void OnClickStart()
	{
		if (!IsEnabled || Mode != ControllMode.Pioneer || routes.Count < 2)
			return;

		TeamInfo team = TeamList.Get(CurrentTeamNumber);
		if (team == null)
			return;

		StartCoroutine(ReqPioneerStart(team));
	}

	/// <summary>
	/// Sends the team out on the route; the route points go as two comma separated lists of x and
	/// y, in route order. On success the team walks its route and OnStart gets the food spent.
	/// </summary>
	IEnumerator ReqPioneerStart(TeamInfo team)
	{
		IsEnabled = false;
		UICamera.allowInput = false;

		StringBuilder x = new StringBuilder();
		StringBuilder y = new StringBuilder();
		for (int i = 0; i < routes.Count; i++)
		{
			if (i > 0)
			{
				x.Append(",");
				y.Append(",");
			}
			x.Append((int)routes[i].x);
			y.Append((int)routes[i].y);
		}

		ReqApiPioneerStart req = NetCommand.REQ_API_PIONEER_START.ToRequest() as ReqApiPioneerStart;
		req.team_no = team.Info.TeamNumber;
		req.map_template_id = CurrentMapId;
		req.vector_x = x.ToString();
		req.vector_y = y.ToString();
		req.Connect();
		while (req.IsConnecting) yield return null;

		if (req.Response.IsError)
		{
			UICamera.allowInput = true;
			IsEnabled = true;
			yield break;
		}

		// The reply has put the team in its exploring state; its view is made again to walk the
		// route.
		team.SetRoute(routes);
		TeamViewController view;
		if (teamViews.TryGetValue(team.Info.TeamNumber, out view))
			Destroy(view.gameObject);
		CreateTeamView(team);
		routes.Clear();

		StartViewMode();
		UpdateMenu();

		RocFoodInfo foodInfo = null;
		if (req.Response.Result.ContainsKey(ServerClassCode.RocFoodInfo))
			foodInfo = req.Response.Result[ServerClassCode.RocFoodInfo] as RocFoodInfo;

		UICamera.allowInput = true;
		IsEnabled = true;
		if (OnStart != null)
			OnStart(foodInfo);
	}

	/// <summary>
	/// The team is gone from the map: it walks off the map without its route.
	/// </summary>
	public void StartTeamOut()
	{
		TeamViewController view;
		if (!teamViews.TryGetValue(CurrentTeamNumber, out view))
			return;

		view.SetEnableRouteSprite(false);
		view.StartOut();
	}

	// 探検中の部隊が帰り着いたら知らせる(一度だけ)
	// The tutorial finishes its runs itself (it clears this callback, which the map sets again on
	// its return from the log): no notice while it plays.
	void CheckFinishPioneer()
	{
		if (!IsReady || !IsEnabled || OnFinishPioneer == null || TutorialController.IsPlayingTutorial)
			return;

		TeamInfo team = TeamList.Get(CurrentTeamNumber);
		if (team == null || team.Info == null || team.Info.State != PioneerState.Play || team.Info.MapTemplateId != CurrentMapId)
			return;
		if (MCSystem.GetUnixServerTime() < (ulong)team.Info.EndDateReal || finishedEndDate == team.Info.EndDateReal)
			return;

		finishedEndDate = team.Info.EndDateReal;
		OnFinishPioneer(team);
	}

	/// <summary>
	/// The landmark's base opens: the camera goes to it, the effect plays there and the landmark
	/// shows its new state.
	/// </summary>
	public void PlayUnlockLandmark(int landmarkId, GameObject prefab, Action callback)
	{
		StartCoroutine(_PlayUnlockLandmark(landmarkId, prefab, callback));
	}

	IEnumerator _PlayUnlockLandmark(int landmarkId, GameObject prefab, Action callback)
	{
		LandmarkView lv = mapView == null ? null : mapView.GetLandmarkViewById(landmarkId);
		if (lv != null)
		{
			bool bFinished = false;
			ScrollCameraLandmark(landmarkId, () => { bFinished = true; });
			while (!bFinished) yield return null;

			GameObject go = MCUIManager.CreateChild(lv.gameObject, prefab);
			NGUITools.SetLayer(go, 8);// 8:TouchableUI
			Animation anm = go.GetComponentInChildren<Animation>();
			if (anm != null)
			{
				while (anm.isPlaying) yield return null;
			}
			Destroy(go);

			MapInfo = MapList.Get(CurrentMapId);
			lv.UpdateParameters(MapInfo.GetLandmark(lv.Info.Ro.LandmarkIndex));
		}

		if (callback != null)
			callback();
	}
	#endregion

	#region タップ
	void OnClickLandmark(GameObject go)
	{
		if (!IsEnabled)
			return;

		LandmarkView lv = go.GetComponent<LandmarkView>();
		if (lv == null || !lv.IsTappableLandmark())
			return;

		// While a team waits to go out, landmarks make its route; otherwise they show their detail.
		if (Mode == ControllMode.Pioneer && routes.Count > 0)
		{
			AddRoute(lv);
			return;
		}

		if (OnTapLandmark != null)
			OnTapLandmark(lv.Info);
	}

	void OnTapTeamView(TeamInfo team)
	{
		if (!IsEnabled)
			return;

		if (OnTapTeam != null)
			OnTapTeam(team);
	}

	/// <summary>
	/// A team chosen in the side menu becomes the current team, on its own map when it is out
	/// exploring another one; the scene then sets the screen for it.
	/// </summary>
	void OnSelectMenuTeam(int teamNumber)
	{
		if (!IsEnabled)
			return;

		TeamInfo team = TeamList.Get(teamNumber);
		if (team == null || team.Info == null || team.Info.State == TeamStateType.None)
			return;

		if ((team.Info.State == PioneerState.Play || team.Info.State == PioneerState.End) && team.Info.MapTemplateId != CurrentMapId)
			Init(team.Info.MapTemplateId, teamNumber);
		else
			CurrentTeamNumber = teamNumber;

		SetMenuWindow(false);
		if (OnTapMenuStartButton != null)
			OnTapMenuStartButton();
	}

	void OnClickReturn()
	{
		if (IsEnabled && returnDelegate != null)
			returnDelegate();
	}

	void OnClickArea()
	{
		if (IsEnabled && areaDelegate != null)
			areaDelegate();
	}

	void OnClickTeamEdit()
	{
		if (IsEnabled && teamEditDelegate != null)
			teamEditDelegate();
	}

	void OnClickLog()
	{
		if (IsEnabled && logDelegate != null)
			logDelegate(TeamList.Get(CurrentTeamNumber));
	}

	void OnClickProgress()
	{
		if (progressDelegate != null)
			progressDelegate();
	}

	void OnClickWithdraw()
	{
		if (withdrawDelegate != null)
			withdrawDelegate();
	}
	#endregion

	#region ボタンとメニュー
	// A button shows only while it has a delegate.
	public void SetReturnDelegate(Action del)
	{
		returnDelegate = del;
		SetButtonActive("ReturnButton", del != null);
	}

	public void SetAreaDelegate(Action del)
	{
		areaDelegate = del;
		SetButtonActive("AreaButton", del != null);
	}

	public void SetTeamEditDelegate(Action del)
	{
		teamEditDelegate = del;
		SetButtonActive("TeamEditButton", del != null);
	}

	public void SetLogDelegate(Action<TeamInfo> del)
	{
		logDelegate = del;
		SetButtonActive("LogButton", del != null);
	}

	public void SetProgressDelegate(Action del)
	{
		progressDelegate = del;
		SetButtonActive("ProgressButton", del != null);
	}

	public void SetWithdrawDelegate(Action del)
	{
		withdrawDelegate = del;
		SetButtonActive("WithdrawButton", del != null);
	}

	public void SetLogHelpTextDisp(bool flag)
	{
		SysFontLabels["LogHelpText"].gameObject.SetActive(flag);
	}

	public void SetSideMenuHelpTextDisp(bool flag)
	{
		SysFontLabels["SideMenuHelpText"].gameObject.SetActive(flag);
	}

	// サイドメニューの表示
	public void SetMenuDisp(bool flag)
	{
		mapMenuVC.gameObject.SetActive(flag);
	}

	// サイドメニューを開く/閉じる
	public void SetMenuWindow(bool flag)
	{
		mapMenuVC.SetWindow(flag);
	}

	public void UpdateMenu()
	{
		// The menu is filled by Init.
		if (mapView != null)
			mapMenuVC.UpdateParameter();
	}
	#endregion

	#region カメラ
	/// <summary>
	/// Moves the camera and keeps the visible part inside the map (0..vector_w, 0..vector_h); a
	/// map smaller than the view stays centred.
	/// </summary>
	public void ScrollCamera(Vector2 move)
	{
		Vector3 pos = mapCamera.transform.localPosition;
		pos.x += move.x;
		pos.y += move.y;

		if (MapInfo != null && MapInfo.Template != null)
		{
			float scale = cameraScale;
			pos.x = ClampView(pos.x, MapInfo.Template.vector_w, ViewCenter.x * scale, ViewSize.x * scale);
			pos.y = ClampView(pos.y, MapInfo.Template.vector_h, ViewCenter.y * scale, ViewSize.y * scale);
		}
		mapCamera.transform.localPosition = pos;
	}

	// The visible range is [pos + center - size/2, pos + center + size/2].
	static float ClampView(float pos, float mapSize, float center, float size)
	{
		if (mapSize <= size)
			return mapSize * 0.5f - center;
		return Mathf.Clamp(pos, size * 0.5f - center, mapSize - size * 0.5f - center);
	}

	// pos を見えている範囲の中心に置くカメラの位置
	Vector3 CameraPosition(Vector2 pos)
	{
		float scale = cameraScale;
		return new Vector3(pos.x - ViewCenter.x * scale, pos.y - ViewCenter.y * scale, mapCamera.transform.localPosition.z);
	}

	/// <summary>
	/// Centres the view on the current team: the start of the route of a team about to go out,
	/// else the team on the map, else the map's entry point.
	/// </summary>
	public void CenteredCurrentTeam()
	{
		Vector2 pos = StartPoint();
		TeamViewController view;
		if (routes.Count > 0)
			pos = routes[0];
		else if (teamViews.TryGetValue(CurrentTeamNumber, out view))
			pos = view.transform.localPosition;

		mapCamera.transform.localPosition = CameraPosition(pos);
		ScrollCamera(Vector2.zero);
	}

	public void ScrollCameraLandmark(int landmarkId, Action callback)
	{
		LandmarkView lv = mapView == null ? null : mapView.GetLandmarkViewById(landmarkId);
		if (lv == null)
		{
			if (callback != null)
				callback();
			return;
		}

		TweenCamera(CameraPosition(lv.transform.localPosition), mapCamera.orthographicSize, callback);
	}

	public void TweenCamera(Vector3 pos, float orthographicSize, Action callback)
	{
		StartCoroutine(_TweenCamera(pos, orthographicSize, callback));
	}

	IEnumerator _TweenCamera(Vector3 pos, float orthographicSize, Action callback)
	{
		// Each step keeps the camera inside the map.
		TweenMapCamera tween = TweenMapCamera.Begin(0.5f, mapCamera, pos, orthographicSize, () => {
			ScrollCamera(Vector2.zero);
		});
		while (tween.enabled) yield return null;

		if (callback != null)
			callback();
	}
	#endregion

	#region ルートビュー(デバッグ)
	/// <summary>
	/// Fetches the last num routes sent on this map and draws them while IsRouteView is on.
	/// </summary>
	public void ReqRouteList(int num)
	{
		StartCoroutine(_ReqRouteList(num));
	}

	IEnumerator _ReqRouteList(int num)
	{
		ReqApiPioneerGetRouteListTmp req = NetCommand.REQ_API_PIONEER_GET_ROUTE_LIST_TMP.ToRequest() as ReqApiPioneerGetRouteListTmp;
		req.map_template_id = CurrentMapId;
		req.offset = 0;
		req.num = num;
		req.Connect();
		while (req.IsConnecting) yield return null;

		if (goRouteView != null)
			Destroy(goRouteView);
		goRouteView = null;
		if (req.Response.IsError || mapView == null || !req.Response.Result.ContainsKey(ServerClassCode.RocPioneerRouteList))
			yield break;

		goRouteView = NGUITools.AddChild(mapView.gameObject);
		goRouteView.name = "RouteView";

		// The points come route by route, each route starting again at step 0.
		RocPioneerRouteList list = req.Response.Result[ServerClassCode.RocPioneerRouteList] as RocPioneerRouteList;
		List<Vector2> route = new List<Vector2>();
		foreach (RocPioneerRouteInfo info in list.PioneerRouteList)
		{
			if (info.Step == 0)
			{
				AddRouteView(route);
				route = new List<Vector2>();
			}
			route.Add(new Vector2(info.VectorX, info.VectorY));
		}
		AddRouteView(route);
		goRouteView.SetActive(IsRouteView);
	}

	void AddRouteView(List<Vector2> route)
	{
		if (route.Count < 2)
			return;

		RouteSprite sprite = MCUIManager.CreateChildWithComponent<RouteSprite>(goRouteView, routeSpritePrefab);
		sprite.SetRoute(route);
	}
	#endregion
}
