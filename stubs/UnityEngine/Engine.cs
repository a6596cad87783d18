// Stand-in for the Unity player loop: the one entry that is not Unity's own API. The start (host/)
// and the tests drive the game with it:
//
//     var go = new GameObject( "SceneManager" ); go.AddComponent<SceneManager>();   // what a scene holds
//     Engine.Run( 1 );                                        // one frame: Start, Update, coroutines, ...
//     Engine.RunUntil( () => SceneManager.SharedInstance.CurrentScene != null, 60 );  // up to 60 game seconds
//     Engine.Reset();                                         // destroys everything (between tests)
//     Engine.Pause( true ); Engine.Press();                   // app to background; a press on the screen
//     if( Engine.HasQuit ) ...                                // Application.Quit was called
//
// A frame: level loads asked for in the last frame, Start for new behaviours, Update, Invoke,
// coroutines (null, WaitForSeconds, WWW, nested ones), LateUpdate, WaitForEndOfFrame coroutines,
// then the Destroy calls of the frame. Time.deltaTime = FrameStep * Time.timeScale. Frames run as
// fast as they can, except that while a WWW is in flight game time may not run ahead of the real
// clock, so network timeouts are real seconds. Engine state is static: drive it from one thread.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Game seconds per frame.</summary>
		public static float FrameStep = 1f / 30f;

		/// <summary>Set by Application.Quit; the start ends when it sees it.</summary>
		public static bool HasQuit { get; private set; }

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static readonly List<KeyValuePair<float, Object>> s_DelayedDestroy = new List<KeyValuePair<float, Object>>();
		static readonly List<Invocation> s_Invokes = new List<Invocation>();
		static readonly List<KeyValuePair<string, bool>> s_PendingLevels = new List<KeyValuePair<string, bool>>();
		static readonly Stopwatch s_Clock = Stopwatch.StartNew();
		static double s_WallBase;
		static float s_GameBase;

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
		}

		#region frame loop

		public static void Frame()
		{
			HoldToRealClock();

			Time.s_FrameCount++;
			Time.s_DeltaTime = FrameStep * Time.timeScale;
			Time.s_Time += Time.s_DeltaTime;
			Time.s_RealTime += FrameStep;
			Input.NextFrame();

			LoadPendingLevels();

			MonoBehaviour[] behaviours = s_Behaviours.ToArray();
			foreach( MonoBehaviour mb in behaviours )
			{
				if( mb.m_Live && !mb.m_Started )
				{
					mb.m_Started = true;
					Messages.Call( mb, "Start" );
				}
			}
			foreach( MonoBehaviour mb in behaviours )
			{
				if( mb.m_Live && mb.m_Started ) Messages.Call( mb, "Update" );
			}

			RunInvokes();
			RunDelayedDestroys();
			Coroutines.Run( false );

			foreach( MonoBehaviour mb in behaviours )
			{
				if( mb.m_Live && mb.m_Started ) Messages.Call( mb, "LateUpdate" );
			}

			Coroutines.Run( true );
			FlushDestroyQueue();
		}

		public static void Run( int frames )
		{
			for( int i = 0; i < frames; i++ ) Frame();
		}

		/// <summary>Runs frames until done() holds; false when maxGameSeconds (unscaled) passed first.</summary>
		public static bool RunUntil( Func<bool> done, float maxGameSeconds )
		{
			float end = Time.s_RealTime + maxGameSeconds;
			while( !done() )
			{
				if( Time.s_RealTime >= end ) return false;
				Frame();
			}
			return true;
		}

		/// <summary>Destroys every object and clears the engine's state (time, loads, requests, prefs cache).</summary>
		public static void Reset()
		{
			foreach( GameObject go in s_Objects.ToArray() )
			{
				if( go.transform.parent == null ) DestroyNow( go );
			}
			foreach( GameObject go in s_Objects ) go.m_Destroyed = true;
			s_Objects.Clear();
			s_PendingLevels.Clear();
			s_DestroyQueue.Clear();
			s_DelayedDestroy.Clear();
			s_Behaviours.Clear();
			s_Invokes.Clear();
			Coroutines.Clear();
			WWW.AbortAll();
			PlayerPrefs.Forget();
			Time.s_Time = Time.s_DeltaTime = Time.s_RealTime = 0;
			s_WallBase = s_Clock.Elapsed.TotalSeconds;
			s_GameBase = 0;
			Time.s_FrameCount = 0;
			Time.timeScale = 1;
			Input.Clear();
			Screen.orientation = ScreenOrientation.Portrait;
			HasQuit = false;
		}

		/// <summary>The app goes to the background (true) or comes back (false): OnApplicationPause.</summary>
		public static void Pause( bool paused )
		{
			foreach( MonoBehaviour mb in s_Behaviours.ToArray() )
			{
				if( mb.m_Live ) Messages.Call( mb, "OnApplicationPause", paused );
			}
		}

		/// <summary>Application.Quit: OnApplicationQuit, then HasQuit is set.</summary>
		internal static void Quit()
		{
			foreach( MonoBehaviour mb in s_Behaviours.ToArray() )
			{
				if( mb.m_Live ) Messages.Call( mb, "OnApplicationQuit" );
			}
			HasQuit = true;
		}

		/// <summary>A press on the screen: Input.GetMouseButtonDown(0) holds in the next frame.</summary>
		public static void Press()
		{
			Input.Press( null );
		}

		/// <summary>A touch at a screen position: Input.touchCount is 1 (and GetMouseButtonDown(0) holds) in the next frame.</summary>
		public static void Press( Vector2 screenPosition )
		{
			Input.Press( screenPosition );
		}

		/// <summary>While a WWW is in flight, waits until the real clock has caught up with game time.</summary>
		static void HoldToRealClock()
		{
			if( WWW.InFlight == 0 )
			{
				s_WallBase = s_Clock.Elapsed.TotalSeconds;
				s_GameBase = Time.s_RealTime;
				return;
			}
			double target = s_WallBase + ( Time.s_RealTime + FrameStep - s_GameBase );
			double wait = target - s_Clock.Elapsed.TotalSeconds;
			if( wait > 0 ) Thread.Sleep( TimeSpan.FromSeconds( wait ) );
		}

		#endregion

		#region objects

		internal static void Register( GameObject go ) { s_Objects.Add( go ); }
		internal static void Register( MonoBehaviour mb ) { s_Behaviours.Add( mb ); }

		/// <summary>The scene's root objects (not prefabs), in creation order: what the start shows and taps.</summary>
		public static List<GameObject> Roots()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach( GameObject go in SceneObjects() )
			{
				if( go.transform.parent == null ) roots.Add( go );
			}
			return roots;
		}

		/// <summary>Live GameObjects in the scene (not prefabs), in creation order.</summary>
		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach( GameObject go in s_Objects.ToArray() )
			{
				if( !go.m_Destroyed && !go.transform.root.gameObject.m_Prefab ) yield return go;
			}
		}

		internal static void QueueDestroy( Object obj, float delay )
		{
			if( delay > 0 ) s_DelayedDestroy.Add( new KeyValuePair<float, Object>( Time.s_Time + delay, obj ) );
			else if( !s_DestroyQueue.Contains( obj ) ) s_DestroyQueue.Add( obj );
		}

		static void RunDelayedDestroys()
		{
			for( int i = 0; i < s_DelayedDestroy.Count; i++ )
			{
				if( s_DelayedDestroy[i].Key > Time.s_Time ) continue;
				QueueDestroy( s_DelayedDestroy[i].Value, 0 );
				s_DelayedDestroy.RemoveAt( i-- );
			}
		}

		static void FlushDestroyQueue()
		{
			// OnDestroy handlers may destroy more; those go in the same flush.
			for( int round = 0; s_DestroyQueue.Count > 0 && round < 100; round++ )
			{
				Object[] batch = s_DestroyQueue.ToArray();
				s_DestroyQueue.Clear();
				foreach( Object obj in batch ) DestroyNow( obj );
			}
		}

		/// <summary>OnDisable and OnDestroy run, then the object and everything under it is gone.</summary>
		internal static void DestroyNow( Object obj )
		{
			if( ReferenceEquals( obj, null ) || obj.m_Destroyed ) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if( go != null )
			{
				List<GameObject> tree = new List<GameObject>();
				Collect( go, tree );
				foreach( GameObject g in tree )
				{
					foreach( Component c in g.m_Components.ToArray() ) Retire( c );
				}
				foreach( GameObject g in tree )
				{
					foreach( Component c in g.m_Components.ToArray() ) CallOnDestroy( c );
				}
				if( go.transform.parent != null ) go.transform.parent.m_Children.Remove( go.transform );
				foreach( GameObject g in tree )
				{
					foreach( Component c in g.m_Components ) Forget( c );
					g.m_Destroyed = true;
					s_Objects.Remove( g );
				}
			}
			else if( comp != null )
			{
				if( comp is Transform )
				{
					Debug.LogError( "Can't destroy Transform component of '" + comp.name + "'." );
					return;
				}
				Retire( comp );
				CallOnDestroy( comp );
				if( comp.m_GameObject != null ) comp.m_GameObject.m_Components.Remove( comp );
				Forget( comp );
			}
			else
			{
				obj.m_Destroyed = true;
			}
		}

		static void Collect( GameObject go, List<GameObject> into )
		{
			into.Add( go );
			foreach( Transform child in go.transform.m_Children ) Collect( child.gameObject, into );
		}

		/// <summary>OnDisable if it was enabled; its coroutines and invokes end.</summary>
		static void Retire( Component c )
		{
			Behaviour b = c as Behaviour;
			if( b == null || c.m_Destroyed ) return;
			b.m_Dying = true;
			b.RefreshLive();
			MonoBehaviour mb = b as MonoBehaviour;
			if( mb != null )
			{
				Coroutines.Stop( mb, null );
				CancelInvokes( mb );
			}
		}

		static void CallOnDestroy( Component c )
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if( mb != null && mb.m_Awoken && !mb.m_Destroyed ) Messages.Call( mb, "OnDestroy" );
		}

		static void Forget( Component c )
		{
			c.m_Destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if( mb != null ) s_Behaviours.Remove( mb );
		}

		#endregion

		#region activation

		/// <summary>
		/// After a GameObject's activeSelf or parent changed: components under it that became active
		/// in the hierarchy get Awake (the first time) and OnEnable; those that became inactive get
		/// OnDisable and lose their coroutines.
		/// </summary>
		internal static void RefreshActive( GameObject go )
		{
			if( go.m_Destroyed ) return;
			bool now = go.activeInHierarchy;
			if( now == go.m_WasActive ) return;
			go.m_WasActive = now;
			foreach( Component c in go.m_Components.ToArray() )
			{
				if( now ) Awake( c );
				Behaviour b = c as Behaviour;
				if( b != null ) b.RefreshLive();
				if( !now && c is MonoBehaviour ) Coroutines.Stop( (MonoBehaviour)c, null );
			}
			foreach( Transform child in go.transform.m_Children.ToArray() ) RefreshActive( child.gameObject );
		}

		/// <summary>A component just added: Awake and OnEnable now if its object is active.</summary>
		internal static void Added( Component c )
		{
			if( !c.m_GameObject.activeInHierarchy ) return;
			Awake( c );
			Behaviour b = c as Behaviour;
			if( b != null ) b.RefreshLive();
		}

		internal static void Awake( Component c )
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if( mb == null || mb.m_Awoken || mb.m_Destroyed ) return;
			mb.m_Awoken = true;
			Messages.Call( mb, "Awake" );
		}

		#endregion

		#region invoke

		internal static void AddInvoke( MonoBehaviour owner, string method, float delay )
		{
			s_Invokes.Add( new Invocation { owner = owner, method = method, time = Time.s_Time + delay } );
		}

		internal static void CancelInvokes( MonoBehaviour owner )
		{
			s_Invokes.RemoveAll( i => i.owner == (object)owner );
		}

		static void RunInvokes()
		{
			foreach( Invocation inv in s_Invokes.ToArray() )
			{
				if( inv.time > Time.s_Time ) continue;
				s_Invokes.Remove( inv );
				if( !inv.owner.m_Destroyed ) Messages.Call( inv.owner, inv.method );
			}
		}

		#endregion

		#region levels

		internal static void QueueLevel( string name, bool additive )
		{
			s_PendingLevels.Add( new KeyValuePair<string, bool>( name, additive ) );
		}

		internal static bool IsLoadingLevel { get { return s_PendingLevels.Count > 0; } }

		/// <summary>
		/// What the scene file would hold: a root GameObject named after the scene with the
		/// MonoBehaviour of that name. A full load first destroys what DontDestroyOnLoad didn't keep.
		/// </summary>
		static void LoadPendingLevels()
		{
			while( s_PendingLevels.Count > 0 )
			{
				KeyValuePair<string, bool> level = s_PendingLevels[0];
				s_PendingLevels.RemoveAt( 0 );
				if( !level.Value )
				{
					foreach( GameObject go in SceneObjects() )
					{
						if( go.transform.parent == null && !go.m_KeepOnLoad ) DestroyNow( go );
					}
				}
				Type type = TypeIndex.Find( level.Key );
				if( type == null || !typeof( MonoBehaviour ).IsAssignableFrom( type ) || type.IsAbstract )
				{
					Debug.LogError( "Level '" + level.Key + "' (-1) couldn't be loaded because it has not been added to the build settings." );
					continue;
				}
				new GameObject( level.Key ).AddComponent( type );
			}
		}

		#endregion
	}
}
