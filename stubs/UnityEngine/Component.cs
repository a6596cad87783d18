// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour. The engine calls a
// MonoBehaviour's Awake, OnEnable, Start, Update, LateUpdate, OnDisable and OnDestroy by name
// (any visibility, see Messages.cs); coroutines and Invoke run in the frame loop (Engine.cs).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		/// <summary>The object a component being constructed belongs to, so field initialisers see it.</summary>
		[ThreadStatic] internal static GameObject s_Pending;

		internal GameObject m_GameObject;

		public Component()
		{
			// Field initialisers and constructors see gameObject here, whereas Unity throws when
			// its API, gameObject included, is called from a MonoBehaviour constructor or field
			// initialiser.
			m_GameObject = s_Pending;
			s_Pending = null;
		}

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject == null ? null : m_GameObject.transform; } }

		public override string name
		{
			get { return m_GameObject == null ? "" : m_GameObject.name; }
			set { if( m_GameObject != null ) m_GameObject.name = value; }
		}

		public Component GetComponent( Type type ) { return m_GameObject.GetComponent( type ); }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component[] GetComponents( Type type ) { return m_GameObject.GetComponents( type ); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public Component GetComponentInChildren( Type type ) { return m_GameObject.GetComponentInChildren( type ); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren( Type type ) { return m_GameObject.GetComponentsInChildren( type ); }
		public Component[] GetComponentsInChildren( Type type, bool includeInactive ) { return m_GameObject.GetComponentsInChildren( type, includeInactive ); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>( bool includeInactive ) { return m_GameObject.GetComponentsInChildren<T>( includeInactive ); }

		public Animation animation { get { return m_GameObject.animation; } }
		public AudioSource audio { get { return m_GameObject.audio; } }
		public Camera camera { get { return m_GameObject.camera; } }
		public Collider collider { get { return m_GameObject.collider; } }

		public void SendMessage( string methodName ) { m_GameObject.SendMessage( methodName ); }
		public void SendMessage( string methodName, object value ) { m_GameObject.SendMessage( methodName, value ); }
		public void SendMessage( string methodName, SendMessageOptions options ) { m_GameObject.SendMessage( methodName, options ); }
		public void SendMessage( string methodName, object value, SendMessageOptions options ) { m_GameObject.SendMessage( methodName, value, options ); }
		public void BroadcastMessage( string methodName ) { m_GameObject.BroadcastMessage( methodName ); }
		public void BroadcastMessage( string methodName, object parameter ) { m_GameObject.BroadcastMessage( methodName, parameter ); }
		public void BroadcastMessage( string methodName, object parameter, SendMessageOptions options ) { m_GameObject.BroadcastMessage( methodName, parameter, options ); }
		public void SendMessageUpwards( string methodName ) { m_GameObject.SendMessageUpwards( methodName ); }
		public void SendMessageUpwards( string methodName, object value ) { m_GameObject.SendMessageUpwards( methodName, value ); }
		public void SendMessageUpwards( string methodName, object value, SendMessageOptions options ) { m_GameObject.SendMessageUpwards( methodName, value, options ); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		/// <summary>Enabled and active in the hierarchy, OnEnable called (and OnDisable not yet).</summary>
		internal bool m_Live;
		internal bool m_Dying;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				m_Enabled = value;
				RefreshLive();
			}
		}

		/// <summary>Calls OnEnable or OnDisable when whether it is live changed.</summary>
		internal void RefreshLive()
		{
			MonoBehaviour mb = this as MonoBehaviour;
			bool live = m_Enabled && !m_Dying && !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy && ( mb == null || mb.m_Awoken );
			if( live == m_Live ) return;
			m_Live = live;
			if( mb != null ) Messages.Call( mb, live ? "OnEnable" : "OnDisable" );
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;

		/// <summary>The first step runs now; the rest in the frame loop. Null on an inactive object.</summary>
		public Coroutine StartCoroutine( IEnumerator routine ) { return Coroutines.Start( this, routine, null ); }

		public Coroutine StartCoroutine( string methodName ) { return StartCoroutine( methodName, null ); }

		/// <summary>By name (non-public too), with at most one argument; StopCoroutine(name) stops it.</summary>
		public Coroutine StartCoroutine( string methodName, object value )
		{
			IEnumerator routine = Messages.Invoke( this, methodName, value, value != null ) as IEnumerator;
			if( routine == null )
			{
				Debug.LogError( "Coroutine '" + methodName + "' couldn't be started!" );
				return null;
			}
			return Coroutines.Start( this, routine, methodName );
		}

		public void StopCoroutine( string methodName ) { Coroutines.Stop( this, methodName ); }
		public void StopAllCoroutines() { Coroutines.Stop( this, null ); }

		public void Invoke( string methodName, float time ) { Engine.AddInvoke( this, methodName, time ); }
	}
}
