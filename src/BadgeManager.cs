/*
 * Builds badge icons from prefabs and lets callers shift their NGUI draw order. BadgeManager maps
 * a BadgeType to one of three prefabs, creates it under a parent through MCUIManager and returns
 * its BadgeBase. BadgeNumber adds a capped count display. Callers reach the manager through the
 * static CreateBadge methods, which need an instance to have run Awake first.
 */
using UnityEngine;

/// <summary>
/// バッジのおおもとのクラスで持つべき情報
/// </summary>
public class BadgeBase : UnityEngine.MonoBehaviour
{
    private UIWidget[] widgets;

    protected virtual void Awake()
    {
        // Collected once, including inactive children, so widgets added after Awake are not
        // shifted by AddWidgetDepth.
        widgets = gameObject.GetComponentsInChildren<UIWidget>(true);
    }

    public void AddWidgetDepth( int add )
    {
        foreach( var w in widgets ) {
            w.depth += add;
        }
    }

    public void AddPanelDepth( int add )
    {
        UIPanel panel = gameObject.GetComponent<UIPanel>();
        if( panel == null ) {
            // A missing panel is added at depth 0, so the first call leaves the panel at exactly
            // the given amount.
            panel = gameObject.AddComponent<UIPanel>();
            panel.depth = 0;
        }
        panel.depth += add;
    }
}

/// <summary>
/// 数値を持つバッジ
/// プラスバッジの場合は99と表示されます
/// </summary>
public class BadgeNumber : BadgeBase
{
    [SerializeField]
    private UILabel labelNumber;
    [SerializeField]
    private GameObject goPlus;

    private int num;
    public int Number
    {
        get
        {
            return num;
        }
        set
        {
            // The display updates only on a change, and Awake leaves num at 0, so setting 0
            // afterwards does nothing. Above 99 the plus object shows and the label stays at 99,
            // e.g. 150 shows "99" with the plus.
            if( num != value ) {
                num = value;
                goPlus.SetActive( num > 99 );
                labelNumber.text = Mathf.Min( num, 99 ).ToString();
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();

        num = 0;
        labelNumber.text = num.ToString();
    }
}

/// <summary>
/// バッジの生成を行う
/// </summary>
public class BadgeManager : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject badgeIconPrefab;
    public UnityEngine.GameObject newIconPrefab;
    public UnityEngine.GameObject numberIconPrefab;

    private static BadgeManager _instance;

    void Awake()
    {
        if( _instance == this ) {
            Destroy( gameObject );
            return;
        }

        _instance = this;
    }

    void OnDestroy()
    {
        if( _instance == this ) {
            _instance = null;
        }
    }

    public static BadgeBase CreateBadge( BadgeType type )
    {
        return CreateBadge( null, type );
    }

    /// <summary>
    /// バッジを生成する
    /// </summary>
    /// <param name="parent">生成したい親 NULLだと生成したバッジがモーダルの下になることに注意</param>
    /// <param name="type">生成したいバッジの種類</param>
    /// <returns></returns>
    public static BadgeBase CreateBadge( GameObject parent, BadgeType type )
    {
        return _instance._CreateBadge( parent, type );
    }
    private BadgeBase _CreateBadge( GameObject parent, BadgeType type )
    {
        GameObject gObj = null;

        // A type matching none of the three cases leaves gObj null.
        switch( type ) {
            case BadgeType.Exclamation:
                gObj = badgeIconPrefab;
                break;
            case BadgeType.New:
                gObj = newIconPrefab;
                break;
            case BadgeType.Number:
                gObj = numberIconPrefab;
                break;
        }

        var newGameObj = MCUIManager.CreateChildWithComponent<BadgeBase>( parent, gObj );

        return newGameObj;
    }
}
