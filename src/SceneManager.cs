/*
 * Runs scene transitions one at a time as coroutines, holding scene objects under an active root
 * and an inactive root. The inactive root keeps outgoing scenes while they deactivate, or keeps
 * them as a cache. Each request waits for bNowLoading to clear, then reuses a cached scene of that
 * name or loads the level additively. It activates the new scene, then deactivates the previous
 * one and optionally destroys it. CurrentScene and NextSceneName are the shared state that the
 * query methods read.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

/// <summary>
/// シンーンの管理
/// </summary>
public class SceneManager : MonoBehaviour
{
	/// <summary>
	/// This parent is kept inactive, so any scene placed under it is inactive in the hierarchy;
	/// child names serve as the cache lookup keys.
	/// </summary>
	GameObject disabledSceneRoot;
	GameObject activeSceneRoot;
	
    /// <summary>
    /// True from the start of a LoadScene until it finishes or bails out; every later request waits
    /// on it.
    /// </summary>
    bool bNowLoading;
	
	#region public properties
	
	public static SceneManager SharedInstance { get; private set; }
	
	public IScene CurrentScene { get; private set; }
	public string NextSceneName { get; private set; }
	/// <summary>
	/// Reset to false just before the new scene's OnActiveScene. If it is set true before that
	/// scene reports finished, LoadScene destroys the new scene and keeps the current one.
	/// </summary>
	public bool IsLoadCanceled { get; set; }
	
	#endregion
	
	#region Delegates
	
	public event Action WillLoadSceneEvent;
	
	#endregion
	
    #region MonoBehaviour methods

    void Awake()
	{
		SharedInstance = this;
		
		DontDestroyOnLoad( gameObject );
		
		disabledSceneRoot = new GameObject( "Disabled Scene Root" );
		disabledSceneRoot.transform.parent = transform;
		disabledSceneRoot.transform.localPosition = Vector3.zero;
		disabledSceneRoot.SetActive( false );
		
		activeSceneRoot = new GameObject( "Active Scene Root" );
		activeSceneRoot.transform.parent = transform;
		activeSceneRoot.transform.localPosition = Vector3.zero;
    }
	
	void Start()
	{
		//テストシーンがDontDestroyされているために、親オブジェクトを破棄できない。ので、Parent設定を破棄するためにStartで無効にる
		//Parentの破棄はテストシーンの抹消のため
		transform.parent = null;
	}
	
	void OnDestroy()
	{
		SharedInstance = null;
	}

	#endregion
	
	#region public methods
	
	/// <summary>
	/// Clears the transition state and destroys every scene under both roots. StopAllCoroutines
	/// also drops any LoadScene that is running or waiting, which would otherwise continue against
	/// the cleared state.
	/// </summary>
	public void Init()
	{
		bNowLoading = false;
		
		CurrentScene = null;
		NextSceneName = string.Empty;
		
		foreach( Transform child in disabledSceneRoot.transform )
		{
			GameObject.Destroy( child.gameObject );
		}
		
		foreach( Transform child in activeSceneRoot.transform )
		{
			GameObject.Destroy( child.gameObject );
		}

		StopAllCoroutines();
	}
	
	/// <summary>
    /// シーン移動
    /// </summary>
    /// <param name="nextSceneName">Next scene name.</param>
    /// <param name="options">Options.</param>
    /// <param name="bCacheCurrentScene">Is current scene cache.</param>
    public void GoToScene( string nextSceneName, Hashtable options = null, bool bCacheCurrentScene = false )
	{
		StartCoroutine( LoadScene( null, nextSceneName, options, bCacheCurrentScene ) );
	}
	
	/// <summary>
    /// シーン移動
    /// </summary>
    /// <param name="current">Current.</param>
    /// <param name="nextSceneName">Next scene name.</param>
    /// <param name="options">Options.</param>
    /// <param name="bCacheCurrentScene">Is current scene cache.</param>
    public void GoToScene( IScene current, string nextSceneName, Hashtable options = null, bool bCacheCurrentScene = false )
	{
		StartCoroutine( LoadScene( current, nextSceneName, options, bCacheCurrentScene ) );
 	}

    /// <summary>
    /// シーン移動
    /// </summary>
    /// <param name="current">Current.</param>
    /// <param name="nextSceneName">Next scene name.</param>
    /// <param name="options">Options.</param>
    /// <param name="bCacheCurrentScene">Is current scene cache.</param>
    private IEnumerator LoadScene( IScene current, string nextSceneName, Hashtable options, bool bCacheCurrentScene )
	{
        //ロードが終了するまで待機する
        while( bNowLoading == true )
		{
			yield return null;
		}

        //ロード開始
        bNowLoading = true;
		
		NextSceneName = nextSceneName;

        // Both the scene passed in and the tracked CurrentScene are compared by GameObject name.
        // For example, with CurrentScene named "Scene_Title", a request for "Scene_Title" ends
        // here and no callbacks run.
        if( ( ( current != null ) && ( current.name == nextSceneName ) ) || 
			( ( CurrentScene != null ) && ( CurrentScene.name == nextSceneName ) ) ) //現在のシーンに同じシーンに移動はできない
		{
			NextSceneName = string.Empty;

            //ロード終了
            bNowLoading = false;
			yield break;
		}
			
        IScene scene = GetCachedScene( nextSceneName );
		if( scene == null )
		{
			// The loaded level must contain a GameObject named exactly nextSceneName that carries
			// an IScene, because GameObject.Find picks up the new scene by that name.
			Application.LoadLevelAdditive( nextSceneName );
			while( Application.isLoadingLevel ) yield return null;
			
			GameObject go = GameObject.Find( nextSceneName );
			scene = go.GetComponent<IScene>();
		}

		bool bFinished = false;
		bFinished = false;
		IsLoadCanceled = false;

		scene.transform.parent = activeSceneRoot.transform;
		scene.OnActiveScene( options, () =>
		{
			bFinished = true;
		});
		while( bFinished == false ) yield return null;

		// The new object is destroyed even when it came from the cache, and the outgoing scene is
		// left untouched.
		if( IsLoadCanceled )
		{
			//キャンセルされた時遷移をキャンセル
			GameObject.Destroy( scene.gameObject );

			//ロード終了
			bNowLoading = false;
			
			NextSceneName = string.Empty;
			
			yield break;
		}

        //current設定
        if( current != null ) CurrentScene = current;
		
		if( CurrentScene != null )
		{
			// The outgoing scene moves to the inactive root before its OnDeactiveScene runs. With
			// bCacheCurrentScene true it stays there, and a later request for its name reuses it
			// instead of reloading.
			CurrentScene.transform.parent = disabledSceneRoot.transform;
			
			bFinished = false;
			CurrentScene.OnDeactiveScene( () =>
			{
				bFinished = true;
			});
			while( bFinished == false ) yield return null;

			if( bCacheCurrentScene == false )
			{
				GameObject.Destroy( CurrentScene.gameObject );

				//現在メモリに置いてあるリソース解放
				Resources.UnloadUnusedAssets();
				//ゴミ回収
				System.GC.Collect();
			}
		}
		
		// DidLoadScene and then WillLoadSceneEvent run only after the outgoing scene has finished
		// deactivating.
		CurrentScene = scene;
		CurrentScene.DidLoadScene( options );
		
		if( WillLoadSceneEvent != null ) WillLoadSceneEvent();
		
		//ロード終了
		bNowLoading = false;
		
		NextSceneName = string.Empty;
	}
	
	public bool IsCurrentScene( string name )
	{
		return ( CurrentScene != null ) && ( CurrentScene.name == name );
	}
	
	public bool IsCachedScene( string name )
	{
		return GetDisabledScene( name ) != null;
	}
	
	public void RemoveDisabledScene( string sceneName )
	{
		GameObject disabledScene = GetDisabledScene( sceneName );
		if( disabledScene == null ) return;
		
		// Detaching first means later lookups in this frame no longer see the object as a cached
		// child, since Destroy takes effect only at the end of the frame.
		disabledScene.transform.parent = null;
		GameObject.Destroy( disabledScene );
	}
	
	public void RemoveAllDisabledScene()
	{
		//イテレータを回しているときに削除できないので
		List<Transform> children = new List<Transform>();
		foreach( Transform child in disabledSceneRoot.transform )
		{
			children.Add( child );
		}
		
		foreach( Transform child in children )
		{
			//親がnullにならないと、リソース解放が行われない
			child.parent = null;
			
			//メモリ解放
			GameObject.Destroy( child.gameObject );
		}
	}
	
	#endregion
	
	#region private methods

    IScene GetCachedScene( string sceneName )
    {
        GameObject go = GetDisabledScene( sceneName );
        if( go == null ) return null;

        IScene scene = go.GetComponent<IScene>();
        return scene;
    }
	
	GameObject GetDisabledScene( string name )
	{
		foreach( Transform child in disabledSceneRoot.transform )
		{
			if( child.name == name )
			{
				return child.gameObject;
			}
		}
		
		return null;
	}

    #endregion
}
