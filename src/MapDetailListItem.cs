/*
 * Fills one entry of the map detail list from a MapInfo and turns its taps into callbacks that
 * carry the map template id or the MapInfo. Init stores the MapInfo, writes the localized texts
 * keyed by the template id and event id in eight-digit hex, then runs the icon, slate, button and
 * landmark-alert setters. UpdateParameter reruns those setters except SetMapIcon and
 * SetMapClearIcon. Every setter and tap handler reads the shared mapInfo field, so Init must run
 * before UpdateParameter or any tap. Update rechecks the limited and guerrilla alerts every frame
 * against server time.
 */
using ElbeRix.Unity;
using UnityEngine;
using System;
using MIRORIA;
using MIRORIA.Net;

/// <summary>
/// 画面下部で表示されるマップの詳細リストの情報
/// </summary>
public class MapDetailListItem : MonoBehaviour {
	[SerializeField]
	public UISysFontLabel labelMapName;					// マップ名
	[SerializeField]
	public UISysFontLabel labelMapDetail;					// マップ詳細
	[SerializeField]
	public UISysFontLabel labelExplorerButton;			// 探索ボタンのラベル
	[SerializeField]
	public UISysFontLabel labelDataButton;				// 情報ボタンのラベル

	[SerializeField]
	public UISysFontLabel labelMainSlateButtonTxt;		// メインスレートボタンのラベル
	[SerializeField]
	public UISysFontLabel labelSubSlateButtonTxt;		// サブスレートボタンのラベル
	[SerializeField]
	public UISysFontLabel labelEventMainSlateButtonTxt;	// イベントメインスレートボタンのラベル
	[SerializeField]
	public UISysFontLabel labelEventSubSlateButtonTxt;	// イベントサブスレートボタンのラベル

	public UILabel labelMainSlateNum;				// メインスレートの数字
	public UILabel labelSubSlateNum;				// サブスレートの数字
	public UILabel labelEventMainSlateNum;			// イベントメインスレートの数字
	public UILabel labelEventSubSlateNum;			// イベントサブスレートの数字

	public UILabel labelMapNum;						// マップのスタミナ
	public UISysFontLabel labelMainSlateName;			// メインスレートの名前
	public UISysFontLabel labelSubSlateName;			// サブスレートの名前

	public GameObject goNewIcon;					// 新規アイコン
	public GameObject goMapClearIcon;				// マップクリアアイコン
	public GameObject goMainSlateRoot;				// メインスレートのRootオブジェクト
	public GameObject goSubSlateRoot;				// サブスレートのRootオブジェクト
	public GameObject goEventMainSlateRoot;			// イベントメインスレートのRootオブジェクト
	public GameObject goEventSubSlateRoot;			// イベントサブスレートのRootオブジェクト
	public GameObject goSpotAlertLimited;			// 限定出現ポイント通知
	public GameObject goSpotAlertGuerrilla;			// ゲリラ出現ポイント通知

	[SerializeField]
	public UIButton dataButton;						// 情報ボタン
	[SerializeField]
	public UIButton mainSlateButton;					// メインスレートボタン
	[SerializeField]
	public UIButton eventMainSlateButton;				// イベントメインスレートボタン

	public UISprite spriteMapIcon;					// マップアイコンのスプライト(スプライトをlandmarkのアセットバンドルのスプライトと置き換える)

	/// <summary>
	/// Each tap handler below checks its callback for null, so a callback left unset makes that tap
	/// do nothing.
	/// </summary>
	public Action<int> OnSelectPioneer;
	public Action<MapInfo> OnSelectStageData;
	public Action<int> OnSelectMainSlate;
	public Action<int> OnSelectSubSlate;

	/// <summary>
	/// Null until Init assigns it; SetLimitedLandmark is the only reader that tolerates null, which
	/// is why Update is harmless before Init.
	/// </summary>
	private MapInfo mapInfo;		// マップ情報

