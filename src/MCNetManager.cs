using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ElbeRix.Unity.Net;

/// <summary>
/// Runs requests on MCNetConnection objects, highest priority first (enqueue order among equals),
/// at most CONNECT_MAX at a time. Requests wait until the next Update, so the ones enqueued in the
/// same frame start in priority order. Each connection is disposed right after its callback, so a
/// callback must read what it needs from the connection before it returns.
/// </summary>
public class MCNetManager : MonoBehaviour
{
	static readonly int CONNECT_MAX = 4;		// 同時に通信する数

	#region properties
	public static MCNetManager SharedInstance { get; private set; }
	// POST通信に付けるヘッダ
	public Hashtable HttpHeaders { get; private set; }
	#endregion properties

	// 通信待ち
	List<Request> waitList = new List<Request>();
	// 通信中
	List<Request> connectList = new List<Request>();

	void Awake()
	{
		SharedInstance = this;
		HttpHeaders = new Hashtable();
		DontDestroyOnLoad( gameObject );
	}

	void OnDestroy()
	{
		if ( SharedInstance == this )
		{
			SharedInstance = null;
		}
	}

	void Update()
	{
		while ( connectList.Count < CONNECT_MAX && waitList.Count > 0 )
		{
			// 優先度の高いもの、同じなら先に積んだもの
			Request next = waitList[0];
			foreach ( Request request in waitList )
			{
				if ( request.priority > next.priority )
				{
					next = request;
				}
			}
			waitList.Remove( next );
			Connect( next );
		}
	}

	// POST通信
	public void StartConnect( string tag, int priority, string url, byte[] postData, string typeName, Action<MCNetConnection> didLoad )
	{
		Enqueue( tag, priority, new MCNetConnectInfo( url, postData ), didLoad );
	}

	// GET通信
	public void StartConnectGet( string tag, int priority, string url, string typeName, Action<MCNetConnection> didLoad )
	{
		// typeName names the kind of data (DownloadDataType); every kind is fetched the same way.
		Enqueue( tag, priority, new MCNetConnectInfo( url, null ), didLoad );
	}

	/// <summary>
	/// Drops the waiting requests of the tag and breaks off its running ones; none of their
	/// callbacks is called.
	/// </summary>
	public void StopForTag( string tag )
	{
		waitList.RemoveAll( request => request.tag == tag );

		foreach ( Request request in connectList.FindAll( r => r.tag == tag ) )
		{
			connectList.Remove( request );
			request.connection.Dispose();
		}
	}

	void Enqueue( string tag, int priority, MCNetConnectInfo info, Action<MCNetConnection> didLoad )
	{
		waitList.Add( new Request( tag, priority, info, didLoad ) );
	}

	void Connect( Request request )
	{
		GameObject go = new GameObject( "MCNetConnection" );
		MCNetConnection connection = go.AddComponent<MCNetConnection>();
		request.connection = connection;
		connectList.Add( request );

		connection.DidLoadEvent += ( con ) => Finished( request, con );
		if ( request.info.PostData != null )
		{
			connection.StartConnectPost( request.info, HttpHeaders );
		}
		else
		{
			connection.StartConnectGet( request.info );
		}
	}

	void Finished( Request request, MCNetConnection con )
	{
		// A request stopped by StopForTag is already out of the list.
		if ( !connectList.Remove( request ) )
		{
			return;
		}

		// The slot is freed and the connection disposed even when the callback throws.
		try
		{
			if ( request.didLoad != null )
			{
				request.didLoad( con );
			}
		}
		finally
		{
			con.Dispose();
		}
	}

	/// <summary>
	/// One queued or running request.
	/// </summary>
	class Request
	{
		public Request( string _tag, int _priority, MCNetConnectInfo _info, Action<MCNetConnection> _didLoad )
		{
			tag = _tag;
			priority = _priority;
			info = _info;
			didLoad = _didLoad;
		}
		public string tag;
		public int priority;
		public MCNetConnectInfo info;
		public Action<MCNetConnection> didLoad;
		public MCNetConnection connection;
	}
}
