// Stand-in for what the editor's scene and prefab files would hold (there are none here). When a
// component is added (AddComponent, a layout line, a placeholder), two things happen before its
// Awake:
// 1. Its view layout is built: the manifest resource "Layouts/<ClassName>.txt" of any loaded
//    assembly (src/Resources/Layouts/<ClassName>.txt; a base class's file serves its subclasses).
//    One line per child, "path ComponentType [ComponentType...]" (path may be nested "a/b/c",
//    "quoted" when it holds blanks, "." for the object itself; types by simple class name; a
//    button type written "UIButtonMessage:OnClickX" is wired as its prefab would be: its target is
//    the view, its functionName OnClickX; a type written "Type:field:Value" gets that value in
//    a serialised field, an enum by name, an asset (e.g. an Animation's clip) an empty one of that
//    name, as its prefab would hold it); "@field path
//    ComponentType..." lines build the blank prefab of the view's GameObject field "field" the
//    same way (a class-less prefab the code instantiates); "field = N" fills a serialised array or
//    list field with N blank items (a component item is a child named "field[i]"), "field = A B"
//    with items named A and B (prefab names the code looks for; "@A ..." builds one); "field =
//    path" of a field that is no array points it at the object the layout built at that path
//    ("." the view's own object: a button that is its own); else, for a
//    GameObject field "field = Name" names its blank prefab as the original prefab asset was
//    named (its clones are "Name(Clone)", names the code looks for; "@field ..." lines still
//    build it); the word "inactive" among a line's types leaves that object inactive, as its
//    prefab saved it; the word "only" on an "@field ." line makes that prefab carry only what its
//    lines give it (it adds nothing when asked, for code that asks its clones whether they carry a
//    class); '#' starts a comment line.
// 2. Each field Unity would serialise (public or [SerializeField], not static, not readonly, not
//    [NonSerialized]) that is still null gets a blank placeholder: a component type a child named
//    after the field (an existing child of that name is reused) carrying it; a GameObject the
//    existing child of that name (an anchor a layout places), else a blank prefab; an asset
//    (AudioClip, Texture2D, TextAsset, Mesh, ...; UIAtlas and UIFont, NGUI's asset components, on
//    a blank prefab) the game's resource of that name if it holds one (a text file under
//    src/Resources, e.g. the item "Story/Tutorial000" of a "StoryList = ..." line), else an empty
//    one; a [Serializable] class a new instance
//    filled the same way; a string ""; an array or list an empty one. Placeholder objects and
//    their clones answer GetComponent by adding the component. Nesting is bounded and a class is
//    never nested in itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	internal static class Placeholders
	{
		const int MaxDepth = 3;
		static readonly string[] AssetComponents = { "UIAtlas", "UIFont" };

		/// <summary>The component and [Serializable] classes being filled, outermost first.</summary>
		static readonly List<Type> s_Chain = new List<Type>();
		static readonly Dictionary<Type, Layout> s_Layouts = new Dictionary<Type, Layout>();

		class Layout
		{
			public readonly List<string[]> children = new List<string[]>();
			public readonly List<KeyValuePair<string, int>> counts = new List<KeyValuePair<string, int>>();
			public readonly Dictionary<string, string[]> itemNames = new Dictionary<string, string[]>();
			public readonly Dictionary<string, List<string[]>> prefabs = new Dictionary<string, List<string[]>>();
		}

		internal static void Fill( Component c )
		{
			Type type = c.GetType();
			if( type.Assembly == typeof( Object ).Assembly ) return;
			s_Chain.Add( type );
			try
			{
				BuildLayout( c, type );
				FillFields( c, c, type );
			}
			finally
			{
				s_Chain.RemoveAt( s_Chain.Count - 1 );
			}
		}

		#region fields

		/// <summary>The fields Unity would serialise, declared on the class and its bases.</summary>
		internal static IEnumerable<FieldInfo> SerializedFields( Type type )
		{
			for( Type t = type; t != null && t != typeof( Object ) && t != typeof( object ); t = t.BaseType )
			{
				foreach( FieldInfo f in t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
				{
					if( f.IsInitOnly || f.IsDefined( typeof( NonSerializedAttribute ), false ) ) continue;
					if( f.IsPublic || f.IsDefined( typeof( SerializeField ), false ) ) yield return f;
				}
			}
		}

		/// <summary>A class of the game's own marked [Serializable] (not a collection of the runtime's).</summary>
		internal static bool IsSerializableClass( Type t )
		{
			return t.IsClass && !t.IsAbstract && t.IsDefined( typeof( SerializableAttribute ), false ) && t.Assembly != typeof( object ).Assembly
				&& !typeof( Delegate ).IsAssignableFrom( t ) && !typeof( Object ).IsAssignableFrom( t );
		}

		internal static bool IsList( Type t )
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof( List<> );
		}

		static void FillFields( Component owner, object target, Type type )
		{
			foreach( FieldInfo f in SerializedFields( type ) )
			{
				if( f.DeclaringType.Assembly == typeof( Object ).Assembly || f.GetValue( target ) != null ) continue;
				Type ft = f.FieldType;
				object value = null;
				if( ft == typeof( string ) ) value = "";
				else if( ft.IsArray && ft.GetArrayRank() == 1 ) value = Array.CreateInstance( ft.GetElementType(), 0 );
				else if( IsList( ft ) ) value = Activator.CreateInstance( ft );
				else value = Make( owner, f.Name, ft );
				if( value != null ) f.SetValue( target, value );
			}
		}

		/// <summary>A blank placeholder of that type for a field (or an item) named name; null when none is made.</summary>
		static object Make( Component owner, string name, Type ft )
		{
			if( s_Chain.Contains( ft ) || s_Chain.Count > MaxDepth ) return null;
			if( ft == typeof( GameObject ) )
			{
				Transform anchor = owner.transform.Find( name );
				if( anchor != null ) return anchor.gameObject;
				GameObject prefab = BlankPrefab( name );
				Layout layout = FindLayout( owner.GetType() );
				List<string[]> lines;
				if( layout != null && layout.prefabs.TryGetValue( name, out lines ) ) BuildChildren( owner, owner.GetType(), prefab.transform, lines );
				return prefab;
			}
			if( typeof( Component ).IsAssignableFrom( ft ) )
			{
				if( ft.IsAbstract ) return null;
				if( Array.IndexOf( AssetComponents, ft.Name ) >= 0 ) return BlankPrefab( name ).AddComponent( ft );
				Transform child = owner.transform.Find( name );
				if( child == null )
				{
					GameObject go = new GameObject( name );
					go.m_Placeholder = true;
					go.transform.SetParent( owner.transform, false );
					child = go.transform;
				}
				if( ft == typeof( Transform ) ) return child;
				return child.gameObject.GetComponentNoAdd( ft ) ?? child.gameObject.AddComponent( ft );
			}
			if( typeof( Object ).IsAssignableFrom( ft ) )
			{
				if( ft.IsAbstract ) return null;
				Object asset = ft == typeof( TextAsset ) ? Resources.Load( name ) : null;
				if( asset != null ) return asset;
				asset = (Object)Activator.CreateInstance( ft, true );
				asset.name = name;
				return asset;
			}
			if( IsSerializableClass( ft ) && ft.GetConstructor( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null ) != null )
			{
				object instance = Activator.CreateInstance( ft, true );
				s_Chain.Add( ft );
				try
				{
					FillFields( owner, instance, ft );
				}
				finally
				{
					s_Chain.RemoveAt( s_Chain.Count - 1 );
				}
				return instance;
			}
			return null;
		}

		/// <summary>A template object outside the scene that carries whatever is asked of it.</summary>
		internal static GameObject BlankPrefab( string name )
		{
			GameObject go = new GameObject( name, true );
			go.m_Placeholder = true;
			return go;
		}

		#endregion

		#region layouts

		static void BuildLayout( Component c, Type type )
		{
			Layout layout = FindLayout( type );
			if( layout == null ) return;
			BuildChildren( c, type, c.transform, layout.children );
			foreach( KeyValuePair<string, int> count in layout.counts )
			{
				FieldInfo f = null;
				foreach( FieldInfo sf in SerializedFields( type ) )
				{
					if( sf.Name == count.Key ) f = sf;
				}
				if( f == null )
				{
					Debug.LogError( "Layout of " + type.Name + ": no serialised field '" + count.Key + "'." );
					continue;
				}
				string[] names;
				layout.itemNames.TryGetValue( count.Key, out names );
				Transform at = names == null || f.FieldType.IsArray || IsList( f.FieldType ) ? null : names[0] == "." ? c.transform : c.transform.Find( names[0] );
				if( at != null )
				{
					f.SetValue( c, f.FieldType == typeof( GameObject ) ? at.gameObject : at.gameObject.GetComponentNoAdd( f.FieldType ) ?? at.gameObject.AddComponent( f.FieldType ) );
					continue;
				}
				if( f.FieldType == typeof( GameObject ) )
				{
					GameObject prefab = (GameObject)Make( c, f.Name, f.FieldType );
					if( prefab != null && names != null ) prefab.name = names[0];
					f.SetValue( c, prefab );
					continue;
				}
				Type elem = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
				Array items = Array.CreateInstance( elem, count.Value );
				for( int i = 0; i < count.Value; i++ )
				{
					object item = elem == typeof( string ) ? "" : Make( c, names != null ? names[i] : f.Name + "[" + i + "]", elem );
					if( item != null ) items.SetValue( item, i );
				}
				if( f.FieldType.IsArray ) f.SetValue( c, items );
				else f.SetValue( c, Activator.CreateInstance( f.FieldType, items ) );
			}
		}

		/// <summary>Builds "path Type[:Function]..." lines under root; a Function wires the component's target/functionName to c.</summary>
		static void BuildChildren( Component c, Type type, Transform root, List<string[]> lines )
		{
			foreach( string[] line in lines )
			{
				Transform t = root;
				foreach( string part in line[0].Split( '/' ) )
				{
					if( part.Length == 0 || part == "." ) continue;
					Transform next = t.Find( part );
					if( next == null )
					{
						next = new GameObject( part ).transform;
						next.SetParent( t, false );
					}
					t = next;
				}
				for( int i = 1; i < line.Length; i++ )
				{
					if( line[i] == "inactive" )
					{
						t.gameObject.SetActive( false );
						continue;
					}
					if( line[i] == "only" )
					{
						t.gameObject.m_Placeholder = false;
						continue;
					}
					string[] spec = line[i].Split( ':' );
					Type ct = TypeIndex.Find( spec[0] );
					if( ct == null ) Debug.LogError( "Layout of " + type.Name + ": no component class '" + spec[0] + "'." );
					else if( s_Chain.Contains( ct ) ) Debug.LogError( "Layout of " + type.Name + ": '" + spec[0] + "' would nest in itself." );
					else
					{
						Component added = t.gameObject.GetComponentNoAdd( ct ) ?? t.gameObject.AddComponent( ct );
						if( spec.Length > 2 ) Set( added, spec[1], spec[2] );
						else if( spec.Length > 1 ) Wire( added, c.gameObject, spec[1] );
					}
				}
			}
		}

		/// <summary>What a prefab holds for a button: the object and the method its click is sent to.</summary>
		static void Wire( Component button, GameObject target, string function )
		{
			FieldInfo t = button.GetType().GetField( "target" ), f = button.GetType().GetField( "functionName" );
			if( t == null || f == null || t.FieldType != typeof( GameObject ) || f.FieldType != typeof( string ) )
			{
				Debug.LogError( "Layout: " + button.GetType().Name + " has no target and functionName to wire to '" + function + "'." );
				return;
			}
			t.SetValue( button, target );
			f.SetValue( button, function );
		}

		/// <summary>A value a prefab holds in a serialised field: an enum by name, a number, a bool, a string, or an asset (an empty one of that name).</summary>
		static void Set( Component component, string field, string value )
		{
			FieldInfo f = null;
			foreach( FieldInfo sf in SerializedFields( component.GetType() ) )
			{
				if( sf.Name == field ) f = sf;
			}
			if( f == null )
			{
				Debug.LogError( "Layout: " + component.GetType().Name + " has no serialised field '" + field + "'." );
				return;
			}
			if( typeof( Object ).IsAssignableFrom( f.FieldType ) ) f.SetValue( component, Make( component, value, f.FieldType ) );
			else f.SetValue( component, f.FieldType.IsEnum ? Enum.Parse( f.FieldType, value ) : Convert.ChangeType( value, f.FieldType, System.Globalization.CultureInfo.InvariantCulture ) );
		}

		static Layout FindLayout( Type type )
		{
			for( Type t = type; t != null && t != typeof( MonoBehaviour ); t = t.BaseType )
			{
				Layout layout;
				if( !s_Layouts.TryGetValue( t, out layout ) )
				{
					layout = ReadLayout( t );
					s_Layouts[t] = layout;
				}
				if( layout != null ) return layout;
			}
			return null;
		}

		static Layout ReadLayout( Type type )
		{
			string resource = "Layouts/" + type.Name + ".txt";
			Stream stream = type.Assembly.GetManifestResourceStream( resource );
			foreach( Assembly asm in AppDomain.CurrentDomain.GetAssemblies() )
			{
				if( stream != null ) break;
				if( !asm.IsDynamic ) stream = asm.GetManifestResourceStream( resource );
			}
			if( stream == null ) return null;
			Layout layout = new Layout();
			using( StreamReader reader = new StreamReader( stream ) )
			{
				string line;
				while( ( line = reader.ReadLine() ) != null )
				{
					line = line.Trim();
					if( line.Length == 0 || line.StartsWith( "#" ) ) continue;
					int eq = line.IndexOf( '=' );
					if( eq > 0 )
					{
						string field = line.Substring( 0, eq ).Trim(), value = line.Substring( eq + 1 ).Trim();
						int count;
						if( !int.TryParse( value, out count ) )
						{
							layout.itemNames[field] = Tokens( value );
							count = layout.itemNames[field].Length;
						}
						layout.counts.Add( new KeyValuePair<string, int>( field, count ) );
						continue;
					}
					string[] tokens = Tokens( line );
					if( tokens[0].StartsWith( "@" ) )
					{
						List<string[]> lines;
						if( !layout.prefabs.TryGetValue( tokens[0].Substring( 1 ), out lines ) ) layout.prefabs[tokens[0].Substring( 1 )] = lines = new List<string[]>();
						string[] rest = new string[ tokens.Length - 1 ];
						Array.Copy( tokens, 1, rest, 0, rest.Length );
						lines.Add( rest );
					}
					else layout.children.Add( tokens );
				}
			}
			return layout;
		}

		/// <summary>Words split on blanks; a "quoted path" may hold blanks.</summary>
		static string[] Tokens( string line )
		{
			List<string> tokens = new List<string>();
			int i = 0;
			while( i < line.Length )
			{
				if( char.IsWhiteSpace( line[i] ) ) { i++; continue; }
				int end;
				if( line[i] == '"' )
				{
					end = line.IndexOf( '"', i + 1 );
					if( end < 0 ) end = line.Length;
					tokens.Add( line.Substring( i + 1, end - i - 1 ) );
					i = end + 1;
					continue;
				}
				end = i;
				while( end < line.Length && !char.IsWhiteSpace( line[end] ) ) end++;
				tokens.Add( line.Substring( i, end - i ) );
				i = end;
			}
			return tokens.ToArray();
		}

		#endregion
	}

	/// <summary>Classes by simple (or full) name across the loaded assemblies: layouts, scenes, AddComponent(string).</summary>
	internal static class TypeIndex
	{
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

		internal static Type Find( string name )
		{
			Type found;
			if( s_Types.TryGetValue( name, out found ) && found != null ) return found;
			foreach( Assembly asm in AppDomain.CurrentDomain.GetAssemblies() )
			{
				if( asm.IsDynamic ) continue;
				Type[] types;
				try
				{
					types = asm.GetTypes();
				}
				catch( ReflectionTypeLoadException e )
				{
					types = e.Types;
				}
				foreach( Type t in types )
				{
					if( t != null && ( t.Name == name || t.FullName == name ) && typeof( Component ).IsAssignableFrom( t ) )
					{
						s_Types[name] = t;
						return t;
					}
				}
			}
			return null;
		}
	}
}
