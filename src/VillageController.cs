using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MIRORIA;

/// <summary>
/// マイページの村。建物とテント、横に動くカメラ、キャラが歩く道を持つ。
/// Buildings answer taps through their own OnClick; the tents open the team dialog.
/// </summary>
public class VillageController : MonoBehaviour
{
	public GameObject[] tentPrefabs;				// 第1隊～第3隊のテント
	public GameObject dialogTeamPrefab;				// テントをタップした時の部隊ダイアログ
	public GameObject slateViewControllerPrefab;	// 石板
	public GameObject tankStatusPrefab;				// 食料タンクの状態表示
	public Transform transStatus;					// 建物の状態表示をまとめる親
	public Transform transPath;						// キャラが歩く道の点
	public MyPageCharaManager charaManager;

	// カメラが動いた時
	public Action<VillageController> OnMoveCamera;

	public Dictionary<BuildingBase.BuildingKind, BuildingBase> Buildings { get; private set; }
	public VillagePath Path { get; private set; }

	// 村の左端と右端
	public float Left { get; private set; }
	public float Right { get; private set; }
	// 画面に見える範囲の大きさと、村の中心
	public Vector2 ViewSize { get; private set; }
	public Vector2 ViewCenter { get; private set; }

	// カメラに映っている左端と右端
	public float CamLeft { get { return mapCamera.transform.localPosition.x - ViewSize.x * 0.5f * CameraScale; } }
	public float CamRight { get { return mapCamera.transform.localPosition.x + ViewSize.x * 0.5f * CameraScale; } }
	public bool IsCamLeft { get { return CamLeft - Left < 1f; } }
	public bool IsCamRight { get { return Right - CamRight < 1f; } }

	Camera mapCamera;

	float CameraScale
	{
		get { return mapCamera.orthographicSize / (MCCameraResizer2D.ScreenSize.y * 0.5f); }
	}

	public void Init(Camera camera)
	{
		mapCamera = camera;

		// 部隊のテント
		for (int i = 0; i < tentPrefabs.Length; i++)
		{
			Building_Tent tent = MCUIManager.CreateChildWithComponent<Building_Tent>(this.gameObject, tentPrefabs[i]);
			tent.TeamNumber = i;
			tent.OnTap = OpenDialogTeam;
		}

		Buildings = new Dictionary<BuildingBase.BuildingKind, BuildingBase>();
		foreach (BuildingBase building in GetComponentsInChildren<BuildingBase>(true))
		{
			// Prefabs that a building cannot hold itself are handed over before its Init.
			Building_Tank tank = building as Building_Tank;
			if (tank != null)
				tank.SetTankStatusPrefab(tankStatusPrefab);
			Building_Lithograph lithograph = building as Building_Lithograph;
			if (lithograph != null)
				lithograph.SlateViewControllerPrefab = slateViewControllerPrefab;

			building.Init();
			// 状態表示は建物の上にまとめて描画する
			building.ChangeStatusHierarchy(transStatus);
			Buildings[building.Kind] = building;
		}

		// The village spans its widgets; the camera shows one screen of it and scrolls sideways.
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform, false);
		Left = bounds.min.x;
		Right = bounds.max.x;
		ViewSize = MCCameraResizer2D.ScreenSize;
		ViewCenter = new Vector2(bounds.center.x, bounds.center.y);

		mapCamera.orthographicSize = ViewSize.y * 0.5f;
		mapCamera.transform.localPosition = new Vector3(ViewCenter.x, ViewCenter.y, mapCamera.transform.localPosition.z);
		ScrollCamera(Vector2.zero);

		// 村を歩くキャラ
		Path = new VillagePath(transPath);
		charaManager.Init(this);
	}

	/// <summary>
	/// Moves the camera and keeps it inside the village; a village narrower than the view stays
	/// centred. Every call reports the camera to OnMoveCamera.
	/// </summary>
	public void ScrollCamera(Vector2 move)
	{
		Vector3 pos = mapCamera.transform.localPosition;
		pos.x += move.x;
		pos.y += move.y;

		float half = ViewSize.x * 0.5f * CameraScale;
		if (Right - Left <= half * 2f)
			pos.x = (Left + Right) * 0.5f;
		else
			pos.x = Mathf.Clamp(pos.x, Left + half, Right - half);
		mapCamera.transform.localPosition = pos;

		if (OnMoveCamera != null)
			OnMoveCamera(this);
	}

	/// <summary>
	/// バッジの表示を更新する
	/// </summary>
	public void SetBadge()
	{
		foreach (BuildingBase building in Buildings.Values)
		{
			building.SetBadgeActive();
		}
	}

	#region 部隊ダイアログ
	void OpenDialogTeam(int teamNumber)
	{
		// The dialog goes beside the village, since its team skill screen hides the village.
		DialogTeam dialog = MCUIManager.CreateChildWithComponent<DialogTeam>(transform.parent.gameObject, dialogTeamPrefab);
		dialog.Init(teamNumber);

		// 部隊のマップへ。マップに出たことがなければマップ選択へ
		dialog.OnPioneer = () =>
		{
			TeamInfo team = TeamList.Get(teamNumber);
			Hashtable option = new Hashtable();
			option[IScene.OptionKey_TeamNumber] = teamNumber;
			UICamera.allowInput = false;
			if (team != null && (team.Info.MapTemplateId & 0xF00000) == 0x500000)
			{
				option[IScene.OptionKey_MapId] = team.Info.MapTemplateId;
				SceneManager.SharedInstance.GoToScene("Scene_PioneerMap", option);
			}
			else
			{
				SceneManager.SharedInstance.GoToScene("Scene_Pioneer", option);
			}
		};

		// エリア選択へ
		dialog.OnAreaSelect = () =>
		{
			Hashtable option = new Hashtable();
			option[IScene.OptionKey_TeamNumber] = teamNumber;
			option[IScene.OptionKey_StartSequence] = Scene_Pioneer.Sequence.AreaSelect;
			UICamera.allowInput = false;
			SceneManager.SharedInstance.GoToScene("Scene_Pioneer", option);
		};

		// 編成へ。終わったらマイページに戻る
		dialog.OnTeamEdit = () =>
		{
			Hashtable option = new Hashtable();
			option[IScene.OptionKey_NextScene] = "Scene_MyPage";
			UICamera.allowInput = false;
			SceneManager.SharedInstance.GoToScene("Scene_TeamEdit", option);
		};
	}
	#endregion
}
