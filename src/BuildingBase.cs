/*
 * Provides the common base for clickable map buildings. Awake turns the inspector offset and size
 * into a hit rectangle. Subclasses override Kind, IsBadge, IsLock, Init, OnClick and
 * SetBadgeActive to add their own state and actions. Init is a separate call made after Awake, and
 * any subclass that looks up children by name must run InitChildren before using childrens. In the
 * base, OnClick only reports the click lock, and derived OnClick methods check it before acting.
 * CreateBadge attaches a badge above the building and records where it is drawn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuildingBase : MonoBehaviour
{
    /// <summary> 建物種類 </summary>
    public enum BuildingKind
    {
        None = 0,
        Team0,
        Team1,
        Team2,
        Tank,
        Lithograph,
        LithographSub,
        Gacha,
        StrengtheningUnit,
        Drilling,
        SkillInheritance,
        Forest,
    }

    #region インスペクター設定
    /// <summary>
    /// x and y offset the rectangle's lower-left corner from the local position. w and h are its
    /// width and height, in the same local units.
    /// </summary>
    [SerializeField]
    protected int x;
    [SerializeField]
    protected int y;
    [SerializeField]
    protected int w;
    [SerializeField]
    protected int h;
    #endregion

    /// <summary>
    /// Built once in Awake from the local position at that moment. Moving the transform later does
    /// not change it.
    /// </summary>
    protected Bounds bounds;
    /// <summary>
    /// Stays at the default empty value until CreateBadge runs. After that it holds the bounds of
    /// the most recently created badge.
    /// </summary>
    protected Bounds _boundsBadge;

    /// <summary>
    /// Maps child names to the direct children. It is null until InitChildren runs, and when two
    /// children share a name the later one wins.
    /// </summary>
    protected Dictionary<string, GameObject> childrens;

    public bool bLockClick = false;

    public virtual BuildingKind Kind
    {
        get { return BuildingKind.None; }
    }

    public virtual bool IsBadge
    {
        get { return false; }
    }

    public virtual bool IsLock
    {
        get { return false; }
    }


    public Bounds Bounds
    {
        get { return bounds; }
    }

    public Bounds BadgeBounds
    {
        get { return _boundsBadge; }
    }

    protected virtual void Awake()
    {
        // Example: with x=10, y=20, w=100, h=50 at local position (0,0), min is (10,20), max is
        // (110,70), the center is (60,45) and the size is (100,50).
        Vector3 size = new Vector3(w, h);
        Vector3 min  = transform.localPosition + new Vector3(x, y);
        Vector3 max  = min + size;
        Vector3 center = (min + max) * 0.5f;
        
        bounds = new Bounds(center, size);

        _boundsBadge = new Bounds();
    }

    protected virtual void Update()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public virtual void Init()
    {
    }

    /// <summary>
    /// 入力通知
    /// </summary>
    /// <returns>true=操作した(ロックをした)</returns>
    public virtual bool OnClick()
    {
        // ロック済み
        if(bLockClick) return true;
        // Derived classes turn a true result here into an ignored click.
        return false;
    }

    /// <summary>
    /// 点が建物に含まれているかどうか
    /// </summary>
    public virtual bool Contains(Vector2 pos)
    {
        return bounds.Contains(pos);
    }

    protected void InitChildren()
    {
        childrens = new Dictionary<string, GameObject>();
        foreach(Transform child in transform)
        {
            // Only direct children are indexed, not deeper descendants.
            childrens[child.name] = child.gameObject;
        }
    }

    /// <summary>
    /// バッジを作成する
    /// </summary>
    protected BadgeBase CreateBadge(GameObject parent, BadgeType type)
    {
        BadgeBase badgeBase = BadgeManager.CreateBadge(parent, type);
        badgeBase.AddPanelDepth(1000); // 建物の上に描画されるようにする とりあえず決め打ち
        // Measured after the depth change, and it replaces the bounds of any earlier badge.
        _boundsBadge = NGUIMath.CalculateAbsoluteWidgetBounds(badgeBase.transform);

        return badgeBase;
    }

    /// <summary>
    /// 建物の表示変動
    /// </summary>
    public virtual void ChangeStatusHierarchy(Transform parent)
    {
    }

    public virtual void SetBadgeActive()
    {
    }

    private void OnDrawGizmos()
    {
        if(!enabled) return;
        
        var c = Gizmos.color;

        // Draws the same rectangle as bounds, but from the current local position, so it follows
        // the object while it is edited.
        var p = transform.localPosition + new Vector3(x, y, 0);
        Gizmos.color = Color.green;
        Gizmos.DrawLine(p,                  p + new Vector3(w, 0));
        Gizmos.DrawLine(p,                  p + new Vector3(0, h));
        Gizmos.DrawLine(p + new Vector3(w, 0), p + new Vector3(w, h));
        Gizmos.DrawLine(p + new Vector3(0, h), p + new Vector3(w, h));

        Gizmos.color = c;
    }
}
