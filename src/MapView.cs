/*
 * Builds and manages the landmark objects of one map. Init must run before Start, because Start's
 * LoadLandmarks clears the dictionary that Init creates. LoadLandmarks rebuilds the landmark root,
 * creates a LandmarkView for each landmark one at a time, waits for each asset load and then
 * raises DidLoadLandmarks. LandmarkViews is keyed by landmark index, while lookups by landmark id
 * scan every view. The other methods drive the views for refresh, cloud opening, select mode with
 * scaling and arrows, and route highlighting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapView : MonoBehaviour
{
	// ランドマークの読み込みが終わったとき
	public System.Action DidLoadLandmarks;
	
	// Startが終わった時
	public System.Action DidStart;
	
	// 表示しているランドマークが変わったとき
	public System.Action<LandmarkView> OnChangeDisplayLandmark;

	public enum CloudType
	{
		None = 0,
		Half,
		All,
	}

	// マップのサイズ
	public static readonly int PaddingTop = 185;
	public static readonly int PaddingBottom = 145;

	/// <summary>
	/// Keyed by LandmarkIndex; a later view with the same index replaces the earlier entry.
	/// </summary>
	public Dictionary<int, LandmarkView> LandmarkViews
	{
		get;
		private set;
	}

	int map_id;
	Transform transLandmarkRoot;
	MapViewController mapVC;

	public void Init(int _map_id, MapViewController ctrl)
	{
		map_id = _map_id;
		mapVC = ctrl;
		LandmarkViews = new Dictionary<int, LandmarkView>();
	}
	
	// Use this for initialization
	void Start ()
	{
		// DidStart fires before any landmark is created.
		if(DidStart != null)
		{
			DidStart();
		}
		StopCoroutine("LoadLandmarks");
		StartCoroutine("LoadLandmarks");
	}
	
	IEnumerator LoadLandmarks()
	{
		if(transLandmarkRoot != null)
		{
			// A previous root and all its landmark objects are destroyed before a new root is
			// built.
			Destroy(transLandmarkRoot.gameObject);
		}
		
		transLandmarkRoot = new GameObject("Landmark").transform;
		transLandmarkRoot.parent = transform;
		LandmarkViews.Clear();

		var map = MIRORIA.MapList.Get(map_id);
		if(map != null && map.Landmarks != null)
		{
			foreach( var info in map.Landmarks)
			{
				// Landmarks load in order, and each waits for its asset before the next begins.
				yield return StartCoroutine(LoadLandmark(info));
			}
		}
		
		if(DidLoadLandmarks != null)
		{
			DidLoadLandmarks();
		}
	}
	
	IEnumerator LoadLandmark(MIRORIA.LandmarkInfo info)
	{
		if(info != null)
		{
			var landmarkObj = new GameObject(info.Ro.LandmarkId.ToString("x8"));
			landmarkObj.transform.parent = transLandmarkRoot;
			landmarkObj.transform.localScale = Vector3.one;
			landmarkObj.transform.localPosition = new Vector3((float)info.PointTemplate.position_x, (float)info.PointTemplate.position_y, 0f);
			var v = landmarkObj.AddComponent<LandmarkView>();
			v.Init(info, mapVC);
			v.OnChangeDisplay = OnChangeDisplayLandmark;
			LandmarkViews[v.Info.Ro.LandmarkIndex] = v;

			// The bundle key is "landmark/" plus the asset id as eight hex digits, so id 102 gives
			// "landmark/00000066".
			var assetId = GetLandmarkAssetId(v.Info);
			bool isLoaded = false;
			MIRORIAApp.MapAssetManager.Load("landmark/" + assetId.ToString("x8"), (bundle, isError) =>
			{
				// Set before any check, so the wait loop below ends even on an error or a
				// destroyed object.
				isLoaded = true;
				if(isError || bundle == null)
				{
					return;
				}
			
				// オブジェクトがもういない場合は何もしない
				if(!landmarkObj)
				{
					return;
				}

				var assetInstance = Instantiate(bundle) as GameObject;
				var panel = assetInstance.GetComponent<UIPanel>();
				if(panel != null)
				{
					Destroy(panel);
				}
			
				v.SetAsset(assetInstance);
				NGUITools.SetLayer(landmarkObj, 8);
			});
			// Polls once per frame until the load callback has run.
			while(!isLoaded)
			{
				yield return null;
			}
		}
	}

	public LandmarkView GetLandmarkViewById(int landmark_id)
	{
		// Linear scan, because the dictionary is keyed by index rather than id; returns the first
		// match or null.
		foreach( var obj in LandmarkViews.Values)
		{
			if(obj.Info.Ro.LandmarkId == landmark_id)
			{
				return obj;
			}
		}
		return null;
	}

	public void UpdateParameters()
	{
		var mapInfo = MIRORIA.MapList.Get(map_id);
		
		// Views are collected first and destroyed afterwards, because the dictionary is being
		// enumerated; the destroyed views are then removed from LandmarkViews.
		var deleteObjs = new List<KeyValuePair<int, LandmarkView>>();
		foreach(var kv in LandmarkViews)
		{
			// Each view is refreshed from the map's landmark with the same index, and a false
			// result marks it for removal.
			var r = kv.Value.UpdateParameters(mapInfo.GetLandmark(kv.Key));
			if(!r)
			{
				deleteObjs.Add(kv);
			}
		}
		foreach(var kv in deleteObjs)
		{
			LandmarkViews.Remove(kv.Key);
			Destroy(kv.Value.gameObject);
		}
	}

	public void CloudOpen(int landmarkIndex)
	{
		// Unknown indexes and landmarks with no cloud are ignored.
		if(!LandmarkViews.ContainsKey(landmarkIndex))
		{
			return;
		}
		
		var lv = LandmarkViews[landmarkIndex];
		
		if(lv.Cloud == CloudType.None)
		{
			return;
		}
		
		lv.OpenCloud();
	}
	
	public void StartLandmarkSelectMode(List<MIRORIA.LandmarkInfo> enableLandmarks, GameObject arrowPrefab)
	{
		foreach(var info in enableLandmarks)
		{
			if(!LandmarkViews.ContainsKey(info.Ro.LandmarkIndex))
			{
				continue;
			}
			var lm = LandmarkViews[info.Ro.LandmarkIndex];
			// Scales each selectable landmark toward 1.3 in x and y; landmarks without a view are
			// skipped.
			lm.BeginScale(1.0f, new Vector3(1.3f, 1.3f, 1.0f));

			// チュートリアル中にLoadしてしまうとニュートラルがうまく表示されない。
			// チュートリアル後にLoadする。
			if(!TutorialController.IsPlayingTutorial)
			{
				lm.LoadArrow (arrowPrefab);
			}
		}
	}
	
	public void EndLandmarkSelectMode()
	{
		// Resets scale, color and arrow on every view, whether it was selectable or not.
		foreach (var view in LandmarkViews.Values) 
		{
			view.EndScale();
			view.EndColor();
			view.DestroyArrow();
		}
	}
	
	public void SetLandmarkScaling(List<Vector2> routes)
	{
		foreach (var view in LandmarkViews.Values) 
		{
			// A route needs at least two points. Views it crosses are scaled toward 1.05 and
			// colored, and every other view is reset.
			if(routes.Count > 1 && view.IsCollidedRoute(routes, true))
			{
				view.BeginScale(0.3f,  new Vector3(1.05f, 1.05f, 1f));
				view.BeginColor(0.3f);
			}
			else
			{
				view.EndScale(); 
				view.EndColor();
			}
		}
	}
	
	public bool IsLandmarkPassage(List<Vector2> routes, int id)
	{
		// Checks every view with the given landmark id and returns true if any of them collides
		// with the route. Returns false when none do or when no view has that id.
		foreach (var kv in LandmarkViews)
		{
			var view = kv.Value;
			if(view.Info.Ro.LandmarkId != id)
			{
				continue;
			}

			if(view.IsCollidedRoute(routes, false))
			{
				return true;
			}
		}
		return false;
	}

	int GetLandmarkAssetId(MIRORIA.LandmarkInfo info)
	{
		// 5 はボス
		if(info.Template.type != 5)
		{
			return info.Template.landmark_asset_id;
		}

		// ボスの場合はクエストの数でアセットを変更する
		var subQuestCount = MIRORIA.MapQuestList.GetSubQuestCount(info.Ro.MapTemplateId);
		// For example, base asset id 100 with 2 sub quests gives 102.
		return info.Template.landmark_asset_id + subQuestCount;
	}

}