	public void Init(MapInfo _info) {
		this.mapInfo = _info;
		// Formats the id as eight lowercase hex digits: a template id of 255 becomes "000000ff",
		// giving the keys MAP_NAME_000000ff and MAP_DETAIL_000000ff.
		string lang_ex = mapInfo.Ro.MapTemplateId.ToString("x8");
		labelMapName.Text = Localization.Localize("MAP_NAME_" + lang_ex);
		labelMapDetail.Text = Localization.Localize("MAP_DETAIL_" + lang_ex);
		// Only the explorer label is optional here; the data, main slate and sub slate labels are
		// dereferenced without a check and must be assigned.
		if (labelExplorerButton != null) labelExplorerButton.Text = Localization.Localize("PIONEER_034");
		labelDataButton.Text = Localization.Localize("PIONEER_035");
		labelMainSlateButtonTxt.Text = Localization.Localize("PIONEER_036");
		labelSubSlateButtonTxt.Text = Localization.Localize("PIONEER_037");

		if (labelMapNum != null)
		{
			labelMapNum.text = mapInfo.WorldInfo.use_stamina.ToString();
		}
		// An event_id of 0 marks a non-event map, whose event slate labels keep their existing
		// text.
		if (labelEventMainSlateButtonTxt != null && mapInfo.WorldInfo.event_id != 0) {
			labelEventMainSlateButtonTxt.Text = Localization.Localize("SLATE_SHORT_NAME_MAIN_"+mapInfo.WorldInfo.event_id.ToString("x8"));
		}
		if (labelEventSubSlateButtonTxt != null && mapInfo.WorldInfo.event_id != 0) {
			labelEventSubSlateButtonTxt.Text = Localization.Localize("SLATE_SHORT_NAME_SUB_"+mapInfo.WorldInfo.event_id.ToString("x8"));
		}
		// Hiding the data button does not stop SetButtons from still setting its enabled state.
		if (dataButton != null && mapInfo.WorldInfo.event_id != 0) {
			// イベントマップは非表示
			dataButton.gameObject.SetActive(false);
		}

		SetMapIcon();
		SetNewIcon();
		SetMapClearIcon();

		SetSlate();
		SetButtons();

		SetLimitedLandmark();
	}

	/// <summary>
	/// Leaves out SetMapIcon, each call of which loads and parents one more landmark object, and
	/// SetMapClearIcon, so the clear icon keeps its Init state.
	/// </summary>
	public void UpdateParameter()
	{
		SetNewIcon();

		SetSlate ();

		SetButtons();

		SetLimitedLandmark();
	}
	/// <summary>
	/// マップアイコンの設定
	/// </summary>
	void SetMapIcon() {
		var assetID = mapInfo.WorldInfo.landmark_asset_id;

		// The load finishes in a callback, possibly later. On an error or a null bundle the
		// placeholder sprite simply stays visible.
		MIRORIAApp.MapAssetManager.Load( "landmark/" + assetID.ToString("x8"), (UnityEngine.Object bundle, bool isError) => {
			if(isError || bundle == null) {
				return;
			}

			GameObject created = GameObject.Instantiate(bundle) as GameObject;

			// ダミーのUIPanelは削除する
			UIPanel destroyTarget = created.GetComponent<UIPanel>();
			if(destroyTarget != null){
				GameObject.Destroy(destroyTarget);
			}

			// 見栄え用のオブジェクトを非表示にする
			foreach( Transform child in created.transform )
			{
				// Only direct children are hidden; the root object itself stays active.
				child.gameObject.SetActive(false);
			}

			Transform baseTransform = spriteMapIcon.transform;

			UIWidget root = created.GetComponent<UIWidget>();
			if( root != null )
			{
				// スプライトのサイズに合わせる
				Vector3[] corners = root.worldCorners;

				// Starting at the extreme floats lets the first corner replace both bounds.
				Vector3 minVector = new Vector3( float.MaxValue, float.MaxValue, float.MaxValue );
				Vector3 maxVector = new Vector3( float.MinValue, float.MinValue, float.MinValue );

				for( int cornerIndex = 0; cornerIndex < 4; ++cornerIndex )
				{
					maxVector = Vector3.Max( corners[cornerIndex], maxVector );
					minVector = Vector3.Min( corners[cornerIndex], minVector );
				}

				Vector3 size = maxVector - minVector;

				float scale = 1.0f;

				float widgetSize = spriteMapIcon.width;

				// Shrinks by the longer side so it fits the sprite width and never enlarges. Width
				// 100 with an extent of 200 by 150 gives a scale of 0.5; an extent of 80 by 60
				// keeps 1. The scale goes on the sprite's transform, which becomes the landmark's
				// parent.
				if( size.x > size.y )
				{
					if( size.x > widgetSize )
					{
						scale = widgetSize / size.x;
					}
				}
				else
				{
					if( size.y > widgetSize )
					{
						scale = widgetSize / size.y;
					}
				}

				baseTransform.localScale = new Vector3( scale, scale, 1.0f );
			}

			// Setting transform.parent keeps the world position, so the old local position and
			// scale are saved and restored to place the landmark relative to the sprite.
			Vector3 pos = created.transform.localPosition;
			Vector3 scl = created.transform.localScale;

			created.transform.parent = baseTransform;
			created.transform.localPosition = pos;
			created.transform.localScale = scl;

			// Turns the sprite off so only the instantiated landmark shows in its place.
			spriteMapIcon.enabled = false;
		} );
	}

