/*
 * Shows forest unit info entries as a horizontally wrapping carousel. Init makes one list item per
 * template entry that passes the date, level and unit checks, non-event entries first, and marks
 * each one as seen. It then centres the previously centred entry, or else the first event entry.
 * Each frame, Update applies the drag stored by MovePanel, rewraps item positions and records the
 * centred entry. When nothing is pressed or tweening, it snaps to the nearest cell.
 */
using System;
using System.Collections.Generic;
using Ionic.Zlib;
using MIRORIA;
using MIRORIA.Net;
using ElbeRix.Unity;

public class Screen_ForestNewInfo : MCView
{
	#region fields
    public int cellWidth = 720;
	public int minimum = 1;
	public UnityEngine.GameObject ListItem_ForestNewInfoPrefab;
	public UnityEngine.GameObject ListRoot;
	public int offsetX = 0;

	public Action OnClose = null;
	/// <summary>
	/// Awake replaces this with the newest instance. The static ShutDown closes whichever instance
	/// it holds.
	/// </summary>
	public static Screen_ForestNewInfo SharedInstance = null;			// 表示するならシーンにひとつだけしか共存できない

	private List<ListItem_ForestNewInfo> m_listItems = null;
	private UnityEngine.GameObject m_listItemPrev = null;
	private UnityEngine.GameObject m_listItemNext = null;
	/// <summary>
	/// Static, so the centred unit id survives closing the screen. The next Init uses it to start
	/// on the same entry.
	/// </summary>
	private static int m_listItemCenterID = 0;
	private UnityEngine.Transform m_base = null;
	private UnityEngine.Camera m_camera = null;
	private UnityEngine.Vector3 m_moveDelta = UnityEngine.Vector3.zero;
	#endregion

	#region MonoBehaviour overrides
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	// Use this for initialization
	void Awake ()
	{

		if(SharedInstance != null)
		{
			// 既に有効なものがあるならそいつを強制削除しておく
			UnityEngine.Object.Destroy(SharedInstance);
		}

		// 有効なものをセット
		SharedInstance = this;

		// Without a UI camera for layer 0, m_camera stays null and MovePanel ignores drags.
		UICamera ui_camera = UICamera.FindCameraForLayer(0);
		if(ui_camera != null)
		{
			m_camera = ui_camera.cachedCamera;
		}
	}

	// 表示しているならシャットダウン処理を呼ぶ
	public static void ShutDown()
	{
		if(SharedInstance == null)
		{
			return;
		}

		SharedInstance.DidTapClose();
	}

	// Use this for initialization
	void Start ()
	{
		Init();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(m_base == null)
		{
			return;
		}

		if(m_listItems == null)
		{
			return;
		}

		// With minimum at its default of 1, a single entry is never moved, wrapped or snapped.
		if(m_listItems.Count <= minimum)
		{
			return;
		}

		// 移動
		m_base.localPosition = m_base.localPosition + m_moveDelta * 2.0f;
		// Each stored drag is applied once, doubled, then cleared so the next frame does not
		// repeat it.
		m_moveDelta = UnityEngine.Vector3.zero;

		ReSetPosition();


		foreach (ListItem_ForestNewInfo item in m_listItems)
		{
			// Items are active only within 720 units of the origin. Items left of -100 compete for
			// previous, and the largest x wins. Items right of 100 compete for next, and the
			// smallest x wins. An item within plus or minus 100 becomes the centre.
			item.SetActive((item.transform.localPosition.magnitude < 720.0f));
			if (item.transform.localPosition.x < -100.0f) {
				if (m_listItemPrev == null) {
					m_listItemPrev = item.gameObject;
				}
				else if (m_listItemPrev.transform.localPosition.x < item.transform.localPosition.x) {
					m_listItemPrev = item.gameObject;
				}
			}
			else if (item.transform.localPosition.x > 100.0f) {
				if (m_listItemNext == null) {
					m_listItemNext = item.gameObject;
				}
				else if (m_listItemNext.transform.localPosition.x > item.transform.localPosition.x) {
					m_listItemNext = item.gameObject;
				}
			}
			else {
				m_listItemCenterID = item.Info.unit_status_id;
			}
		}

		// While any item is pressed, a running tween is stopped and no snap starts.
		if(IsPress())
		{
			// プレスチェック、プレス中なら何もしない(スナップも動かさない)
			MoveStop();
			return;
		}

		if(IsPlaying())
		{
			// 移動中
			return;
		}

		// スナップさせる 
		int amari = (int)m_base.localPosition.x % cellWidth;
		if (amari < -(cellWidth / 2))
		{
			amari += cellWidth;
		}
		else if (cellWidth / 2 < amari)
		{
			amari -= cellWidth;
		}
		
		if (amari != 0)
		{
			UnityEngine.GameObject obj = m_base.gameObject;
			TweenPosition.Begin(obj, 0.1f, new UnityEngine.Vector3(m_base.localPosition.x - amari, m_base.localPosition.y, m_base.localPosition.z));
		}
	}
	#endregion

