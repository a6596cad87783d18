// Stand-in for Unity's message dispatch: life-cycle methods and SendMessage/BroadcastMessage are
// found by name on the component's class and its bases, public or not, with no argument or one.
// An exception in a handler is logged and the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> s_Cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		/// <summary>The methods of that name declared nearest to the class (a subclass's hides its base's).</summary>
		static MethodInfo[] Find( Type type, string name )
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>( type, name );
			MethodInfo[] found;
			if( s_Cache.TryGetValue( key, out found ) ) return found;
			found = new MethodInfo[0];
			for( Type t = type; t != null && t != typeof( MonoBehaviour ) && t != typeof( object ); t = t.BaseType )
			{
				List<MethodInfo> list = new List<MethodInfo>();
				foreach( MethodInfo mi in t.GetMethods( Flags ) )
				{
					if( mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= 1 ) list.Add( mi );
				}
				if( list.Count > 0 )
				{
					found = list.ToArray();
					break;
				}
			}
			s_Cache[key] = found;
			return found;
		}

		/// <summary>
		/// Calls the method (with the value when it takes one, else without); an IEnumerator it returns
		/// runs as a coroutine. False when the class has no such method.
		/// </summary>
		static bool TryInvoke( MonoBehaviour target, string name, object value, bool hasValue, out object result )
		{
			result = null;
			MethodInfo[] methods = Find( target.GetType(), name );
			if( methods.Length == 0 ) return false;
			MethodInfo mi = methods[0];
			foreach( MethodInfo m in methods )
			{
				if( ( m.GetParameters().Length == 1 ) == hasValue ) mi = m;
			}
			ParameterInfo[] ps = mi.GetParameters();
			object[] args = null;
			if( ps.Length == 1 )
			{
				Type pt = ps[0].ParameterType;
				args = new object[] { value ?? ( pt.IsValueType ? Activator.CreateInstance( pt ) : null ) };
			}
			try
			{
				result = mi.Invoke( target, args );
			}
			catch( TargetInvocationException e )
			{
				Debug.LogException( e.InnerException );
			}
			catch( ArgumentException e )
			{
				Debug.LogError( "Failed to call function " + name + " of class " + target.GetType().Name + ": " + e.Message );
			}
			return true;
		}

		/// <summary>A life-cycle call such as "Update"; Start may be a coroutine.</summary>
		internal static void Call( MonoBehaviour target, string name )
		{
			object result;
			if( TryInvoke( target, name, null, false, out result ) && result is IEnumerator ) target.StartCoroutine( (IEnumerator)result );
		}

		internal static void Call( MonoBehaviour target, string name, object value )
		{
			object result;
			TryInvoke( target, name, value, true, out result );
		}

		/// <summary>Calls the method and hands back what it returned (StartCoroutine by name).</summary>
		internal static object Invoke( MonoBehaviour target, string name, object value, bool hasValue )
		{
			object result;
			TryInvoke( target, name, value, hasValue, out result );
			return result;
		}

		/// <summary>SendMessage and its kin: every MonoBehaviour, enabled or not, of each active object.</summary>
		internal static void Send( IEnumerable<GameObject> objects, string name, object value, bool hasValue, SendMessageOptions options )
		{
			bool received = false;
			foreach( GameObject go in objects )
			{
				if( !go.activeInHierarchy ) continue;
				foreach( Component c in go.m_Components.ToArray() )
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if( mb == null || mb.m_Destroyed ) continue;
					object result;
					if( !TryInvoke( mb, name, value, hasValue, out result ) ) continue;
					received = true;
					if( result is IEnumerator ) mb.StartCoroutine( (IEnumerator)result );
				}
			}
			if( !received && options == SendMessageOptions.RequireReceiver )
			{
				Debug.LogError( "SendMessage " + name + " has no receiver!" );
			}
		}
	}
}
