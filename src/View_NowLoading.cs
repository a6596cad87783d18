using UnityEngine;

/// <summary>
/// 通信中などのローディング表示。起動シーンに置かれる。
/// IsDisp counts: each true must be matched by a false, and the view shows while any is pending,
/// so overlapping requests keep it up until the last one ends. It may be set from another thread
/// (RecommendTeamEdit), so the view itself follows the count in Update. IsUseMini switches to the
/// small indicator that leaves the screen visible.
/// </summary>
public class View_NowLoading : MonoBehaviour
{
	public static View_NowLoading SharedInstance { get; private set; }

	// 小さいローディング表示を使うか
	public static bool IsUseMini { get; set; }

	// 通常の表示
	public UISprite spriteLoading;
	// 小さい表示
	public UISprite spriteLoadingMini;

	int m_dispCount = 0;
	readonly object m_lock = new object();

	public bool IsDisp
	{
		get
		{
			lock ( m_lock )
			{
				return m_dispCount > 0;
			}
		}
		set
		{
			lock ( m_lock )
			{
				if ( value )
				{
					m_dispCount++;
				}
				else if ( m_dispCount > 0 )
				{
					m_dispCount--;
				}
			}
		}
	}

	void Awake()
	{
		SharedInstance = this;
		DontDestroyOnLoad( gameObject );
	}

	void OnDestroy()
	{
		if ( SharedInstance == this )
		{
			SharedInstance = null;
		}
	}

	void Start()
	{
		UpdateView();
	}

	void Update()
	{
		UpdateView();
	}

	/// <summary>
	/// 表示を消して数え直す
	/// </summary>
	public void Init()
	{
		lock ( m_lock )
		{
			m_dispCount = 0;
		}
		UpdateView();
	}

	void UpdateView()
	{
		bool bDisp = IsDisp;
		SetActive( spriteLoading, bDisp && !IsUseMini );
		SetActive( spriteLoadingMini, bDisp && IsUseMini );
	}

	static void SetActive( UISprite sprite, bool bActive )
	{
		if ( sprite != null && sprite.gameObject.activeSelf != bActive )
		{
			sprite.gameObject.SetActive( bActive );
		}
	}
}