	public void Init()
	{
		// The empty Base object only carries the scroll offset and its tweens. The items are its
		// siblings under ListRoot, and ReSetPosition derives their positions from it.
		m_base = MCUIManager.AddChild(ListRoot, new UnityEngine.GameObject()).transform;
		m_base.name = "Base";

		// リスト初期化
		m_listItems = new List<ListItem_ForestNewInfo>();
		
		// 自動管理のUIを初期化
		InitInternalButton();
		InitInternalSprite();
		InitInternalLabel();

		// ボタンにコールバックを設定
		Buttons["BannerCursorL"].target = gameObject;
		Buttons["BannerCursorL"].functionName = "DidTapLButton";
		
		Buttons["BannerCursorR"].target = gameObject;
		Buttons["BannerCursorR"].functionName = "DidTapRButton";


		bool is_update = false;

		var info_list = MIRORIAApp.ItemTemplateManager.Get<Tm_forest_unit_info>().GetForestUnitInfoList();
		int first_res = -1;
		int get_count = 0;
		int pickup_index = 0;
		int else_index = 0;
		foreach (var item in info_list)
		{
			// The first loop lists non-event entries, numbered 1, 2, ... by else_index. The second
			// loop lists event entries with their own count.
			if (item.IsEvent)
			{
				continue;
			}

			// 日付チェック
			
			if (item.start_date == 0)
			{
				// 開始がないなら問題なし
			}
			else if (item.start_date > MCSystem.GetUnixServerTime())
			{
				// A zero start or end date leaves that side open. Otherwise the entry must have
				// started and not yet ended by server time.
				continue;
			}
			
			if (item.end_date == 0)
			{
				// 終了がないなら問題なし
			}
			else if (item.end_date < MCSystem.GetUnixServerTime())
			{
				continue;
			}
			
			if (item.limit_level > ForestData.Info.Level)
			{
				// レベル条件をみたしていない
				continue;
			}

			// ガチャに登場するものがないなら表示しない
			if (item.get_unit_status_id_0 == 0 &&
				item.get_unit_status_id_1 == 0 &&
				item.get_unit_status_id_2 == 0)
			{
				continue;
			}

			else_index++;
			if (item.unit_status_id == m_listItemCenterID)
			{
				// The index this item gets after Add, which is its cell. A match here can still be
				// overridden by the event loop.
				first_res = m_listItems.Count;
			}
			
			// リストアイテム作成
			ListItem_ForestNewInfo info_item = MCUIManager.CreateChild(ListRoot, ListItem_ForestNewInfoPrefab).GetComponent<ListItem_ForestNewInfo>();
			info_item.Init(item, else_index, DidTapClose);
			m_listItems.Add(info_item);

			// 入手できる数をカウントしておく
			if (ForestData.GetForestGetUnitInfo(item.unit_status_id) != null)
			{
				get_count++;
			}


			// Each newly seen id is marked. is_update makes the local data be written once after
			// both loops rather than once per item.
			if (!MIRORIAApp.LocalData.ForestNewBadgeData.IsAlready(item.unit_status_id))
			{
				MIRORIAApp.LocalData.ForestNewBadgeData.Already(item.unit_status_id);
				is_update = true;
			}
		}

		// ピックアップ武将をテンプレートから表示していく
		foreach (Tm_forest_unit_info_list item in info_list)
		{
			if (!item.IsEvent)
			{
				continue;
			}

			// 日付チェック
			
			if (item.start_date == 0)
			{
				// 開始がないなら問題なし
			}
			else if (item.start_date > MCSystem.GetUnixServerTime())
			{
				continue;
			}
			
			if (item.end_date == 0)
			{
				// 終了がないなら問題なし
			}
			else if (item.end_date < MCSystem.GetUnixServerTime())
			{
				continue;
			}
			
			if (item.limit_level > ForestData.Info.Level)
			{
				// レベル条件をみたしていない
				continue;
			}
			
			// ガチャに登場するものがないなら表示しない
			if (item.get_unit_status_id_0 == 0 &&
			    item.get_unit_status_id_1 == 0 &&
			    item.get_unit_status_id_2 == 0)
			{
				continue;
			}

			pickup_index++;
			if (item.unit_status_id == m_listItemCenterID)
			{
				first_res = m_listItems.Count;
			}
			else if (first_res == -1)
			{
				// If nothing has matched yet, the first event entry becomes the starting cell.
				first_res = m_listItems.Count;
			}
			
			// リストアイテム作成
			ListItem_ForestNewInfo info_item = MCUIManager.CreateChild(ListRoot, ListItem_ForestNewInfoPrefab).GetComponent<ListItem_ForestNewInfo>();
			info_item.Init(item, pickup_index, DidTapClose);
			
			m_listItems.Add(info_item);

			// 入手できる数をカウントしておく
			if (ForestData.GetForestGetUnitInfo(item.unit_status_id) != null)
			{
				get_count++;
			}

			if (!MIRORIAApp.LocalData.ForestNewBadgeData.IsAlready(item.unit_status_id))
			{
				MIRORIAApp.LocalData.ForestNewBadgeData.Already(item.unit_status_id);
				is_update = true;
			}
		}

		if (is_update)
		{
			MIRORIAApp.LocalData.WriteToFile();
		}
		
		if (first_res != -1)
		{
			// Puts that item's cell at offset 0. For example, first_res 2 with cellWidth 720 sets
			// the base to -1440, and ReSetPosition then places item 2 at offsetX.
			m_base.transform.localPosition = new UnityEngine.Vector3(-first_res * cellWidth, 0.0f, 0.0f);
		}
		
		ReSetPosition();

		// アイテムが少なすぎる場合はボタンを消す
		Buttons["BannerCursorL"].gameObject.SetActive((m_listItems.Count > 1));
		Buttons["BannerCursorR"].gameObject.SetActive((m_listItems.Count > 1));

		// ラベル設定
		Labels["PGM_MgLv"].text = string.Format("{0}/{1}", get_count.ToString(), m_listItems.Count.ToString());

		// 0件ならその旨表示
		transform.Find("NoItem_BG").gameObject.SetActive(m_listItems.Count == 0);

		// チュートリアル
		TutorialController.FirstTimeExp(gameObject, FirstTimeExpType.FOREST_NEW_INFO);
	}
	private void DidTapClose()
	{
		if (OnClose != null)
		{
			OnClose();
		}
		UnityEngine.Object.Destroy(gameObject);
	}
	