	/// <summary>
	/// 新規アイコンの更新
	/// </summary>
	void SetNewIcon () {
		if (goNewIcon == null) return;
		bool isNew = false;
		// Only the first main quest of the map decides: the icon shows when its Step is 0. With no
		// main quest the icon stays hidden.
		foreach (MapQuestInfo mapquest in MapQuestList.GetByMapId(mapInfo.Ro.MapTemplateId)) {
			if (!mapquest.IsMain) continue;
			isNew = (mapquest.Ro.Step == 0);
			break;
		}
		goNewIcon.SetActive(isNew);
	}

	/// <summary>
	/// マップ攻略済アイコンの更新
	/// </summary>
	void SetMapClearIcon () {
		if (goMapClearIcon == null) return;
		bool isClear = false;
		foreach (MapQuestInfo mapquest in MapQuestList.GetByMapId(mapInfo.Ro.MapTemplateId)) {
			if (!mapquest.IsMain) continue;
			// Same first-main-quest rule: the icon shows only when its Step equals 20.
			isClear = (mapquest.Ro.Step == 20);
			break;
		}
		goMapClearIcon.SetActive(isClear);
	}

	/// <summary>
	/// スレート情報の更新
	/// </summary>
	public void SetSlate () {
		// At most one of the four slate roots ends up active. A main quest wins over a sub quest,
		// and its event flag picks the event variant. With neither, all four are hidden. The count
		// text is SLATE_006 formatted with the clear count and quest count.
		var mapQuestList = MapQuestList.GetByMapId(mapInfo.Ro.MapTemplateId, false);
		var main = mapQuestList.Find(p => p.IsMain);
		if (main != null) {
			if (main.IsEvent) {
				labelEventMainSlateNum.text = string.Format(Localization.Localize("SLATE_006"),main.ClearCount, main.QuestCount);
				goMainSlateRoot.SetActive(false);
				goSubSlateRoot.SetActive(false);
				goEventMainSlateRoot.SetActive(true);
				goEventSubSlateRoot.SetActive(false);
			} else {
				labelMainSlateNum.text = string.Format(Localization.Localize("SLATE_006"),main.ClearCount, main.QuestCount);
				goMainSlateRoot.SetActive(true);
				goSubSlateRoot.SetActive(false);
				goEventMainSlateRoot.SetActive(false);
				goEventSubSlateRoot.SetActive(false);
			}
		} else {
			var sub = mapQuestList.Find(p => p.IsSub);
			if (sub != null) {
				if (sub.IsEvent) {
					labelEventSubSlateNum.text = string.Format(Localization.Localize("SLATE_006"), sub.ClearCount, sub.QuestCount);
					goMainSlateRoot.SetActive(false);
					goSubSlateRoot.SetActive(false);
					goEventMainSlateRoot.SetActive(false);
					goEventSubSlateRoot.SetActive(true);
				} else {
					labelSubSlateNum.text = string.Format(Localization.Localize("SLATE_006"), sub.ClearCount, sub.QuestCount);
					goMainSlateRoot.SetActive(false);
					goSubSlateRoot.SetActive(true);
					goEventMainSlateRoot.SetActive(false);
					goEventSubSlateRoot.SetActive(false);
				}
			} else {
				goMainSlateRoot.SetActive(false);
				goSubSlateRoot.SetActive(false);
				goEventMainSlateRoot.SetActive(false);
				goEventSubSlateRoot.SetActive(false);
			}
		}
	}

