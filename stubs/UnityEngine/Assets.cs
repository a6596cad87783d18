// Stand-in for Unity's assets: TextAsset (text and bytes), blank Texture2D, Mesh,
// AudioClip (length 0), AnimationClip (length from its curves), AnimationCurve, and AssetBundle:
// any file makes a bundle, and its main asset is a blank prefab (see Placeholders.cs) named as the
// file names it, carrying the game's component of that name if there is one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		string m_Text = "";

		public TextAsset() { }
		public TextAsset( string text ) { m_Text = text ?? ""; }

		public string text { get { return m_Text; } }
		public byte[] bytes { get { return Encoding.UTF8.GetBytes( m_Text ); } }
		public override string ToString() { return m_Text; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Texture2D() { }

		public Texture2D( int width, int height )
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public int[] triangles { get; set; } = new int[0];
	}

	public sealed class AudioClip : Object
	{
		AudioClip() { }

		public float length { get { return 0; } }
	}

	public struct Keyframe
	{
		public Keyframe( float time, float value ) { this.time = time; this.value = value; }

		public float time { get; set; }
		public float value { get; set; }
	}

	public sealed class AnimationCurve
	{
		readonly List<Keyframe> m_Keys = new List<Keyframe>();

		public Keyframe[] keys { get { return m_Keys.ToArray(); } }

		public int AddKey( float time, float value )
		{
			m_Keys.Add( new Keyframe( time, value ) );
			m_Keys.Sort( ( a, b ) => a.time.CompareTo( b.time ) );
			return m_Keys.FindIndex( k => k.time == time );
		}
	}

	public sealed class AnimationClip : Object
	{
		float m_Length;

		public float length { get { return m_Length; } }
		public WrapMode wrapMode { get; set; }

		/// <summary>Nothing is animated here; the curve's last key sets how long the clip plays.</summary>
		public void SetCurve( string relativePath, Type type, string propertyName, AnimationCurve curve )
		{
			foreach( Keyframe k in curve.keys ) m_Length = Math.Max( m_Length, k.time );
		}
	}

	public sealed class AssetBundle : Object
	{
		Object m_MainAsset;

		AssetBundle() { }

		/// <summary>
		/// Any file makes a bundle (null when there is none). A file holding a name, as the served
		/// stand-in bundles do ("story/StoryAssets"), names the bundle after its last part.
		/// </summary>
		public static AssetBundle CreateFromFile( string path )
		{
			if( !File.Exists( path ) ) return null;
			AssetBundle bundle = new AssetBundle();
			string text = File.ReadAllText( path ).Trim();
			bundle.name = IsName( text ) ? text.Substring( text.LastIndexOf( '/' ) + 1 ) : Path.GetFileNameWithoutExtension( path );
			return bundle;
		}

		static bool IsName( string text )
		{
			if( text.Length == 0 || text.Length > 255 ) return false;
			foreach( char c in text )
			{
				if( char.IsControl( c ) || char.IsWhiteSpace( c ) ) return false;
			}
			return true;
		}

		/// <summary>
		/// A blank prefab (it carries whatever component is asked of it), the same one each time. As
		/// with a scene, the game's component class of the bundle's name, if there is one, is on it
		/// already (the StoryAssets bundle's prefab carries StoryAssets).
		/// </summary>
		public Object mainAsset
		{
			get
			{
				if( m_MainAsset == null )
				{
					GameObject prefab = Placeholders.BlankPrefab( name );
					Type type = TypeIndex.Find( name );
					if( type != null && typeof( MonoBehaviour ).IsAssignableFrom( type ) ) prefab.AddComponent( type );
					m_MainAsset = prefab;
				}
				return m_MainAsset;
			}
		}

		/// <summary>With true, what was loaded from the bundle goes too.</summary>
		public void Unload( bool unloadAllLoadedObjects )
		{
			if( unloadAllLoadedObjects && m_MainAsset != null ) Destroy( m_MainAsset );
			Destroy( this );
		}
	}
}
