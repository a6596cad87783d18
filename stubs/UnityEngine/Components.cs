// Stand-in for Unity's built-in components: Camera (orthographic screen/world mapping, nothing is
// drawn), Collider/BoxCollider (bounds), MeshFilter, AudioSource (silent), Animation (nothing
// moves; a played clip reports isPlaying until its length has passed in frame time, a blank clip
// has length 0), Animator, and Gizmos (nothing is drawn).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4,
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8,
	}

	public sealed class Camera : Behaviour
	{
		[SerializeField] bool m_Orthographic;
		[SerializeField] float m_OrthographicSize = 5;
		[SerializeField] float m_Depth;
		[SerializeField] CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
		[SerializeField] Color m_BackgroundColor = Color.black;
		[SerializeField] int m_CullingMask = -1;

		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public float depth { get { return m_Depth; } set { m_Depth = value; } }
		public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
		public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
		public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 ScreenToViewportPoint( Vector3 p ) { return new Vector3( p.x / Screen.width, p.y / Screen.height, p.z ); }

		/// <summary>The orthographic mapping: the viewport spans 2 * orthographicSize high around the camera.</summary>
		public Vector3 ScreenToWorldPoint( Vector3 p )
		{
			Vector3 v = ScreenToViewportPoint( p );
			// This mapping is always orthographic, even when orthographic is false, whereas Unity
			// projects through the perspective frustum for perspective cameras.
			Vector3 local = new Vector3( ( v.x - 0.5f ) * 2 * m_OrthographicSize * aspect, ( v.y - 0.5f ) * 2 * m_OrthographicSize, v.z );
			return transform.position + transform.rotation * local;
		}

		/// <summary>The inverse of ScreenToWorldPoint.</summary>
		public Vector3 WorldToScreenPoint( Vector3 p )
		{
			Vector3 local = Quaternion.Inverse( transform.rotation ) * ( p - transform.position );
			return new Vector3( ( local.x / ( 2 * m_OrthographicSize * aspect ) + 0.5f ) * Screen.width, ( local.y / ( 2 * m_OrthographicSize ) + 0.5f ) * Screen.height, local.z );
		}
	}

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		/// <summary>World-space box; an empty one at the object for colliders without a size.</summary>
		public virtual Bounds bounds { get { return new Bounds( transform.position, Vector3.zero ); } }
	}

	public sealed class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Center = Vector3.zero;
		[SerializeField] Vector3 m_Size = Vector3.one;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		public override Bounds bounds
		{
			get
			{
				// The box's rotation is ignored, so a rotated collider keeps its unrotated
				// extents, whereas Unity returns the world axis-aligned box around the rotated
				// collider, and an empty one when it is disabled or inactive.
				Vector3 s = Vector3.Scale( transform.lossyScale, m_Size );
				return new Bounds( transform.TransformPoint( m_Center ), new Vector3( Math.Abs( s.x ), Math.Abs( s.y ), Math.Abs( s.z ) ) );
			}
		}
	}

	public sealed class MeshFilter : Component
	{
		[SerializeField] Mesh m_Mesh;

		public Mesh mesh { get { return m_Mesh; } set { m_Mesh = value; } }
	}

	public sealed class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		float m_PlayEnd = -1;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public bool mute { get; set; }
		public float volume { get; set; } = 1;
		public bool loop { get; set; }

		/// <summary>
		/// loop and enabled are ignored: a looping clip stops reporting isPlaying after one length,
		/// and a disabled source still plays, where Unity loops until stopped and refuses to play a
		/// disabled source.
		/// </summary>
		public void Play() { m_PlayEnd = m_Clip == null ? -1 : Time.time + m_Clip.length; }
		public void Stop() { m_PlayEnd = -1; }
		public bool isPlaying { get { return Time.time < m_PlayEnd; } }
	}

	/// <summary>
	/// An empty body, so nothing is animated, whereas Unity's Animator runs its controller's state
	/// machine.
	/// </summary>
	public sealed class Animator : Behaviour
	{
	}

	public sealed class AnimationState
	{
		internal readonly Animation m_Owner;
		internal bool m_Playing;
		float m_Start;
		float m_Time;
		float m_Speed = 1;

		internal AnimationState( Animation owner, AnimationClip clip, string name )
		{
			m_Owner = owner;
			this.clip = clip;
			this.name = name;
		}

		public AnimationClip clip { get; private set; }
		public string name { get; set; }
		public float length { get { return clip.length; } }
		public WrapMode wrapMode { get; set; }

		public float speed
		{
			get { return m_Speed; }
			set
			{
				float t = time;
				m_Speed = value;
				time = t;
			}
		}

		/// <summary>Seconds into the clip; runs with frame time while the state plays.</summary>
		public float time
		{
			get { return m_Playing ? ( Time.time - m_Start ) * m_Speed : m_Time; }
			set
			{
				m_Time = value;
				m_Start = m_Speed == 0 ? Time.time : Time.time - value / m_Speed;
			}
		}

		internal void Play()
		{
			m_Playing = true;
			time = 0;
		}

		internal void Stop()
		{
			m_Playing = false;
			m_Time = 0;
		}

		/// <summary>Until its length has passed; looping ones until stopped (a blank clip never plays).</summary>
		internal bool Running
		{
			get
			{
				if( !m_Playing || length <= 0 ) return false;
				WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : ( m_Owner.wrapMode != WrapMode.Default ? m_Owner.wrapMode : clip.wrapMode );
				return mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever || time < length;
			}
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		[SerializeField] AnimationClip m_Clip;
		[SerializeField] WrapMode m_WrapMode;
		[SerializeField] List<AnimationClip> m_Clips = new List<AnimationClip>();
		[SerializeField] List<string> m_Names = new List<string>();
		readonly List<AnimationState> m_States = new List<AnimationState>();

		public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }

		/// <summary>The default clip and the added ones, each under its name.</summary>
		List<AnimationState> States
		{
			get
			{
				if( m_Clip != null && Find( m_Clip.name ) == null ) m_States.Add( new AnimationState( this, m_Clip, m_Clip.name ) );
				for( int i = 0; i < m_Clips.Count; i++ )
				{
					// A clip added under a name that already has a state is ignored and the old
					// clip stays, whereas Unity's AddClip replaces it.
					if( m_Clips[i] != null && Find( m_Names[i] ) == null ) m_States.Add( new AnimationState( this, m_Clips[i], m_Names[i] ) );
				}
				return m_States;
			}
		}

		AnimationState Find( string name ) { return m_States.Find( s => s.name == name ); }

		public AnimationState this[string name] { get { return States.Find( s => s.name == name ); } }

		public void AddClip( AnimationClip clip, string newName )
		{
			m_Clips.Add( clip );
			m_Names.Add( newName );
		}

		public bool Play() { return m_Clip != null && Play( m_Clip.name ); }

		/// <summary>Plays that state from its start and stops the others; false when there is none.</summary>
		public bool Play( string animation )
		{
			AnimationState state = this[animation];
			if( state == null ) return false;
			foreach( AnimationState s in m_States ) s.Stop();
			state.Play();
			return true;
		}

		public void Stop()
		{
			foreach( AnimationState s in States ) s.Stop();
		}

		public bool isPlaying { get { return States.Exists( s => s.Running ); } }

		public bool IsPlaying( string name )
		{
			AnimationState state = this[name];
			return state != null && state.Running;
		}

		public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawLine( Vector3 from, Vector3 to ) { }
	}
}