	/// <summary>
	/// スクロールポジションをセットする
	/// </summary>
	private void ReSetPosition()
	{
		if (m_listItems == null)
		{
			return;	// リストアイテムがまだない
		}
		// Positions wrap over one full strip. With 3 items at 720, sum is 2160; with the base at
		// -1440, items 0, 1 and 2 land at 720, -720 and 0. offsetX is added before wrapping.
		int sum = m_listItems.Count * cellWidth;
		int halfSum = sum / 2;
		
		for (int index = 0; index < m_listItems.Count; ++index)
		{
			float dx = (index * cellWidth + m_base.localPosition.x) % sum + offsetX;
			
			if (dx < -halfSum)
			{
				dx += sum;
			}
			if (halfSum < dx)
			{
				dx -= sum;
			}
			
			m_listItems[index].transform.localPosition = new UnityEngine.Vector3(dx, 0.0f, 0.0f);
		}
	}
	
	/// <summary>
	/// 再生中か取得する
	/// </summary>
	/// <returns>
	/// The playing.
	/// </returns>
	private bool IsPlaying()
	{
		TweenPosition tween = m_base.gameObject.GetComponent<TweenPosition>();
		
		if (tween == null)
		{
		}
		else if (tween.enabled)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// 動きを止める
	/// </summary>
	private void MoveStop()
	{
		TweenPosition tween = m_base.gameObject.GetComponent<TweenPosition>();
		
		if (tween != null)
		{
			tween.enabled = false;
		}
	}
	
	/// <summary>
	/// 指定座標分移動させる
	/// </summary>
	/// <param name="delta">
	/// Delta.
	/// </param>
	public void MovePanel(UnityEngine.Vector2 delta)
	{
		if(m_camera == null)
		{
			// カメラがない
			return;
		}

		// view上の移動量を計算して保持する
		UnityEngine.Vector3 tmp = m_camera.ScreenToViewportPoint(new UnityEngine.Vector3(delta.x, delta.y, 0)) -
			m_camera.ScreenToViewportPoint(new UnityEngine.Vector3(0, 0, 0));
		// Only the horizontal part is kept, scaled from a viewport fraction to 640 units. A drag
		// of 5% of the screen width stores 32, which Update applies as 64. A later call before
		// Update overwrites the earlier delta.
		m_moveDelta = new UnityEngine.Vector3(640.0f * tmp.x, 0.0f, 0.0f);
	}
	
	/// <summary>
	/// いずれかがプレスされているか
	/// </summary>
	/// <returns>
	/// '<c>true</c>' if this instance is press; otherwise, '<c>false</c>'.
	/// </returns>
	private bool IsPress()
	{
		foreach (ListItem_ForestNewInfo item in m_listItems)
		{
			if (item.isPress)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// 左ボタンが押された
	/// </summary>
	public  void DidTapLButton()
	{
		// 再生中でないか
		if (IsPlaying())
		{
			return;
		}
		
		// Adding cellWidth shifts every item one cell right, bringing the previous entry to the
		// centre.
		UnityEngine.GameObject obj = m_base.gameObject;
		
		// 1スタック分移動
		TweenPosition.Begin(obj, 0.1f, new UnityEngine.Vector3(m_base.localPosition.x + cellWidth, m_base.localPosition.y, m_base.localPosition.z));
	}
	
	/// <summary>
	/// 右ボタンが押された
	/// </summary>
	public  void DidTapRButton()
	{
		// 再生中でないか
		if (IsPlaying())
		{
			return;
		}
		
		UnityEngine.GameObject obj = m_base.gameObject;
		
		// 1スタック分移動
		TweenPosition.Begin(obj, 0.1f, new UnityEngine.Vector3(m_base.localPosition.x - cellWidth, m_base.localPosition.y, m_base.localPosition.z));
	}
}
