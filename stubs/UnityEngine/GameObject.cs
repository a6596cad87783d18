// Stand-in for UnityEngine.GameObject: components, active state, Find, messages. Placeholder
// objects (made for serialised fields, see Placeholders.cs) and their clones answer GetComponent
// by adding the component asked for.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		readonly Transform m_Transform;
		bool m_ActiveSelf = true;
		/// <summary>On a root: a template outside the scene (blank prefab, bundle asset); never active.</summary>
		internal bool m_Prefab;
		internal bool m_Placeholder;
		/// <summary>A placeholder clone active when instantiated: what it adds on request wakes as the prefab's component would have at Instantiate.</summary>
		internal bool m_AwokeAtClone;
		internal bool m_KeepOnLoad;
		/// <summary>activeInHierarchy as of the last refresh (Engine.RefreshActive).</summary>
		internal bool m_WasActive;

		/// <summary>
		/// A plain field with no range check, whereas Unity accepts only layers 0 to 31 and logs an
		/// error for any other value.
		/// </summary>
		public int layer;

		public GameObject() : this( "New Game Object", false ) { }
		public GameObject( string name ) : this( name, false ) { }

		public GameObject( string name, params Type[] components ) : this( name, false )
		{
			foreach( Type t in components ) AddComponent( t );
		}

		internal GameObject( string name, bool prefab )
		{
			this.name = name;
			m_Prefab = prefab;
			m_WasActive = !prefab;
			m_Transform = (Transform)CreateComponent( typeof( Transform ) );
			Engine.Register( this );
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if( !m_ActiveSelf || m_Destroyed ) return false;
				Transform p = m_Transform.m_Parent;
				return p == null ? !m_Prefab : p.m_GameObject.activeInHierarchy;
			}
		}

		/// <summary>activeSelf up the chain, ignoring whether the tree is a prefab (GetComponentsInChildren).</summary>
		internal bool ActiveInOwnTree
		{
			get { return m_ActiveSelf && ( m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.ActiveInOwnTree ); }
		}

		public void SetActive( bool value )
		{
			if( value == m_ActiveSelf ) return;
			m_ActiveSelf = value;
			Engine.RefreshActive( this );
		}

		internal void SetActiveSilently( bool value ) { m_ActiveSelf = value; }

		#region components

		public T AddComponent<T>() { return (T)(object)AddComponent( typeof( T ) ); }

		/// <summary>
		/// Required components first, then the new one: its layout and placeholders are made, then
		/// Awake and OnEnable run if the object is active (else at its first activation).
		/// </summary>
		public Component AddComponent( Type type )
		{
			if( type == typeof( Transform ) ) return m_Transform;
			if( !typeof( Component ).IsAssignableFrom( type ) || type.IsAbstract )
			{
				Debug.LogError( "AddComponent: '" + type.Name + "' is not a component that can be added." );
				return null;
			}
			foreach( RequireComponent req in type.GetCustomAttributes( typeof( RequireComponent ), true ) )
			{
				foreach( Type r in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 } )
				{
					if( r != null && GetComponentNoAdd( r ) == null ) AddComponent( r );
				}
			}
			Component c = CreateComponent( type );
			if( c == null ) return null;
			Placeholders.Fill( c );
			Engine.Added( c );
			return c;
		}

		/// <summary>The bare instance, attached, without layout, placeholders or life cycle.</summary>
		internal Component CreateComponent( Type type )
		{
			Component c;
			Component.s_Pending = this;
			try
			{
				c = (Component)Activator.CreateInstance( type, true );
			}
			catch( System.Reflection.TargetInvocationException e )
			{
				Debug.LogException( e.InnerException );
				return null;
			}
			finally
			{
				Component.s_Pending = null;
			}
			c.m_GameObject = this;
			m_Components.Add( c );
			if( c is MonoBehaviour ) Engine.Register( (MonoBehaviour)c );
			return c;
		}

		internal Component GetComponentNoAdd( Type type )
		{
			foreach( Component c in m_Components )
			{
				if( type.IsInstanceOfType( c ) ) return c;
			}
			return null;
		}

		/// <summary>Also by base class or interface. A placeholder adds what it is asked for.</summary>
		public Component GetComponent( Type type )
		{
			Component c = GetComponentNoAdd( type );
			if( c == null && m_Placeholder && typeof( Component ).IsAssignableFrom( type ) && !type.IsAbstract )
			{
				c = AddComponent( type );
				if( c != null && m_AwokeAtClone ) Engine.Awake( c );
			}
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent( typeof( T ) ); }

		public Component[] GetComponents( Type type )
		{
			return m_Components.FindAll( c => type.IsInstanceOfType( c ) ).ToArray();
		}

		public T[] GetComponents<T>() { return Cast<T>( GetComponents( typeof( T ) ) ); }

		/// <summary>This object first, then its children depth first; active objects only.</summary>
		public Component GetComponentInChildren( Type type )
		{
			List<Component> found = new List<Component>();
			Collect( type, false, true, found );
			if( found.Count == 0 && m_Placeholder && ActiveInOwnTree && typeof( Component ).IsAssignableFrom( type ) && !type.IsAbstract ) return AddComponent( type );
			return found.Count > 0 ? found[0] : null;
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren( typeof( T ) ); }

		public Component[] GetComponentsInChildren( Type type ) { return GetComponentsInChildren( type, false ); }

		public Component[] GetComponentsInChildren( Type type, bool includeInactive )
		{
			List<Component> found = new List<Component>();
			Collect( type, includeInactive, false, found );
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>( false ); }
		public T[] GetComponentsInChildren<T>( bool includeInactive ) { return Cast<T>( GetComponentsInChildren( typeof( T ), includeInactive ) ); }

		void Collect( Type type, bool includeInactive, bool firstOnly, List<Component> into )
		{
			if( !includeInactive && !ActiveInOwnTree ) return;
			foreach( Component c in m_Components )
			{
				if( !type.IsInstanceOfType( c ) ) continue;
				into.Add( c );
				if( firstOnly ) return;
			}
			foreach( Transform child in m_Transform.m_Children.ToArray() )
			{
				child.m_GameObject.Collect( type, includeInactive, firstOnly, into );
				if( firstOnly && into.Count > 0 ) return;
			}
		}

		internal static T[] Cast<T>( Component[] list )
		{
			T[] result = new T[list.Length];
			for( int i = 0; i < list.Length; i++ ) result[i] = (T)(object)list[i];
			return result;
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		#endregion

		#region messages

		public void SendMessage( string methodName ) { Messages.Send( new[] { this }, methodName, null, false, SendMessageOptions.RequireReceiver ); }
		public void SendMessage( string methodName, object value ) { SendMessage( methodName, value, SendMessageOptions.RequireReceiver ); }
		public void SendMessage( string methodName, SendMessageOptions options ) { Messages.Send( new[] { this }, methodName, null, false, options ); }
		public void SendMessage( string methodName, object value, SendMessageOptions options ) { Messages.Send( new[] { this }, methodName, value, true, options ); }

		public void BroadcastMessage( string methodName ) { BroadcastMessage( methodName, null, SendMessageOptions.RequireReceiver ); }
		public void BroadcastMessage( string methodName, object value ) { BroadcastMessage( methodName, value, SendMessageOptions.RequireReceiver ); }
		public void BroadcastMessage( string methodName, SendMessageOptions options ) { BroadcastMessage( methodName, null, options ); }

		public void BroadcastMessage( string methodName, object parameter, SendMessageOptions options )
		{
			List<GameObject> tree = new List<GameObject>();
			Tree( this, tree );
			Messages.Send( tree, methodName, parameter, parameter != null, options );
		}

		public void SendMessageUpwards( string methodName ) { SendMessageUpwards( methodName, null, SendMessageOptions.RequireReceiver ); }
		public void SendMessageUpwards( string methodName, object value ) { SendMessageUpwards( methodName, value, SendMessageOptions.RequireReceiver ); }

		public void SendMessageUpwards( string methodName, object value, SendMessageOptions options )
		{
			List<GameObject> chain = new List<GameObject>();
			for( Transform t = m_Transform; t != null; t = t.m_Parent ) chain.Add( t.m_GameObject );
			Messages.Send( chain, methodName, value, value != null, options );
		}

		static void Tree( GameObject go, List<GameObject> into )
		{
			into.Add( go );
			foreach( Transform child in go.m_Transform.m_Children ) Tree( child.m_GameObject, into );
		}

		#endregion

		/// <summary>
		/// An active object by name, or by path from a root ("Root/Child/Leaf", leading '/' allowed).
		/// </summary>
		public static GameObject Find( string name )
		{
			if( name.IndexOf( '/' ) < 0 )
			{
				foreach( GameObject go in Engine.SceneObjects() )
				{
					if( go.name == name && go.activeInHierarchy ) return go;
				}
				return null;
			}
			string path = name.TrimStart( '/' );
			int slash = path.IndexOf( '/' );
			string rootName = slash < 0 ? path : path.Substring( 0, slash );
			foreach( GameObject go in Engine.SceneObjects() )
			{
				if( go.m_Transform.m_Parent != null || go.name != rootName ) continue;
				Transform t = slash < 0 ? go.m_Transform : go.m_Transform.Find( path.Substring( slash + 1 ) );
				if( t != null && t.m_GameObject.activeInHierarchy ) return t.m_GameObject;
			}
			return null;
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1,
	}
}
