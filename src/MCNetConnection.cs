using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using ElbeRix.Unity.Net;

public class MCNetConnection : MonoBehaviour, IDisposable
{
	static readonly int TIMEOUT_TIME = 25;		// タイムアウトする秒数

	#region properties
	// 結果
	public WWW WWW { get; protected set; }
	// ダウンロードが終わったらシグナル
	public event Action<MCNetConnection> DidLoadEvent;
	// データ
	public MCNetConnectInfo Info;
	// 常にタイムアウトにするかどうか
	public bool IsAlwaysTimeOut { get; set; }
	// エラーになったかどうか
	public bool IsError { get { return (WWW == null || WWW.error != null); } }
	// エラーの内容
	public string ErrorString { get; protected set; }
	// タイムアウトかどうか
	public bool IsTimeout { get; protected set; }
	// データ
	public byte[] ResponseData { get { return (WWW == null?null:WWW.bytes); } }
	bool m_bDestroyed = false;
	#endregion properties
	
	public void Awake()
	{
		DontDestroyOnLoad( this.gameObject );
	}

	// 消された時の破棄処理
	public void OnDestroy()
	{
		if ( m_bDestroyed )
		{
			return;
		}
		
		// Once this is set, later Dispose calls return at once because the component is already
		// being destroyed.
		m_bDestroyed = true;
		this.DisposeEx();
	}

	// 破棄する方
	public void Dispose()
	{
		if ( m_bDestroyed )
		{
			return;
		}

		this.DisposeEx();

		Destroy( this.gameObject );
	}

	private void DisposeEx()
	{
		StopAllCoroutines();
		
		// なんかダウンロードしていたら壊す
		if ( WWW != null )
		{
			WWW.Dispose();
			WWW = null;

			// Handlers are cleared only when a WWW still existed, so after a timeout has nulled
			// WWW the subscribers stay attached.
			DidLoadEvent = null;
		}
	}
	
	// GET通信
	public void StartConnectGet( MCNetConnectInfo info )
	{
		// 中断する
		StopAllCoroutines();
		
		// 初期化
		Info = info;
		gameObject.name = info.Url;
		ErrorString = string.Empty;
		IsTimeout = false;

		// With IsAlwaysTimeOut set, no request is made: DidLoadEvent fires and the object is
		// disposed, so a handler sees IsError as true.
		if ( !CheckInternetReachability() )
		{
			return;
		}

		//　通信開始
		if ( WWW != null )
		{
			WWW.Dispose();
		}
		WWW = new WWW( Info.Url );
		
		// The coroutines are started by name so that each one can stop the other through
		// StopCoroutine with that name.
		StartCoroutine( "ProcDownload" );
		StartCoroutine( "ProcTimeOut" );
	}

	// POST通信
	public void StartConnectPost( MCNetConnectInfo info )
	{
		this.StartConnectPost( info, null );
	}
	
	// POST通信（ヘッダ付き）
	public void StartConnectPost( MCNetConnectInfo info, Hashtable headers )
	{
		// 中断する
		StopAllCoroutines();
		
		// 初期化
		Info = info;
		gameObject.name = info.Url;
		ErrorString = string.Empty;
		IsTimeout = false;
		
		if ( !CheckInternetReachability() )
		{
			return;
		}

		//　通信開始
		if ( WWW != null )
		{
			WWW.Dispose();
		}
		// An empty header table falls back to the two-argument constructor.
		if ( ( headers != null ) && ( headers.Count > 0 ) )
		{
			WWW = new WWW( info.Url, info.PostData, headers );
		}
		else
		{
			WWW = new WWW( info.Url, info.PostData );
		}
		
		StartCoroutine( "ProcDownload" );
		StartCoroutine( "ProcTimeOut" );
	}

	// フォームPOST通信
	public void StartConnectPostWithForm( MCNetConnectInfo info, WWWForm form )
	{
		// 中断する
		StopAllCoroutines();
		
		// 初期化
		Info = info;
		gameObject.name = info.Url;
		ErrorString = string.Empty;
		IsTimeout = false;
		
		if ( !CheckInternetReachability() )
		{
			return;
		}
		
		//　通信開始
		if ( WWW != null )
		{
			WWW.Dispose();
		}
		WWW = new WWW( info.Url, form );
		
		StartCoroutine( "ProcDownload" );
		StartCoroutine( "ProcTimeOut" );
	}

	bool CheckInternetReachability()
	{
		if ( !IsAlwaysTimeOut )
		{
			return true;
		}

		// タイムアウト
		if ( DidLoadEvent != null )
		{
			DidLoadEvent( this );
		}
		Dispose();

		return false;
	}

	// 指定時間以上DLしていなければタイムアウトするっぽ
	IEnumerator ProcTimeOut()
	{
		float oldProg = 0;
		float delta = 0;
		// ロードが終わるまで続ける
		while ( true )
		{
			// 今回の処理と前回の値が同じかチェックする
			if ( oldProg == WWW.progress )
			{
				// Frame time builds up only while progress stays the same, and any change resets
				// it, e.g. progress stuck at 0.4 for 26 seconds times out.
				delta += Time.deltaTime;
				if ( delta > TIMEOUT_TIME )
				{
					break;
				}
			}
			else
			{
				delta = 0;
			}
			
			oldProg = WWW.progress;
			yield return null;
		}
		
		// 100%ならタイムアウトしない
		if ( WWW.progress >= 1 )
		{
			// A stall at full progress is left for ProcDownload to finish.
			yield break;
		}
		
		// ロード中断
		StopCoroutine( "ProcDownload" );
		WWW.Dispose();
		WWW = null;

		// タイムアウトにしとく
		IsTimeout = true;
		ErrorString = "Time out";

		// ロードが終わったのでシグナル出しとくかね
		if ( DidLoadEvent != null )
		{
			DidLoadEvent( this );
		}

		// タイムアウトになったら破棄する
		Dispose();
	}
	
	// ダウンロード関連処理
	IEnumerator ProcDownload()
	{
		// Yielding the WWW resumes once the request completes, whether it succeeded or failed.
		yield return WWW;
		
		// ロード停止
		StopCoroutine( "ProcTimeOut" );

		// エラー文字列変換
		if ( WWW != null && WWW.error != null )
		{
			ErrorString = WWW.error;
		}

		// HTTP ヘッダの処理
		StringBuilder headerStr = new StringBuilder( ">------- RESPONSE HEADER ----------\n" );
		foreach ( KeyValuePair<string, string> pair in WWW.responseHeaders )
		{
			headerStr.Append( pair.Key + " : " + pair.Value + "\n" );
		}

		// ロードが終わったのでシグナル出しとくかね
		if ( DidLoadEvent != null )
		{
			DidLoadEvent( this );
		}
		
	}
}