	/// <summary>
	/// ボタンの更新
	/// </summary>
	void SetButtons () {
		// Returns without touching either button when there is no data button, no main quest, or
		// no slate button of the needed kind. Otherwise both are enabled only when the main
		// quest's Step is above 0.
		if (dataButton == null) return;
		var mapQuestList = MapQuestList.GetByMapId(mapInfo.Ro.MapTemplateId, false);
		var main = mapQuestList.Find(p => p.IsMain);
		if (main == null) return;
		UIButton slateButton = (main.IsEvent) ? eventMainSlateButton : mainSlateButton;
		if (slateButton == null) return;
		bool isEnabled = (main != null && 0 < main.Ro.Step);
		dataButton.isEnabled = isEnabled;
		dataButton.UpdateColor(isEnabled);

		slateButton.isEnabled = isEnabled;
		slateButton.UpdateColor(isEnabled);
	}


	/// <summary>
	/// 限定出現ランドマーク通知表示/非表示判定
	/// </summary>
	private void SetLimitedLandmark()
	{
		// With no map or no landmarks, both alerts are hidden.
		if (mapInfo == null || mapInfo.Landmarks == null)
		{
			if(goSpotAlertLimited != null) goSpotAlertLimited.SetActive(false);
			if(goSpotAlertGuerrilla != null) goSpotAlertGuerrilla.SetActive(false);
			return ;
		}

		var currentTime = MCSystem.GetUnixServerTime();

		// 限定ランドマーク
		if (goSpotAlertLimited != null)
		{
			bool b = false;
			foreach (var l in mapInfo.Landmarks)
			{
				// The limited alert needs any landmark with the PeriodRestricted draw type,
				// division_type 1 and a valid time window at the current server time.
				if (l.Template.draw_type != (int)Tm_landmark_info.DrawType.PeriodRestricted) continue;			// 期間限定ランドマーク以外は無視
				if (l.Template.division_type != 1) continue;														// 対象種別以外のランドマークは無視
				if (!l.IsValidTime(currentTime)) continue;														// 期間外のランドマークは無視

				// ここまで残っていれば限定ランドマーク
				b = true;
				break;
			}

			// This runs every frame, so SetActive is called only when the wanted state differs
			// from the current one.
			if (b != goSpotAlertLimited.activeSelf) {
				goSpotAlertLimited.SetActive(b);
			}
		}

		// ゲリラ
		if (goSpotAlertGuerrilla != null)
		{
			bool b = false;
			foreach (var l in mapInfo.Landmarks)
			{
				// 対象のスポット種別のみ
				if (l.Template.division_type != 2) continue;

				switch ((Tm_landmark_info.DrawType) l.Template.draw_type)
				{
				case Tm_landmark_info.DrawType.PeriodRestricted:
					if (!l.IsValidTime(currentTime)) continue;
					break;
				// The condition types count only while the appearance window lasts. With
				// LastAppearTime 1000 and appearance_time 300, a time of 1200 gives 100 and shows
				// the alert, while 1400 gives -100 and skips the landmark. An appearance_time of 0
				// is always skipped.
				case Tm_landmark_info.DrawType.ConditionRevival:
				case Tm_landmark_info.DrawType.ConditionRecovery:
				case Tm_landmark_info.DrawType.ConditionMapClear:
					if (l.Template.appearance_time == 0) continue;
					if (l.Ro.LastAppearTime + l.Template.appearance_time - (long) currentTime < 0) continue;
					break;
				default:
					continue;
				}

				b = true;
				break;
			}
			if (b != goSpotAlertGuerrilla.activeSelf) {
				goSpotAlertGuerrilla.SetActive(b);
			}
		}
	}

	void DidTapSelect () {
		if (OnSelectPioneer != null) {
			OnSelectPioneer(mapInfo.Ro.MapTemplateId);
		}
	}

	void OnClickDataButton () {
		if (OnSelectStageData != null) {
			OnSelectStageData(mapInfo);
		}
	}

	void OnClickMainSlate () {
		if (OnSelectMainSlate != null) {
			OnSelectMainSlate(mapInfo.Ro.MapTemplateId);
		}
	}

	void OnClickSubSlate () {
		if (OnSelectSubSlate != null) {
			OnSelectSubSlate(mapInfo.Ro.MapTemplateId);
		}
	}

	/// <summary>
	/// Keeps both alerts in step with server time as landmark windows open and close.
	/// </summary>
	void Update()
	{
		SetLimitedLandmark();
	}
}
