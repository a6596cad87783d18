/*
 * Lays out the UIListItems in Items along one axis, using each item's scaled cell size, and keeps
 * the UIDraggablePanel above it in step. Reposition places the items, refreshes the panel, and
 * records the panel's position in mInitDragPos. ScrollAt and CorrectMoveVec measure from that
 * position, so Reposition should run before scrolling. Setting repositionNow asks for a Reposition
 * on the next Update. Adding or inserting items does not reposition them.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("NGUI/Interaction/List (Grid)")]
[ExecuteInEditMode]
public class UIList : MonoBehaviour
{
	/// <summary>
	/// Horizontal places items rightward from x = 0, and Vertical stacks them downward from y = 0.
	/// </summary>
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement;
	public bool repositionNow = false;		// 再配置させるか
	public bool IsFindListItemInChildren = false;   // ListItemを子から検索するかどうか
	/// <summary>
	/// Hidden items are also left out of the total size that ScrollAt compares with the clip area.
	/// </summary>
	public bool hideInactive = true; 	// 非アクティブのものは位置決め計算しないフラグ
	
	/// <summary>
	/// Holds the panel's local position as it was after the last Reposition, and stays zero until
	/// then.
	/// </summary>
	Vector3 mInitDragPos = new Vector3();
	
	// 初期化
	void Awake()
	{
		// Items is created in Awake, so the other methods expect Awake to have run.
		Items = new List<UIListItem>();
	}
	
	// Use this for initialization
	void Start ()
    {
	}	
	
	// Update is called once per frame
	void Update ()
    {
		// 再配置フラグを監視
		if ( repositionNow )
        {
			// The flag is cleared first, so one request produces exactly one pass.
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>
	/// リストのクリア
	/// </summary>
	/// <param name="bDestroyed">gameObjectの破棄を行うなら true</param>
	public void ClearItems(bool bDestroyed)
	{
		// The loop body is only the destroy check; the list is cleared whatever the flag.
		foreach(var item in Items)
			if (bDestroyed) {
				Destroy(item.gameObject);
			}
		Items.Clear();
	}
	
	/// <summary>
	/// 子を再配置する。
	/// IsTapping( ボタンを押しているか)の判定は行っていない。
	/// AddItemの情報のみでポジションの決定を行う。
	/// </summary>
	public void Reposition( bool bResetPosition = true, bool bRepositionClipping = true )
	{
		float pos = 0.0f;
	
		for ( int i = 0; i < Items.Count; i++ )
		{
			var item = Items[i];
			
		    // Skipped items take no space, so the next active item moves into their slot.
		    if (!NGUITools.GetActive(item.gameObject) && hideInactive)
				continue;
			
			// 対象トランスフォーム
			var t = item.transform;
			var z = t.localPosition.z;
			if (arrangement == Arrangement.Horizontal) {
				// Items are placed by their left edge, while Vertical places them by their centre.
				// For example, widths of 200 and 100 give x = 0 and x = 200, and pos ends at 300.
				t.localPosition = new Vector3(pos, 0, z);
				pos += item.LocalCellWidth;
			} else {
				// Half the height before and half after centres each item. For example, heights of
				// 200 and 100 give y = -100 and y = -250, and pos ends at -300.
				pos -= item.LocalCellHeight/2;
				t.localPosition = new Vector3(0, pos, z);
				pos -= item.LocalCellHeight/2;
			}
		}

        // DrabPanel更新
		var panel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        if (panel != null)
        {
            // スクロールバー更新
            panel.UpdateScrollbars(true);
            // The panel's scroll position and clipping flag change only when a reset is requested,
            // but the scrollbars are always refreshed.
            if (bResetPosition) {
                panel.ResetPosition();
                panel.repositionClipping = bRepositionClipping;
            }
		    // The baseline is captured even without a reset, so later ScrollAt targets are
		    // measured from wherever the panel stands now.
		    mInitDragPos = panel.gameObject.transform.localPosition;
		}
	}
	
	/// <summary>
	/// アイテムを追加する。
	/// ここで追加されたものは再配置の対象とする。
	/// </summary>
	public UIListItem AddItem(UIListItem item)
	{
		// The item is parented and appended but not positioned; its position changes only when
		// Reposition runs.
		MCUIManager.AddChild(gameObject, item.gameObject);
        Items.Add(item);
		return item;
	}

	/// <summary>
	/// prefabから
	/// </summary>
	public UIListItem CreateItem( GameObject prefab )
	{
		// The prefab must carry a UIListItem, otherwise a null entry is appended.
		var listItem = MCUIManager.CreateChild( gameObject, prefab ).GetComponent<UIListItem>();
		Items.Add(listItem);
		return listItem;
	}
	
    /// <summary>
    /// 指定位置にアイテムを挿入する。
    /// </summary>
	public void InsertItem(int idx, UIListItem item)
	{
		// This is evaluated before inserting, so it is true for every index Insert accepts; an
		// index above Count makes Insert throw first.
		bool bScroll = Items.Count >= idx;
		Items.Insert(idx, item);
		var panel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (panel == null)
			return;
		if (bScroll)
			panel.MoveRelative( arrangement == Arrangement.Horizontal ? new Vector3(item.LocalCellWidth, 0, 0) : new Vector3(0, item.LocalCellHeight, 0) );
		panel.UpdateScrollbars(true);
	}

	/// <summary>
	/// 指定位置から要素を削除する。
	/// フラグが有効であれば Destroy する
	/// </summary>
	public void RemoveAt(int idx, bool bDestroy)
	{
		// Out-of-range indexes are ignored rather than throwing.
		if (idx < 0 || Items.Count <= idx)
			return;
		
		if (bDestroy)
			Destroy(Items[idx].gameObject);
		Items.RemoveAt(idx);
	}

	/// <summary>
	/// 指定した位置にスクロールする。
	/// </summary>
	public void ScrollAt( int idx, bool isAnimation = false )
	{
		if ( idx < 0 || Items.Count <= idx ) return;

		// スクロールバーコンポーネント取得
		var drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (drag == null) return;
		
        // リストのサイズ   
		var size = GetTotalItemSize();
        // クリップ範囲サイズ(スクロールバーも考慮)
        // 全体のサイズが表示領域より小さいならスクロールさせない
		var clipSize = (arrangement == Arrangement.Horizontal) ? drag.panel.clipRange.z : drag.panel.clipRange.w;
		if ( size <= clipSize ) return;

        // 移動ベクトルをリストから算出
		Vector3 moveVec;
		if ( arrangement == Arrangement.Horizontal ) {
			// The target is the item's offset plus how far the panel has moved since the baseline
			// was recorded.
			float dragX = ( Items[idx].gameObject.transform.localPosition.x );
			dragX += ( (drag.gameObject.transform.localPosition.x) - mInitDragPos.x );
			moveVec = new Vector3( dragX, 0, 0 );
		} else {
			float dragY = ( Items[idx].gameObject.transform.localPosition.y );
			dragY += ( (drag.gameObject.transform.localPosition.y) - mInitDragPos.y );
			// Vertical items sit at negative y, so the offset is negated to scroll downward.
			moveVec = new Vector3( 0, -dragY, 0 );
		}

        // スクロール
		if ( !isAnimation ) {
            // そのまま
			drag.MoveRelative( moveVec );
			drag.RestrictWithinBounds( false );
		} else {
            // Tween
			moveVec = CorrectMoveVec( moveVec, drag );
			var org = drag.gameObject.transform.localPosition;
			TweenPosition.Begin(drag.gameObject, 0.2f, new Vector3( moveVec.x + org.x, moveVec.y + org.y, moveVec.z + org.z ));
			drag.RestrictWithinBounds( false );
			// Shifts the clip centre by the opposite of the move, so the visible region stays in
			// step with the tweened panel.
			var cr = drag.panel.clipRange;
			cr.x -= moveVec.x;
			cr.y -= moveVec.y;
			drag.panel.clipRange = cr;
		}
	}

	/// <summary>
	/// ずれの補正
	/// </summary>
	Vector3 CorrectMoveVec( Vector3 moveVec, UIDraggablePanel drag )
	{
	   // Clamps pos + moveVec into [minVal, maxVal]. For example, with the last item at x = 300
	   // and width 100, a clip of 200 and a baseline of 0, maxVal is 200; a move of 350 from pos 0
	   // becomes 200. ScrollAt's index check ensures Items is not empty here.
	   var pos = drag.gameObject.transform.localPosition;
        var lastItem = Items[Items.Count - 1];
        float minVal;
        float maxVal;

		if ( arrangement == Arrangement.Horizontal ) {
			minVal = mInitDragPos.x;
            maxVal = (lastItem.transform.localPosition.x + lastItem.LocalCellWidth) - drag.panel.clipRange.z + mInitDragPos.x;
			
			if ( (moveVec.x + pos.x) < minVal )
				moveVec.x = minVal - pos.x;
			else if ( (moveVec.x + pos.x) > maxVal )
				moveVec.x = maxVal - pos.x;
        } else {
            minVal = mInitDragPos.y;
            // The last item's y is negated to match the downward layout.
            maxVal = -(lastItem.transform.localPosition.y) + lastItem.LocalCellHeight - drag.panel.clipRange.w + mInitDragPos.y;

            if ( (moveVec.y + pos.y) < minVal )
				moveVec.y = minVal - pos.y;
			else if ( (moveVec.y + pos.y) > maxVal )
				moveVec.y = maxVal - pos.y;
        }
		return moveVec;
	}
	
	/// <summary>
	/// リストに登録されているすべてのサイズを合計する
	/// </summary>
	float GetTotalItemSize()
	{
	    // Sums the same scaled sizes, with the same inactive-item rule, that Reposition uses for
	    // spacing.
	    var totalSize = 0.0f;

	    for (int i = 0; i < Items.Count; i++)
	    {
	        var item = Items[i];
	        if (!NGUITools.GetActive(item.gameObject) && hideInactive)
                continue;
			if (arrangement == Arrangement.Horizontal) {
				totalSize += item.LocalCellWidth;
			} else {
				totalSize += item.LocalCellHeight;
			}
	    }
		
		return totalSize;
	}
	
	/// <summary>
	/// リストに表示を行わないダミーを追加する
	/// </summary>
	public void AddDummy( int size )
	{
		// The spacer has no visible content and only reserves size cells along the list axis; its
		// other cell dimension keeps the default.
		var obj = new GameObject();
		var listItem = obj.AddComponent<UIListItem>();
		if (arrangement == Arrangement.Horizontal) {
			listItem.CellWidth = size;
		} else {
			listItem.CellHeight = size;
		}
		obj.AddComponent<UIWidget>();
		// リストに追加
		MCUIManager.AddChild(gameObject, obj);
		Items.Add(listItem);
	}

	/// <summary>
	/// Code that edits this list directly skips the parenting and scrolling that the methods here
	/// perform.
	/// </summary>
	public List<UIListItem> Items { get; private set; }
	
	/// <summary>
	/// リスト内にあるアイテムのいずれかが押されているか
	/// </summary>
	public bool IsTapping {
		get {
			// Reports true as soon as any item is pressed.
			foreach ( var item in Items ) {
				if ( item.IsTapping ) return true;
			}
			return false;
		}
	}

}
