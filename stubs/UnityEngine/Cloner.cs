// Stand-in for Object.Instantiate: clones a GameObject tree with its components and their
// serialised field values, as Unity's serialisation would copy them. References to objects inside
// the source tree point at their clones; arrays, lists and [Serializable] instances are copied;
// other references are shared. The clone's components get Awake/OnEnable once it is all built.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal sealed class Cloner
	{
		/// <summary>
		/// Unity's own serialisation depth limit is 10 nested levels; here Copy returns null once
		/// nesting reaches 7.
		/// </summary>
		const int MaxDepth = 7;

		readonly Dictionary<Object, Object> m_Map = new Dictionary<Object, Object>( ReferenceEqualityComparer.Instance );
		readonly List<KeyValuePair<Component, Component>> m_Components = new List<KeyValuePair<Component, Component>>();

		internal static Object Instantiate( Object original )
		{
			if( original == null ) throw new ArgumentException( "The Object you want to instantiate is null." );
			GameObject source = original as GameObject ?? ( original is Component ? ( (Component)original ).gameObject : null );
			if( source == null )
			{
				Object copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Cloner cloner = new Cloner();
			GameObject root = cloner.CloneTree( source, null );
			root.name = source.name + "(Clone)";
			foreach( KeyValuePair<Component, Component> pair in cloner.m_Components ) cloner.CopyFields( pair.Key, pair.Value, pair.Key.GetType(), 0 );
			root.m_Prefab = false;
			Engine.RefreshActive( root );
			foreach( Object o in cloner.m_Map.Values )
			{
				GameObject go = o as GameObject;
				if( go != null && go.m_Placeholder ) go.m_AwokeAtClone = go.activeInHierarchy;
			}
			return cloner.m_Map[original];
		}

		/// <summary>The tree is built outside the scene (a prefab root) so nothing wakes up half made.</summary>
		GameObject CloneTree( GameObject src, Transform parent )
		{
			GameObject go = new GameObject( src.name, true );
			go.m_WasActive = false;
			go.m_Placeholder = src.m_Placeholder;
			go.layer = src.layer;
			go.SetActiveSilently( src.activeSelf );
			go.transform.CopyPose( src.transform );
			if( parent != null )
			{
				go.m_Prefab = false;
				go.transform.m_Parent = parent;
				parent.m_Children.Add( go.transform );
			}
			m_Map[src] = go;
			m_Map[src.transform] = go.transform;
			foreach( Component c in src.m_Components )
			{
				if( c is Transform ) continue;
				Component copy = go.CreateComponent( c.GetType() );
				if( copy == null ) continue;
				m_Map[c] = copy;
				m_Components.Add( new KeyValuePair<Component, Component>( c, copy ) );
			}
			foreach( Transform child in src.transform.m_Children ) CloneTree( child.gameObject, go.transform );
			return go;
		}

		void CopyFields( object src, object dst, Type type, int depth )
		{
			foreach( FieldInfo f in Placeholders.SerializedFields( type ) )
			{
				// what Unity doesn't serialise keeps what the clone's constructor made
				if( IsSerialized( f.FieldType ) ) f.SetValue( dst, Copy( f.GetValue( src ), depth ) );
			}
		}

		static bool IsSerialized( Type t )
		{
			if( t.IsArray ) return t.GetArrayRank() == 1 && IsSerialized( t.GetElementType() );
			// Jagged arrays and lists of lists pass this test and are copied here, though Unity
			// serialises neither, so in Unity such fields keep what the clone's constructor made.
			if( Placeholders.IsList( t ) ) return IsSerialized( t.GetGenericArguments()[0] );
			return t.IsValueType || t == typeof( string ) || typeof( Object ).IsAssignableFrom( t ) || Placeholders.IsSerializableClass( t );
		}

		object Copy( object value, int depth )
		{
			// A null field of a [Serializable] class stays null in the clone here, whereas Unity's
			// serialisation gives the clone a new default instance.
			if( value == null ) return null;
			Object obj = value as Object;
			if( !ReferenceEquals( obj, null ) )
			{
				Object mapped;
				return m_Map.TryGetValue( obj, out mapped ) ? mapped : obj;
			}
			Type t = value.GetType();
			if( t.IsValueType || t == typeof( string ) ) return value;
			if( depth >= MaxDepth ) return null;
			if( t.IsArray && t.GetArrayRank() == 1 )
			{
				Array src = (Array)value;
				Array dst = Array.CreateInstance( t.GetElementType(), src.Length );
				for( int i = 0; i < src.Length; i++ ) dst.SetValue( Copy( src.GetValue( i ), depth + 1 ), i );
				return dst;
			}
			if( Placeholders.IsList( t ) )
			{
				IList dst = (IList)Activator.CreateInstance( t );
				foreach( object item in (IList)value ) dst.Add( Copy( item, depth + 1 ) );
				return dst;
			}
			if( Placeholders.IsSerializableClass( t ) )
			{
				// The copy takes the value's runtime type, so a derived instance stays derived,
				// whereas Unity copies by the field's declared type and drops the derived part.
				object dst = t.GetConstructor( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null ) != null
					? Activator.CreateInstance( t, true ) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject( t );
				CopyFields( value, dst, t, depth + 1 );
				return dst;
			}
			return null;
		}
	}
}
